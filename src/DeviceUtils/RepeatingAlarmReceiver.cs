/*
 * The base for receivers woken by an inexact repeating alarm. A subclass gives Interval; SetAlarm
 * schedules the first wake one Interval from now and then every Interval after that, and
 * CancelAlarm removes it.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace talvevik.jalratix.mobile.android
{
    /// <summary>
    /// A receiver that an inexact repeating alarm wakes every Interval ms.
    /// </summary>
    public abstract class RepeatingAlarmReceiver : BroadcastReceiver
    {
        protected abstract long Interval { get; }

        public void SetAlarm(Context context)
        {
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            alarmManager.SetInexactRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + Interval, Interval, GetAlarmIntent(context));
        }

        public void CancelAlarm(Context context)
        {
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            alarmManager.Cancel(GetAlarmIntent(context));
        }

        /// <summary>
        /// The intent is built the same way for set and cancel, so Cancel matches the scheduled
        /// alarm. It names the concrete subclass, which keeps each subclass's alarm separate.
        /// </summary>
        private PendingIntent GetAlarmIntent(Context context)
        {
            return PendingIntent.GetBroadcast(context, 0, new Intent(context, GetType()), 0);
        }
    }
}
