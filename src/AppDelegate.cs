/*
 * Application-wide hub that holds the current activity, the one DataServiceLayer connection and
 * the push-notification state, and answers the data layer's delegate callbacks by forwarding them
 * to the UI thread. Activity pause and resume drive a background detector: it stops the data layer
 * after 15 seconds without a resume, and the data layer is restarted on resume. Push registration
 * results flow into GlobalSettings, server-side device registration, the alarms and the registered
 * IPushRegisterCallback list. Changes to the local notification store are mirrored to the server
 * through DataServiceLayer and are followed by a refresh request to the widget service. The
 * constructor also installs a process-wide TLS certificate callback that falls back to
 * certificates the user approved and saved to disk.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Java.Net;
using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Common;
using Android.Media;
using Android.Util;
using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;
using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;
using talvevik.jalratix.mobile.android.Screensactions;
using FCMClient;


namespace talvevik.jalratix.mobile.android
{
    //---------------------------------------------------------------------------
    /// <summary>
    /// Principal Shared Application Delegate class
    /// </summary>
    [Application]
    public class AppDelegate : Application, talvevik.jalratix.mobile.android.DataSource.IDataLayerServiceDelegate
    {
        //---------------------------------------------------------------------------
    #region Construction
        /// <summary>
        /// Construction and settings defaults
        /// </summary>
        public AppDelegate(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            // Created in the constructor so the push handlers always have a list to iterate. The
            // certificate callback installed next applies to every ServicePointManager connection
            // in the process, not only to this class.
            PushCallbacks = new LinkedList<IPushRegisterCallback>();
     
            // Install Listener
            ServicePointManager.ServerCertificateValidationCallback = ValidateRemoteCertificate;
        }

        /// <summary>
        /// Decides each TLS handshake in three steps. A chain the platform accepts passes at once.
        /// Otherwise a certificate saved earlier under the sanitized subject name in the
        /// certificates folder must be equal to the presented one. If neither holds, the user is
        /// asked on the UI thread while the calling network thread waits for OK or Cancel. OK saves
        /// the certificate, so later handshakes with the same certificate pass without a prompt.
        /// </summary>
        private bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            // Stays false unless the OK handler sets it. It is also the result when no activity is
            // current and no dialog can be shown.
            bool accept = false;

            // Certificate valid for the platform
            if (policyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            // Get Application certificates directory
            string folder = GlobalDefaults.GetCertificatesPath();
            // Each character that is invalid in a file name is replaced by '_', so any subject
            // maps to one flat file inside the folder.
            string fileName = Path.Combine(folder, GetCertificateFileName(certificate) + ".cer");

            // Check availability
            if ((File.Exists(fileName)) &&
                (X509Certificate.CreateFromCertFile(fileName).Equals(certificate)))
            {
                // Certificate accepted
                return true;
            }
            else
            {
                // Ask User interaction to store certificate
                ManualResetEvent ev = new ManualResetEvent(false);

                // Dialog on UI Thread
                bool shown = RunOnUiThreadSync(() =>
                {
                    // Runs inside RunOnUiThreadSync, which returns once Show has returned. The
                    // user's answer arrives later through ev, not through this lambda.
                    AlertDialog dlg = new AlertDialog.Builder(CurrentActivity).Create();

                    // Layout
                    dlg.SetCancelable(false);
                    // Not cancelable, so only the two buttons close the dialog, and each of them
                    // sets ev to release the waiting thread.
                    dlg.SetCanceledOnTouchOutside(false);
                    dlg.SetTitle(GetString(Resource.String.ViewInfo_Title));
                    // The format string receives the certificate's subject first and its issuer
                    // second.
                    dlg.SetMessage(String.Format(GetString(Resource.String.ViewInfo_ConnectionSecurity), certificate.Subject, certificate.Issuer));

                    // Response Handlers
                    dlg.SetButton(GetString(Resource.String.ButtonTitle_OK), (s, args) =>
                    {
                        // Save certificate
                        byte[] certdata = certificate.Export(X509ContentType.Cert);
                        // The folder is created on the first approval.
                        if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

                        using (FileStream stream = File.Create(fileName))
                        {
                            // Written in DER form (X509ContentType.Cert), the same
                            // single-certificate file that CreateFromCertFile reads back in the
                            // equality check above.
                            stream.Write(certdata, 0, certdata.Length);
                            stream.Close();
                        }

                        // Logon, finaly
                        accept = true;
                        // accept is assigned before Set, so the released thread reads true.
                        ev.Set();
                    });

                    // Cancel only releases the waiting thread, so accept stays false and the
                    // handshake is rejected.
                    dlg.SetButton2(GetString(Resource.String.ButtonTitle_Cancel), (s, args) =>
                    {
                        // Stop logon
                        ev.Set();
                    });

                    // Show
                    dlg.Show();
                });

                // Wait for Dialogs response
                if (shown) ev.WaitOne();
            }

            // When no dialog could be shown, this is reached without waiting and returns false.
            return accept;
        }

        /// <summary>
        /// A null subject is treated as empty before the invalid characters are replaced.
        /// </summary>
        private static string GetCertificateFileName(X509Certificate certificate)
        {
            string name = certificate.Subject ?? string.Empty;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    #endregion //Construction

    #region Callbacks and Parameters

        /// <summary>
        /// Guards _isInBg, which the detection thread and OnActivityResumed write from different
        /// threads.
        /// </summary>
        private object _isInBgMutex = new object();	// Mutex to check isInBg (isAppInBackground) condition
        /// <summary>
        /// Set to false on every resume, and set back to true only after a detector times out.
        /// </summary>
        private bool _isInBg = true;
        /// <summary>
        /// Cancels a pending background timeout. OnActivityPaused sets it to end the previous
        /// detector, and OnActivityResumed sets it to end the current one.
        /// </summary>
        private ManualResetEvent _bgDetectionCancelEv = new ManualResetEvent(false);
        /// <summary>
        /// At most one detector is kept: OnActivityPaused joins any previous thread before it
        /// creates a new one.
        /// </summary>
        private Thread _bgDetectionThread = null;
        /// <summary>
        /// 15 * 1000 = 15000 ms of continuous pause before the app counts as in the background.
        /// </summary>
        private const int BGDETECTIONTIMEMSEC = 15 * 1000; // 15 Sec


        /// <summary>
        /// Read live from the broadcast receiver on every access and not cached here.
        /// </summary>
        public bool IsPushActive { get { return PushHandlerBroadcastReceiver.IsPushRegistered(); } }

        /// <summary>
        /// Implemented by screens that want push registration results. All three methods are called
        /// through RunOnUiThreadAsync, so they are skipped when no activity is current.
        /// </summary>
        public interface IPushRegisterCallback
        {
            void OnPushRegistered(string registrationId);
            void OnPushUnRegistered(string registrationId);
            void OnPushError(string errorId);
        }

        /// <summary>
        /// Callers add and remove entries on the list itself. Only the reference cannot be replaced
        /// from outside.
        /// </summary>
        public LinkedList<IPushRegisterCallback> PushCallbacks { private set; get; }

        /// <summary>
        /// Set to true by StartSyncPendingNotifications and reset by ActivityFinishAll.
        /// </summary>
        public bool DidPendingNotificationsSync { set; get; }

        /// <summary>
        /// Flag to Pause current Activity ==> Display
        /// </summary>
        public bool IsAppPaused { set; get; }


        /// <summary>
        /// Assigned only in OnActivityResumed and cleared only in OnActivityDestroyed. Every UI
        /// helper in this class depends on it being non-null.
        /// </summary>
        public TalvevikActivity CurrentActivity { private set; get; }
        public void OnActivityDestroyed(Activity activity)
        {
            // Clears the field only when the destroyed activity is still the current one, so a
            // newer activity that has already resumed is kept.
            if (activity == CurrentActivity)
            {
                CurrentActivity = null;
            }
        }

        /// <summary>
        /// Starts Main as the root of a new, cleared task, which removes every other activity, and
        /// passes AutoFinish=true to it.
        /// </summary>
        public void ActivityFinishAll()
        {
            // Reset so that the flag no longer reports a completed sync.
            DidPendingNotificationsSync = false;
            var _intent = new Intent(this, typeof(Main));
            _intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.ClearTop);
            _intent.PutExtra("AutoFinish", true);
            StartActivity(_intent);
        }

        /// <summary>
        /// Queues the action and returns without waiting. A false result means nothing was queued
        /// because no activity is current.
        /// </summary>
        public bool RunOnUiThreadAsync(System.Action action)
        {
            if (CurrentActivity == null) return false;

            CurrentActivity.RunOnUiThread(action);
            return true;
        }

        /// <summary>
        /// Like RunOnUiThreadAsync, but the calling thread waits on ev until the action has run on
        /// the UI thread.
        /// </summary>
        public bool RunOnUiThreadSync(System.Action action)
        {
            if (CurrentActivity == null) return false;
          
            ManualResetEvent ev = new ManualResetEvent(false);
            
            // Dialog on UI Thread
            CurrentActivity.RunOnUiThread(() =>
            {
                action();	// Do work
                ev.Set();	// Done
            });

            // Wait
            ev.WaitOne();
            return true;
        }

        /// <summary>
        /// DataServiceLayer component
        /// </summary>
        private DataServiceLayer _dsl = null;
        /// <summary>
        /// Stays null until ResetDataServiceLayer is first called, so every caller must check it.
        /// </summary>
        public DataServiceLayer DataServiceLayer { get { return _dsl; } }

        /// <summary>
        /// CurrentNavigationController - Current selected Navigation in Slider
        /// </summary>
        public TalvevikNavigationController CurrentNavigationController { set; get; }

        /// <summary>
        /// Check if there is a valid Connection (Logon) and app is Running
        /// </summary>
        public bool IsLoggedInAndRunning
        {
            get
            {
                // The && chain is evaluated left to right, so WaitLogin is never called on a null
                // _dsl. All three conditions must hold.
                return ((_dsl != null) &&
                        (_dsl.WaitLogin(0)) &&
                         (CurrentNavigationController != null));
            }
        }

        /// <summary>
        /// Each pause replaces any running detector with a new one that waits 15 s. If no resume or
        /// later pause cancels it in time, it marks the app as being in the background and calls
        /// Stop(false) on the data layer. Example: pause at 0 s and resume at 10 s cancels the
        /// detector, and the service keeps running. With no resume by 15 s, Stop(false) runs.
        /// </summary>
        public void OnActivityPaused(TalvevikActivity activity)
        {
            // Start and signal BgReturn detection task
            if (_bgDetectionThread != null)
            {
                // Set and then Join ensure the previous detector has exited before the event is
                // reset for the new one.
                _bgDetectionCancelEv.Set();
                _bgDetectionThread.Join();
            }

            // Must follow the Join. If the event were still set, the new thread's WaitOne would
            // return true at once and the detector would end without timing.
            _bgDetectionCancelEv.Reset();
            _bgDetectionThread = new Thread(() =>
            {
                // WaitOne returns true when cancelled and false on timeout. Only a timeout leads
                // to the background handling.
                if (!_bgDetectionCancelEv.WaitOne(BGDETECTIONTIMEMSEC))
                {
                    lock (_isInBgMutex)
                    {
                        _isInBg = true;
                    }

                    // Pause dataService, because App runs in background
                    if (_dsl != null) _dsl.Stop(false);
                }
            });
            // The detector runs on a plain thread, so the pause callback returns without waiting
            // for it.
            _bgDetectionThread.Start();

            // Pause app timer loop
            IsAppPaused = true;
        }

        /// <summary>
        /// Steps run in this order: record the activity, unpause, cancel and join the detector,
        /// clear the background flag, then start the data layer. Start is called on every resume,
        /// whether or not the detector had stopped the layer.
        /// </summary>
        public void OnActivityResumed(TalvevikActivity activity)
        {
            CurrentActivity = activity;
     
            // Resume app timer loop
            IsAppPaused = false;
    
            // Stop bg detection thread
            if (_bgDetectionThread != null)
            {
                // Cancels the detector before it can reach its timeout, then waits for the thread
                // to finish.
                _bgDetectionCancelEv.Set();
                _bgDetectionThread.Join();
                // Cleared so the next pause does not join a thread that has already finished.
                _bgDetectionThread = null;
            }

            // Resume dataService
            lock (_isInBgMutex)
            {
                // Set to false under the lock only after the detector has been joined, so it
                // cannot be overwritten by a late timeout.
                _isInBg = false;
            }
            
            // Resume Connect
            if (_dsl != null) _dsl.Start();


        }

        /// <summary>
        /// Asks the PendingPushNotes service to sync, passing a "delay" extra of 6000, and records
        /// that the sync was started.
        /// </summary>
        private void StartSyncPendingNotifications()
        {
            // Sync pending notifications in service
            Intent syncIntent = new Intent(this, typeof(PendingPushNotes));
            syncIntent.PutExtra("delay", 6000);
            StartService(syncIntent);

            DidPendingNotificationsSync = true;
        }
    #endregion //Callbacks and Parameters


    #region Methods and Service Delegates (IDataLayerServiceDelegate)
        /// <summary>
        /// Cache DataServiceLayer (DataSource.DataServiceLayer)
        /// </summary>
        public void ResetDataServiceLayer(Uri serverUri)
        {
            // Terminate DataServiceLayer
            if ((_dsl != null) &&
                (_dsl.ServerUri.AbsoluteUri != serverUri.AbsoluteUri))
            {
                // The layer is torn down only when the absolute server URI changes. The same URI
                // keeps the existing connection.
                _dsl.Terminate();
                _dsl = null;
            }

            // New DataServiceLayer
            if (_dsl == null)
            {
                // Registers this object as the layer's delegate, so LoginStateChanged and
                // ErrorOccured reach the current activity.
                _dsl = new DataSource.DataServiceLayer(serverUri);
                _dsl.AddCallback(this);
            }
        }
        
        public Android.Views.Window Window { set; get; }
   
        /// <summary>
        /// IDataLayerServiceDelegate Login_Status
        /// </summary>
        public void LoginStateChanged(bool connectionState, bool allowAutoLogin)
        {
            // UI
            RunOnUiThreadAsync(() =>
            {
                // Update UI
                if (CurrentActivity != null)
                {
                    // Checked again inside the lambda because CurrentActivity can be cleared
                    // between queuing the action and running it.
                    CurrentActivity.LoginStateChanged(connectionState, allowAutoLogin);
                }
            });
        }

        /// <summary>
        /// Error in Application or DataService Layer occured
        /// </summary>
        public void ErrorOccured(String errorMessage, bool isFatal)
        {
            // UI
            RunOnUiThreadAsync(() =>
            {
                // Show message
                if (CurrentActivity != null)
                {
                    // Same late null check as in LoginStateChanged, for the same reason.
                    CurrentActivity.ErrorOccured(errorMessage, isFatal);
                }
            });
        }

        /// <summary>
        /// First makes sure a device id exists and stores the new identifier locally. If a server
        /// URL is configured, it then fetches the pending notes and computes the next free note id.
        /// It then registers the device on the server and stores the returned unique id. Finally it
        /// starts the alarms if needed, syncs the pending notes and notifies the callbacks on the
        /// UI thread.
        /// </summary>
        public void PushRegistered(string registrationId)
        {
            if (string.IsNullOrEmpty(GlobalSettings.DeviceId))
            {
                // Generated once and reused, so the device fingerprint stays the same across token
                // refreshes.
                GlobalSettings.DeviceId = Helpers.GetDeviceId();
            }

            AndroidDeviceIdentifier.DeviceIdentifier deviceIdent =
                 new AndroidDeviceIdentifier.DeviceIdentifier(new AndroidDeviceIdentifier.DeviceId(GlobalSettings.DeviceId),
                                                              registrationId,
                                                              DateTime.Now);
            // Stored in serialized form. RemovePushNotificationInStore and the similar methods
            // parse it back with StringToAndroidDeviceIdentifier.
            GlobalSettings.PushDeviceIdentifier = Helpers.AndroidDeviceIdentifierToString(deviceIdent);

            // Add push id to store
            GlobalSettings.AddPushDeviceIdentifierToStore(deviceIdent);

            if (!string.IsNullOrEmpty(GlobalSettings.ServerUrl))
            {
                // maxId ends one above the highest id found in both the server notes and the local
                // store keys. Example: server ids 3 and 7 with local keys 5 and 9 give maxId 10.
                // With nothing on either side, it stays 0.
                int maxId = 0;

                // Check device
                PendingNotification[] pendingNotes = DataServiceLayer.GetPendingNotifications(PushHandlerBroadcastReceiver.TAG, deviceIdent.DeviceId.DeviceFingerprint, -1);
                // A null reply skips device registration, the alarms and the callbacks completely.
                if (pendingNotes != null)
                {
                    foreach (var note in pendingNotes)
                    {
                        if (note.id >= maxId)
                        {
                            maxId = note.id + 1;
                        }
                    }

                    // Also calculate max of internal store
                    foreach (int key in GlobalSettings.PushNotificationStore.Keys)
                    {
                        if (key >= maxId)
                        {
                            maxId = key + 1;
                        }
                    }

                    // maxId is passed as the last argument, together with the tag, fingerprint,
                    // token, auto-update events and registration time.
                    if (DataServiceLayer.RegisterOrReplaceDevice(PushHandlerBroadcastReceiver.TAG, deviceIdent.DeviceId.DeviceFingerprint, deviceIdent.DeviceToken,
                                                                 GlobalSettings.PushNotificationAutoUpdateEvents,
                                                                 deviceIdent.LastGCMRegistered, maxId))
                    {
                        // Save registered ID
                        string resUniqueGVSID = DataServiceLayer.GetUniqueGVSID();
                        // Registration counts as complete only when the server returns a non-empty
                        // unique id.
                        if (!string.IsNullOrEmpty(resUniqueGVSID))
                        {
                            GlobalSettings.PushNotificationOnTalvevikJalratixRegistered = resUniqueGVSID;

                            // Start alarms if not running
                            if (!IsPushActive) StartGCMAlarms();

                            // Stored as Java milliseconds since the epoch. PushUnRegistered resets
                            // it to -1.
                            GlobalSettings.PushDeviceGCMRegistrationTime = Java.Lang.JavaSystem.CurrentTimeMillis();

                            // Callback Activity on UI Thread
                            RunOnUiThreadAsync(() =>
                            {
                                // Sync pending notifications
                                StartSyncPendingNotifications();

                                // The callbacks run after the sync service has been started,
                                // inside the same UI-thread action.
                                foreach (var item in PushCallbacks)
                                {
                                    item.OnPushRegistered(registrationId);
                                }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every stored note as read on the device only, with no server call because
        /// isOnlyDevice is true. It then clears the registration settings, stops the alarms,
        /// cancels every shown notification and notifies the callbacks.
        /// </summary>
        public void PushUnRegistered(string registrationId)
        {
            // Remove pending notes, save old store
            List<int> removeNotes = new List<int>();
            foreach (AndroidNotification note in GlobalSettings.PushNotificationStore.Values)
            {
                // Collects each note's amonitoringid field, which the store lookups in
                // ChangeDataIsReadPushNotificationStore use as the key.
                removeNotes.Add(note.amonitoringid);
            }

            ChangeDataIsReadPushNotificationStore(removeNotes.ToArray(), true, true);
          
            // Remove
            GlobalSettings.PushDeviceIdentifier = Helpers.AndroidDeviceIdentifierToString(new AndroidDeviceIdentifier.DeviceIdentifier(new AndroidDeviceIdentifier.DeviceId(GlobalSettings.DeviceId), string.Empty, DateTime.Now));
            // Clears the unique id that PushRegistered stored, and sets the registration time to
            // -1 to mean none.
            GlobalSettings.PushNotificationOnTalvevikJalratixRegistered = null;
            GlobalSettings.PushDeviceGCMRegistrationTime = -1;
         
            // Stop Alarms
            StopGCMAlarms();

            // Remove all notes
            NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            // Clears every notification this app has posted, not only push notes.
            notificationManager.CancelAll();

            // Callback Activity on UI Thread
            RunOnUiThreadAsync(() =>
            {
                foreach (var item in PushCallbacks)
                {
                    item.OnPushUnRegistered(registrationId);
                }
            });
        }

        /// <summary>
        /// Only forwards the error id to the callbacks. No settings or alarms are changed.
        /// </summary>
        public void PushRegisterFailed(string errorId)
        {
            // Callback Activity on UI Thread
            RunOnUiThreadAsync(() =>
            {
                foreach (var item in PushCallbacks)
                {
                    item.OnPushError(errorId);
                }
            });
        }

        /// <summary>
        /// Retrieves the following extra data from the intent:
        ///         PushNote_ActionId
        ///         PushNote_EventId
        ///         PushNote_Amonitoringid
        /// </summary>
        public static Bundle GetPushNoteExtrasFromIntent(Intent intent)
        {
            // A missing string extra is stored as null, and a missing amonitoringid is stored as
            // -1.
            Bundle bundle = new Bundle();
            bundle.PutString("PushNote_ActionId", intent.GetStringExtra("PushNote_ActionId"));
            bundle.PutString("PushNote_EventId", intent.GetStringExtra("PushNote_EventId"));
            bundle.PutInt("PushNote_Amonitoringid", intent.GetIntExtra("PushNote_Amonitoringid", -1));

            return bundle;
        }

        public static void OpenWebView(Activity parent, string url)
        {
            // Web view in App
            Intent viewIntent = new Intent(parent, typeof(ViewWebTableau));
            Bundle viewData = new Bundle();
            viewData.PutString("Tableau_Url", url);
            viewIntent.PutExtras(viewData);

            // Request code 0, so the parent receives the web view's result under that code.
            parent.StartActivityForResult(viewIntent, 0);
        }

        /// <summary>
        /// Both outputs stay null unless a received event has the given event id and an action has
        /// the given action id. If several actions match, the last one wins. The sort only changes
        /// which matching event is found first, and the loop stops there.
        /// </summary>
        public void GetPushNotificationTarget(string pushNote_ActionId, string pushNote_EventId,
            out string openViewName, out string openUrl)
        {
            openViewName = null;
            openUrl = null;

            // Get real notification infos for Event
            MonitoringEvent[] receivedEvents = DataServiceLayer.GetMonitoringEvents(-1);
            if (receivedEvents != null)
            {
                Array.Sort(receivedEvents, new MonitoringEventComparer());

                foreach (var item in receivedEvents)
                {
                    if (item.id == pushNote_EventId)
                    {
                        // A null action list is treated as empty.
                        foreach (var action in DataServiceLayer.GetMonitoringActions(-1) ?? new AMonitoringAction[0])
                            if (action.id == pushNote_ActionId) { openViewName = action.openViewName; openUrl = action.openUrl; }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the server to remove the notes. When a timeout is given, the result is forced to
        /// true: with timeoutMSec=2000 the local entries are removed whatever the server answers.
        /// The widget is always refreshed, even when nothing was removed.
        /// </summary>
        public bool RemovePushNotificationInStore(int[] amonitoringids, bool force, int timeoutMSec = -1)
        {
            // Falls back to an identifier with an empty token when nothing is stored or parsing
            // returns null.
            AndroidDeviceIdentifier.DeviceIdentifier deviceIdent =
                 !string.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
            if (deviceIdent == null)
            {
                deviceIdent = new AndroidDeviceIdentifier.DeviceIdentifier(new AndroidDeviceIdentifier.DeviceId(GlobalSettings.DeviceId), string.Empty, DateTime.Now);
            }

            bool result = DataServiceLayer.RemovePendingNotifications(GlobalSettings.PushTag,
                                                deviceIdent.DeviceId.DeviceFingerprint, amonitoringids, timeoutMSec);
            // Any timeout other than -1 makes the call count as successful.
            if (timeoutMSec != -1) result = true;

            // Forced: the local entries go even when the server keeps them.
            if (result || force)
            {
                // Copy and modify
                Dictionary<int, AndroidNotification> dict = GlobalSettings.PushNotificationStore;
                foreach (int _amonitoringid in amonitoringids)
                {
                    // Removing an id that is missing from the store does nothing. The changed
                    // dictionary is then assigned back through the setter so the change is saved.
                    dict.Remove(_amonitoringid);
                }

                // Write back
                GlobalSettings.PushNotificationStore = dict;
            }

            // Update widget
            Intent refreshIntent = new Intent(Android.App.Application.Context, typeof(DeviceUtils.WidgetServices));
            // Tells the widget service that this refresh follows a removal.
            refreshIntent.PutExtra("PushNote_Remove", true);
            Android.App.Application.Context.StartService(refreshIntent);

            return result;
        }

        /// <summary>
        /// Sends every stored note id to the server. The local store is emptied only when the
        /// server confirms. Any exception is logged and gives false. The widget refresh runs in
        /// every case.
        /// </summary>
        public bool RemoveAllPushNotificationInStore()
        {
            AndroidDeviceIdentifier.DeviceIdentifier deviceIdent =
                 !string.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
            if (deviceIdent == null)
            {
                deviceIdent = new AndroidDeviceIdentifier.DeviceIdentifier(new AndroidDeviceIdentifier.DeviceId(GlobalSettings.DeviceId), string.Empty, DateTime.Now);
            }

            bool result = false;
            try
            {
                // Copy and modify
                Dictionary<int, AndroidNotification> dict = GlobalSettings.PushNotificationStore;
                List<int> amonitoringids = new List<int>();

                // Create List to delete at Notifies server
                foreach (AndroidNotification note in dict.Values)
                {
                    amonitoringids.Add(note.amonitoringid);
                }

                if (DataServiceLayer.RemovePendingNotifications(GlobalSettings.PushTag,
                                                deviceIdent.DeviceId.DeviceFingerprint, amonitoringids.ToArray()))
                {
                    // OK -> Delete ALL Notifications
                    foreach (int _amonitoringid in amonitoringids)
                    {
                        dict.Remove(_amonitoringid);
                    }

                    // Write back
                    GlobalSettings.PushNotificationStore = dict;
                    result = true;
                }
            }
            catch (System.Exception e)
            {
                // Only the message is logged. The store is left as it was before the call.
                System.Console.WriteLine(String.Format("RemovePushNotificationToStore Error: {0}", e.Message));
                result = false;
            }

            // Update widget
            Android.App.Application.Context.StartService(new Intent(Android.App.Application.Context, typeof(DeviceUtils.WidgetServices)));

            return result;
        }

        /// <summary>
        /// With isOnlyDevice set to true, the server is skipped and the change is always applied
        /// locally, and each changed note is marked as device-only. Otherwise the server is updated
        /// first, and a timeout other than -1 forces success as in RemovePushNotificationInStore.
        /// Ids missing from the store are skipped.
        /// </summary>
        public bool ChangeDataIsReadPushNotificationStore(int[] amonitoringids, bool isRead, bool isOnlyDevice, int timeoutMSec = -1)
        {
            AndroidDeviceIdentifier.DeviceIdentifier deviceIdent =
                 !string.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
            if (deviceIdent == null)
            {
                deviceIdent = new AndroidDeviceIdentifier.DeviceIdentifier(new AndroidDeviceIdentifier.DeviceId(GlobalSettings.DeviceId), string.Empty, DateTime.Now);
            }

            // If this server doesn't know anything about devices, make it possible to set read on device.
            bool result;
            if (!isOnlyDevice)
            {
                result = DataServiceLayer.SetReadPendingNotifications(GlobalSettings.PushTag,
                                                   deviceIdent.DeviceId.DeviceFingerprint, amonitoringids, isRead, timeoutMSec);
                if (timeoutMSec != -1) result = true;

            }
            else
            {
                // Device-only changes cannot fail, so the local store is always updated.
                result = true;
            }

            if (result)
            {
                // Copy and modify
                Dictionary<int, AndroidNotification> dict = GlobalSettings.PushNotificationStore;
                foreach (int _amonitoringid in amonitoringids)
                {
                    AndroidNotification note;
                    if (dict.TryGetValue(_amonitoringid, out note))
                    {
                        note.isread = isRead;
                        // The flag is only ever set here and is never cleared: a later server-side
                        // change keeps it.
                        if (isOnlyDevice) note.onlydevice = true;
                    }
                }

                // Write back
                GlobalSettings.PushNotificationStore = dict;
            }

            // Update widget
            Android.App.Application.Context.StartService(new Intent(Android.App.Application.Context, typeof(DeviceUtils.WidgetServices)));

            return result;
        }

        /// <summary>
        /// Removal runs before marking as read. When the note was removed locally, the read update
        /// finds no entry, but the server read call is still made.
        /// </summary>
        public void OnPushNotificationRead(int amonitoringid, int timeoutMSec = -1)
        {
            // Remove Notification
            if (GlobalSettings.RemovePushNotificationAfterRead)
            {
                RemovePushNotificationInStore(new int[] { amonitoringid }, false, timeoutMSec);
            }
            ChangeDataIsReadPushNotificationStore(new int[] { amonitoringid }, true, false, timeoutMSec);

            // Update Badges
            UpdateViewsAfterPushNoteProcessed();
        }

        /// <summary>
        /// Refreshes the current screen and the navigation badge, skipping whichever one is null.
        /// </summary>
        public void UpdateViewsAfterPushNoteProcessed()
        {
            // Update UI
            if (CurrentActivity != null)
            {
                CurrentActivity.UpdateViewsAfterPushNoteProcessed();
            }

            // Update Badges
            if (CurrentNavigationController != null)
            {
                CurrentNavigationController.UpdateBadge();
            }
        }

        /// <summary>
        /// Schedules the expiry and heartbeat alarms with this application as the context.
        /// PushRegistered calls it when IsPushActive is false.
        /// </summary>
        public void StartGCMAlarms()
        {
            _expiryReceiver.SetAlarm(this);
            _heartbeatReceiver.SetAlarm(this);
        }

        /// <summary>
        /// Single receiver instances, so that StopGCMAlarms cancels with the same objects that
        /// scheduled the alarms.
        /// </summary>
        private readonly GCMExpiryReceiver _expiryReceiver = new GCMExpiryReceiver();
        private readonly GCMHEARTBEATReceiver _heartbeatReceiver = new GCMHEARTBEATReceiver();

        public void StopGCMAlarms()
        {
            _expiryReceiver.CancelAlarm(this);
            _heartbeatReceiver.CancelAlarm(this);
        }
    #endregion //Methods and Service Delegates (IDataLayerServiceDelegate)

    #region ActivityViews's mappings
        /// <summary>
        /// ViewName
        /// </summary>
        public const string VIEWFUNCTIONS = "Administration";
        public const string VIEWSTATUS = "TALVEVIK Status";
        public const string VIEWMACRO = "Macros";
        public const string VIEWTIMER = "Timer Settings";
        public const string VIEWMONITORING = "Monitoring Settings";
        public const string VIEWBROWSER = "Tableaus";

        /// <summary>
        /// An unknown constant gives an empty string.
        /// </summary>
        public string GetOpenViewName2I18N(string openViewConst)
        {
            string i18nString = string.Empty;
            switch (openViewConst)
            {
                case VIEWFUNCTIONS: i18nString = GetString(Resource.String.ManagedObjectTitle_Function); break;
                case VIEWSTATUS: i18nString = GetString(Resource.String.Title_LinkTALVEVIKStatus); break;
                case VIEWMACRO: i18nString = GetString(Resource.String.ManagedObjectTitle_Macro); break;
                case VIEWTIMER: i18nString = GetString(Resource.String.ManagedObjectTitle_Timer); break;
                case VIEWMONITORING: i18nString = GetString(Resource.String.ManagedObjectTitle_Monitoring); break;
                case VIEWBROWSER: i18nString = GetString(Resource.String.ManagedObjectTitle_HBrowser); break;
                default: break;
            }

            return i18nString;
        }

        /// <summary>
        /// The inverse of GetOpenViewName2I18N. It compares against the localized titles in a fixed
        /// order, and the first match wins. No match gives an empty string, and a null argument
        /// throws NullReferenceException.
        /// </summary>
        public string GetOpenViewName2Const(string openViewI18N)
        {
            string constString = string.Empty;

            if (openViewI18N.Equals(GetString(Resource.String.ManagedObjectTitle_Function)))
                constString = VIEWFUNCTIONS;
            else
                if (openViewI18N.Equals(GetString(Resource.String.Title_LinkTALVEVIKStatus)))
                    constString = VIEWSTATUS;
                else
                    if (openViewI18N.Equals(GetString(Resource.String.ManagedObjectTitle_Macro)))
                        constString = VIEWMACRO;
                    else
                        if (openViewI18N.Equals(GetString(Resource.String.ManagedObjectTitle_Timer)))
                            constString = VIEWTIMER;
                        else
                            if (openViewI18N.Equals(GetString(Resource.String.ManagedObjectTitle_Monitoring)))
                                constString = VIEWMONITORING;
                            else
                                if (openViewI18N.Equals(GetString(Resource.String.ManagedObjectTitle_HBrowser)))
                                    constString = VIEWBROWSER;

            return constString;
        }
    #endregion //ActivityViews's mappings

    } //AppDelegate
} //talvevik.jalratix.mobile.android
