/*
 * Launcher splash screen: it shows a progress indicator on create and, on resume, either starts
 * the login flow or closes itself. If the app is not yet logged in and running and the intent
 * lacks the AutoFinish extra, it opens the server-URL screen when no server URL is stored,
 * otherwise the login screen, and starts WidgetServices. In every other case it finishes.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using talvevik.jalratix.mobile.android;
using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.DeviceUtils;
using talvevik.jalratix.mobile.android.Screensactions;

namespace talvevik.jalratix.mobile.android
{
    [Activity(MainLauncher = true, Icon = "@drawable/icon_JALRATIX", Theme = "@style/Theme.NoTitleBar")]    
    public class Main : Activity
    {
		private ProgressBar _startup;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.SplashActivity);

			_startup = FindViewById<ProgressBar>(Resource.Id.startup_indicator);

			_startup.Visibility = ViewStates.Visible;                    
		}

        protected override void OnResume()
        {
			base.OnResume();

            // ist der Login bereits abgeschlossen oder dupliziert 
            if(((AppDelegate)(this.Application)).IsLoggedInAndRunning == false && !Intent.GetBooleanExtra("AutoFinish", false))
            {
                // Push-note extras from the launch intent are copied into whichever screen is
                // started next.
                var bundle = AppDelegate.GetPushNoteExtrasFromIntent(Intent);

				if (String.IsNullOrEmpty(GlobalSettings.ServerUrl))
				{
					// Login noch starten
					var intent = new Intent(Android.App.Application.Context, typeof(ViewControllerUrl));
					// ClearTop removes any activities above an existing instance of the target
					// screen in the task.
					intent.SetFlags(ActivityFlags.ClearTop);
					intent.PutExtra("isFirstStart", true);
					intent.PutExtras(bundle);
					this.StartActivity(intent);
				} 
				else
				{
					// Login noch starten
					var intent = new Intent(Android.App.Application.Context, typeof(ViewControllerLogin));
					intent.SetFlags(ActivityFlags.ClearTop);
					// The login screen logs in automatically only if the user chose to stay signed
					// in.
					intent.PutExtra("autoLogin", GlobalSettings.StaySignedIn);
					intent.PutExtras(bundle);
					this.StartActivity(intent);
				}                
                Application.Context.StartService(new Intent(Application.Context, typeof(WidgetServices)));   
            }
            else
            {                               
                this.Finish();
            }
            // Main Activity wenn die Anwendung schon geladen wurde dann auch schließen.
            if(Intent.GetBooleanExtra("AutoFinish", false))
            {
                this.Finish();
            }   

			// The spinner is hidden after the decision, including when Finish was already called.
			_startup.Visibility = ViewStates.Gone;  
        }
    }
}
