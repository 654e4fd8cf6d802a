using Android.App;
using Android.Content;

namespace talvevik.jalratix.mobile.android
{
    /// <summary>
    /// Alarm every 15 minutes: syncs the pending notifications, in case a cloud message was lost.
    /// </summary>
    [BroadcastReceiver]
    public class GCMHEARTBEATReceiver : RepeatingAlarmReceiver
    {
        protected override long Interval
        {
            get { return AlarmManager.IntervalFifteenMinutes; }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            context.StartService(new Intent(context, typeof(PendingPushNotes)));
        }
    }
}
