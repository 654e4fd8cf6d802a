/*
 * A web-view tab that shows a tableau's control page. OpenTableau records the TableauUri and loads
 * control.aspx from the server, with the group and id as query values, in the signed-in session
 * that ViewWebTableau.LoadUrl sets up.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;

using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// One quick tab of TalvevikNavigationController. It is created empty and shows the tableau
	/// that UpdateQuickTabs hands to OpenTableau.
	/// </summary>
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ViewTalvevikControl : TalvevikActivity
	{
		WebView _webView;

		public TableauUri TableauUri { get; private set; }

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			CurrentRootTouchView = this;
			SetContentView (Resource.Layout.ViewTalvevikControl);
			_webView = FindViewById<WebView> (Resource.Id.webView);
		}

		public void OpenTableau (TableauUri uri)
		{
			TableauUri = uri;
			// Both parts are escaped; for example, group "Floor 1" and id "A&B" give
			// proj=Floor%201&ui=A%26B. AbsoluteUri is joined directly to the page name, so it must
			// end with a slash.
			var url = string.Format ("{0}control.aspx?proj={1}&ui={2}", DataServiceLayer.ServerUri.AbsoluteUri, Uri.EscapeDataString (uri.TableauGroupName), Uri.EscapeDataString (uri.TableauId));
			ViewWebTableau.LoadUrl (_webView, DataServiceLayer, url);
		}

		#region Overrides
		public override bool AllowAppExit {
			get { return true; }
		}

		public override bool AllowPushAlerts {
			get { return true; }
		}

		public override bool AllowFinishByChildOnPush {
			get { return false; }
		}

		public override bool AllowSyncPendingNotifications {
			get { return true; }
		}

		protected override bool AllowSwiping {
			get { return true; }
		}
		#endregion
	}
}
