using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Iid;
using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android
{
    /// <summary>
    /// Daily alarm: a push registration older than EXPIRYMSEC is renewed through
    /// AppDelegate.PushRegistered.
    /// </summary>
    [BroadcastReceiver]
    public class GCMExpiryReceiver : BroadcastReceiver
    {
        private const long EXPIRYMSEC = 7 * AlarmManager.IntervalDay;

        public void SetAlarm(Context context)
        {
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            alarmManager.SetInexactRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + AlarmManager.IntervalDay,
                                             AlarmManager.IntervalDay, GetAlarmIntent(context));
        }

        public void CancelAlarm(Context context)
        {
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            alarmManager.Cancel(GetAlarmIntent(context));
        }

        private static PendingIntent GetAlarmIntent(Context context)
        {
            return PendingIntent.GetBroadcast(context, 0, new Intent(context, typeof(GCMExpiryReceiver)), 0);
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
