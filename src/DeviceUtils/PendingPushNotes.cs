/*
 * An IntentService that syncs push notifications with the server. It waits for the optional delay,
 * then pulls the device's pending notifications through the app's DataServiceLayer. Notes whose
 * ids are not yet in GlobalSettings.PushNotificationStore are added, and each unread one is posted
 * as a system notification. Event descriptions supply the titles, and push actions supply
 * vibration and sound. WidgetServices then recounts the unread badge, and the app updates its
 * views on the UI thread. Both the cloud-message receiver and the heartbeat alarm start this
 * service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;

namespace talvevik.jalratix.mobile.android
{
    /// <summary>
    /// After the "delay" extra (ms), fetches the server's pending notifications for this device,
    /// stores and posts the new ones, then refreshes the widget and the views.
    /// </summary>
    [Service]
    public class PendingPushNotes : IntentService
    {
        private const int WEBSERVICETIMEOUTMSEC = 10000;

        public PendingPushNotes() : base("PendingPushNotes")
        {
        }

        /// <summary>
        /// This runs on the IntentService's worker thread, so the sleep and the blocking server
        /// calls do not hold up the UI; queued starts are handled one after another.
        /// </summary>
        protected override void OnHandleIntent(Intent intent)
        {
            Thread.Sleep(intent.GetIntExtra("delay", 0));

            AppDelegate app = (AppDelegate)ApplicationContext;
            DataServiceLayer dsl = app.DataServiceLayer;
            if (dsl == null || !PushHandlerBroadcastReceiver.IsPushRegistered()) return;

            // The data layer pauses while the app is in the background
            dsl.Start();

            AndroidDeviceIdentifier.DeviceIdentifier deviceIdent = Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier);
            PendingNotification[] pendingNotes = dsl.GetPendingNotifications(PushHandlerBroadcastReceiver.TAG, deviceIdent.DeviceId.DeviceFingerprint, WEBSERVICETIMEOUTMSEC);
            // A null result ends the run here, so the store, the widget and the views are left as
            // they were.
            if (pendingNotes == null) return;

            Dictionary<int, AndroidNotification> store = GlobalSettings.PushNotificationStore;
            // Ids already in the store are skipped, so a note synced earlier is neither stored
            // again nor posted again; for example, server ids 4, 7 and 9, with 4 and 7 already
            // stored, leave only 9.
            PendingNotification[] newNotes = pendingNotes.Where(n => !store.ContainsKey(n.id)).ToArray();
            // Events and actions (titles, sound, vibration) are fetched only when there is something new
            if (newNotes.Length > 0)
            {
                MonitoringEvent[] events = dsl.GetMonitoringEvents(WEBSERVICETIMEOUTMSEC) ?? new MonitoringEvent[0];
                AMonitoringAction[] actions = dsl.GetMonitoringActions(WEBSERVICETIMEOUTMSEC) ?? new AMonitoringAction[0];
                NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
                foreach (PendingNotification note in newNotes)
                {
                    MonitoringEvent monitoringEvent = events.FirstOrDefault(e => e.id == note.eventId);
                    // An event id with no matching event falls back to the app name as the title.
                    string title = monitoringEvent != null ? monitoringEvent.Description : GetString(Resource.String.App_Name);
                    store[note.id] = new AndroidNotification { amonitoringid = note.id, eventId = note.eventId, actionId = note.actionId,
                                                               title = title, message = note.message, time = note.time, isread = note.isRead };
                    // Notes the server already marks as read are stored but not shown.
                    if (!note.isRead)
                    {
                        // The note id is the notification id, so posting under an id that is
                        // already showing replaces that notification.
                        notificationManager.Notify(note.id, BuildNotification(note, title, actions.FirstOrDefault(a => a.id == note.actionId)));
                    }
                }
                // The dictionary was changed in place; assigning it back passes the whole store to
                // the settings property.
                GlobalSettings.PushNotificationStore = store;
            }

            StartService(new Intent(this, typeof(DeviceUtils.WidgetServices)));
            app.RunOnUiThreadAsync(app.UpdateViewsAfterPushNoteProcessed);
        }

        private Notification BuildNotification(PendingNotification note, string title, AMonitoringAction action)
        {
            // A tap starts the app with the note's extras
            Intent tapIntent = new Intent(this, typeof(Main));
            tapIntent.PutExtra("PushNote_ActionId", note.actionId);
            tapIntent.PutExtra("PushNote_EventId", note.eventId);
            tapIntent.PutExtra("PushNote_Amonitoringid", note.id);

            // Using note.id as the PendingIntent request code keeps each note's tap intent apart,
            // and UpdateCurrent replaces the extras of a matching one.
            Notification.Builder builder = new Notification.Builder(this, "my_notification_channel")
                .SetSmallIcon(Resource.Drawable.icon_Notification)
                .SetContentTitle(title)
                .SetContentText(note.message)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(this, note.id, tapIntent, PendingIntentFlags.UpdateCurrent));

            // Sound and vibration as the event's push action says
            if (action != null && action.vibrate) builder.SetVibrate(GlobalSettings.PushVibrate);
            if (action != null && !string.IsNullOrEmpty(action.sound)) builder.SetSound(Android.Net.Uri.Parse(action.sound));

            return builder.Build();
        }
    }
}
