/*
 * Comparers that sort the app's lists of monitoring events, push actions, push listeners, tableau
 * groups, tableaux, timer events, switching times and bus connection states. All but one compare a
 * string field with string.Compare in the current culture, so the order follows the device's
 * language. The switching-time comparer instead parses "HH:mm:ss" text and compares the TimeSpan
 * values. None of them holds state, so one instance can be shared by any number of sorts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;
using talvevik.jalratix.mobile.android.WebServiceStatus;
using talvevik.jalratix.mobile.android.WebServiceTableau;
using talvevik.jalratix.mobile.android.WebServiceTimer;

namespace talvevik.jalratix.mobile.android.DeviceUtils.Comparer
{
    // Each list is ordered by the text it shows, in the current culture.

    public class MonitoringEventComparer : IComparer<MonitoringEvent>
    {
        public int Compare(MonitoringEvent x, MonitoringEvent y)
        {
            // string.Compare puts a null Description before any non-null one and treats two nulls
            // as equal; x and y themselves must not be null.
            return string.Compare(x.Description, y.Description, StringComparison.CurrentCulture);
        }
    }

    public class MonitoringActionComparer : IComparer<AMonitoringAction>
    {
        public int Compare(AMonitoringAction x, AMonitoringAction y)
        {
            return string.Compare(x.name, y.name, StringComparison.CurrentCulture);
        }
    }

    public class MonitoringDeviceActionComparer : IComparer<MonitoringEventPushListener>
    {
        public int Compare(MonitoringEventPushListener x, MonitoringEventPushListener y)
        {
            return string.Compare(x.eventId, y.eventId, StringComparison.CurrentCulture);
        }
    }

    public class TableauGroupInfoComparer : IComparer<TableauGroupInfo>
    {
        public int Compare(TableauGroupInfo x, TableauGroupInfo y)
        {
            return string.Compare(x.name, y.name, StringComparison.CurrentCulture);
        }
    }

    public class TableauInfoComparer : IComparer<TableauInfo>
    {
        public int Compare(TableauInfo x, TableauInfo y)
        {
            return string.Compare(x.tableauId, y.tableauId, StringComparison.CurrentCulture);
        }
    }

    public class TimerEventComparer : IComparer<TimerEvent>
    {
        public int Compare(TimerEvent x, TimerEvent y)
        {
            return string.Compare(x.Description, y.Description, StringComparison.CurrentCulture);
        }
    }

    /// <summary>
    /// Orders switching times by time of day ("HH:mm:ss").
    /// </summary>
    public class TimerEventTimeComparer : IComparer<Time>
    {
        public int Compare(Time x, Time y)
        {
            // Parsing makes the order numeric rather than textual: "9:05:00" comes before
            // "10:00:00" as 9h05 before 10h, where a plain string compare would put "10:00:00"
            // first. Text that TimeSpan.Parse cannot read throws a FormatException out of the
            // sort.
            return TimeSpan.Parse(x.time, CultureInfo.InvariantCulture).CompareTo(TimeSpan.Parse(y.time, CultureInfo.InvariantCulture));
        }
    }

    public class TalvevikBusConnectionStatesComparer : IComparer<TalvevikBusConnectionState>
    {
        public int Compare(TalvevikBusConnectionState x, TalvevikBusConnectionState y)
        {
            return string.Compare(x.BusName, y.BusName, StringComparison.CurrentCulture);
        }
    }
}
