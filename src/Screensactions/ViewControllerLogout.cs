/*
 * A sign-out screen that shows only a yes/no dialog over its layout. No closes the screen. Yes
 * shows the progress bar and starts the data layer's asynchronous sign-out, without closing
 * anything itself.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// Asks before signing out. Yes calls LogoutAsync; the data layer then reports
	/// LoginStateChanged(false, false) and the base class opens sign-in without auto sign-in.
	/// </summary>
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ViewControllerLogout : TalvevikActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.ViewControllerLogout);

			var dialog = new AlertDialog.Builder (this).Create ();
			// Back or a tap outside cannot dismiss the dialog, so the screen is left only through
			// one of its two buttons.
			dialog.SetCancelable (false);
			dialog.SetTitle (GetString (Resource.String.LogoutScreenTitle));
			dialog.SetMessage (GetString (Resource.String.LogoutQuestion));
			dialog.SetButton (GetString (Resource.String.AlertYes), (s, ev) => {
				// The dialog has already closed on the button tap, so the progress bar is the only
				// feedback while the sign-out runs.
				FindViewById<ProgressBar> (Resource.Id.progressBar_Logout).Visibility = ViewStates.Visible;
				DataServiceLayer.LogoutAsync ();
			});
			dialog.SetButton2 (GetString (Resource.String.AlertNo), (s, ev) => Finish ());
			dialog.Show ();
		}

		#region Overrides
		public override bool AllowAppExit {
			get { return false; }
		}

		public override bool AllowPushAlerts {
			get { return false; }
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
