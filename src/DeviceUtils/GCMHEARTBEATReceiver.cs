using Android.App;
using Android.Content;
using Android.OS;

namespace talvevik.jalratix.mobile.android
{
    /// <summary>
    /// Alarm every 15 minutes: syncs the pending notifications, in case a cloud message was lost.
    /// </summary>
    [BroadcastReceiver]
    public class GCMHEARTBEATReceiver : BroadcastReceiver
    {
        public void SetAlarm(Context context)
        {
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            alarmManager.SetInexactRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + AlarmManager.IntervalFifteenMinutes,
                                             AlarmManager.IntervalFifteenMinutes, GetAlarmIntent(context));
        }

        public void CancelAlarm(Context context)
        {
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            alarmManager.Cancel(GetAlarmIntent(context));
        }

        private static PendingIntent GetAlarmIntent(Context context)
        {
            return PendingIntent.GetBroadcast(context, 0, new Intent(context, typeof(GCMHEARTBEATReceiver)), 0);
        }

        public override void OnReceive(Context context, Intent intent)
        {
            context.StartService(new Intent(context, typeof(PendingPushNotes)));
        }
    }
}
