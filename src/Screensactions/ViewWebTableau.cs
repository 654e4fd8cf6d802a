using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;

using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// Shows the URL of the "Tableau_Url" extra (AppDelegate.OpenWebView). Back closes it.
	/// </summary>
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ViewWebTableau : TalvevikActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// Same single web view as the quick tabs.
			SetContentView (Resource.Layout.ViewTalvevikControl);
			LoadUrl (FindViewById<WebView> (Resource.Id.webView), DataServiceLayer, Intent.GetStringExtra ("Tableau_Url"));
		}

		/// <summary>
		/// Hands the session cookies of the data layer to the web view's cookie store, so the
		/// page opens in the signed-in session, then loads the URL.
		/// </summary>
		public static void LoadUrl (WebView webView, DataServiceLayer dsl, string url)
		{
			var cookies = CookieManager.Instance;
			cookies.SetAcceptCookie (true);
			foreach (var c in dsl.cookiemanager.CookieStore.Cookies) {
				cookies.SetCookie (dsl.ServerUri.AbsoluteUri, c.Name + "=" + c.Value);
			}
			webView.Settings.JavaScriptEnabled = true;
			// Links stay in this view instead of going to a browser.
			webView.SetWebViewClient (new WebViewClient ());
			webView.LoadUrl (url);
		}

		#region Overrides
		public override bool AllowAppExit {
			get { return false; }
		}

		public override bool AllowPushAlerts {
			get { return true; }
		}

		public override bool AllowFinishByChildOnPush {
			get { return true; }
		}

		public override bool AllowSyncPendingNotifications {
			get { return false; }
		}
		#endregion
	}
}
