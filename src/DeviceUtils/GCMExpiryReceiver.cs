/*
 * A daily alarm receiver that re-sends the current Firebase token to the server through
 * AppDelegate.PushRegistered once the stored push registration is more than a week old, and only
 * while the user is signed in and push is registered.
 */
using System.Threading;
using Android.App;
using Android.Content;
using Firebase.Iid;
using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android
{
    /// <summary>
    /// Daily alarm: a push registration older than EXPIRYMSEC is renewed through
    /// AppDelegate.PushRegistered.
    /// </summary>
    [BroadcastReceiver]
    public class GCMExpiryReceiver : RepeatingAlarmReceiver
    {
        /// <summary>
        /// 7 × 86,400,000 ms = 604,800,000 ms, compared against now minus
        /// PushDeviceGCMRegistrationTime.
        /// </summary>
        private const long EXPIRYMSEC = 7 * AlarmManager.IntervalDay;

        protected override long Interval
        {
            get { return AlarmManager.IntervalDay; }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            AppDelegate app = (AppDelegate)context.ApplicationContext;
            if (app.IsLoggedInAndRunning && PushHandlerBroadcastReceiver.IsPushRegistered() &&
                Java.Lang.JavaSystem.CurrentTimeMillis() - GlobalSettings.PushDeviceGCMRegistrationTime > EXPIRYMSEC)
            {
                // Server calls off the UI thread
                new Thread(() => app.PushRegistered(FirebaseInstanceId.Instance.Token)).Start();
            }
        }
    }
}
