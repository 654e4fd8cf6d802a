using System;

namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// A received push notification as the device stores it (XmlSerializer, through Helpers): the
    /// server's pending notification id, its texts, the event and action behind it, and whether it
    /// is read or known to this device only.
    /// </summary>
    public class AndroidNotification
    {
        public int amonitoringid;
        public string eventId;
        public string actionId;
        public string title;
        public string message;
        public DateTime time;
        public bool isread;
        public bool onlydevice;
    }
}
