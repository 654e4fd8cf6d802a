using System;
using System.Linq;
using Android.App;
using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;
using static talvevik.jalratix.mobile.android.DataSource.AndroidDeviceIdentifier;

namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// The push action of an event while the monitoring screens edit it: its settings, the
    /// server action it came from (StoreAMonitoringAction, null for a new one) and the edit state.
    /// Saving sends the action and registers this device for the event with it.
    /// </summary>
    public class StoreAction
    {
        public static readonly StoreAction Instance = new StoreAction();

        private StoreAction()
        {
            Clear();
        }

        public MonitoringEvent StoreMonitoringEvent { get; set; }
        public AMonitoringAction StoreAMonitoringAction { get; set; }
        /// <summary>The action chosen for renaming or deleting in the action list.</summary>
        public AMonitoringAction EditAMonitoringAction { get; set; }

        public string StoreName { get; set; }
        public string StoreAlert { get; set; }
        public string StorePriority { get; set; }
        public Android.Net.Uri StoreSound { get; set; }
        public int StoreSoundVolume { get; set; }
        public bool StoreVibration { get; set; }

        public bool StoreMonitoringActionOpenView { get; set; }
        public bool StoreMonitoringActionOpenUrl { get; set; }
        public bool StoreMonitoringActionOpenTableau { get; set; }
        public string StoreViewName { get; set; }
        public string StoreUrl { get; set; }
        public string StoreTableauGroup { get; set; }
        public string StoreTableauId { get; set; }

        public bool StoreNewAction { get; set; }
        public bool StoreEditAction { get; set; }
        public bool StoreHasAction { get; set; }

        /// <summary>
        /// Setting true empties the store, the event included.
        /// </summary>
        public bool StoreClear
        {
            set
            {
                if (value)
                    Clear();
            }
        }

        /// <summary>
        /// The device's notification sounds; empty when it has none.
        /// </summary>
        public Android.Net.Uri[] StoreDeviceRingtones
        {
            get { return Helpers.GetRingtones() ?? new Android.Net.Uri[0]; }
        }

        private void Clear()
        {
            StoreMonitoringEvent = null;
            StoreAMonitoringAction = null;
            EditAMonitoringAction = null;
            StoreName = string.Empty;
            StoreAlert = string.Empty;
            StorePriority = NonePriority;
            StoreSound = null;
            StoreSoundVolume = 0;
            StoreVibration = false;
            StoreMonitoringActionOpenView = false;
            StoreMonitoringActionOpenUrl = false;
            StoreMonitoringActionOpenTableau = false;
            StoreViewName = string.Empty;
            StoreUrl = string.Empty;
            StoreTableauGroup = string.Empty;
            StoreTableauId = string.Empty;
            StoreNewAction = false;
            StoreEditAction = false;
            StoreHasAction = false;
        }

        private static string NonePriority
        {
            get { return Application.Context.GetString(Resource.String.AppMonitoringActionNone); }
        }

        private static DataServiceLayer Dsl
        {
            get { return ((AppDelegate)Application.Context).DataServiceLayer; }
        }

        private static string DeviceFingerprint
        {
            get
            {
                DeviceIdentifier identifier = !string.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
                return (identifier != null ? identifier.DeviceId : new DeviceId(GlobalSettings.DeviceId)).DeviceFingerprint;
            }
        }

        /// <summary>
        /// Loads the settings of a server action into the store, as the action of the event. With
        /// null the store stays as it is. Returns the store's action: null while it is a new one.
        /// </summary>
        public AMonitoringAction SetDeviceAMonitoringAction2Store(AMonitoringAction action)
        {
            if (action != null)
            {
                TableauUri tableau = TableauUri.Parse(action.openTableau);
                StoreAMonitoringAction = action;
                StoreName = action.name ?? string.Empty;
                StoreAlert = action.alertText ?? string.Empty;
                StorePriority = string.IsNullOrEmpty(action.priority) ? NonePriority : action.priority;
                StoreSound = string.IsNullOrEmpty(action.sound) ? null : Android.Net.Uri.Parse(action.sound);
                StoreSoundVolume = action.volume;
                StoreVibration = action.vibrate;
                StoreViewName = action.openViewName ?? string.Empty;
                StoreUrl = action.openUrl ?? string.Empty;
                StoreTableauGroup = tableau != null ? tableau.TableauGroupName : string.Empty;
                StoreTableauId = tableau != null ? tableau.TableauId : string.Empty;
                StoreMonitoringActionOpenView = StoreViewName.Length > 0;
                StoreMonitoringActionOpenUrl = StoreUrl.Length > 0;
                StoreMonitoringActionOpenTableau = tableau != null;
                StoreHasAction = true;
            }
            return StoreAMonitoringAction;
        }

        /// <summary>
        /// Saves the store as a server action (a new one gets a new id) and registers this device
        /// for the event's push notifications with it. Returns the action, null on failure.
        /// </summary>
        public AMonitoringAction AddOrReplaceAMonitoringActionFromStore()
        {
            AMonitoringAction action = StoreAMonitoringAction ?? new AMonitoringAction { id = Guid.NewGuid().ToString() };
            StoreAMonitoringAction = action;
            action.name = StoreName;
            action.alertText = StoreAlert;
            action.priority = StorePriority;
            action.sound = StoreSound != null ? StoreSound.ToString() : null;
            action.volume = StoreSoundVolume;
            action.vibrate = StoreVibration;
            action.openViewName = StoreMonitoringActionOpenView ? StoreViewName : null;
            action.openUrl = StoreMonitoringActionOpenUrl ? StoreUrl : null;
            action.openTableau = StoreMonitoringActionOpenTableau ? new TableauUri(StoreTableauGroup, StoreTableauId).ToString() : null;

            if (!Dsl.AddOrReplaceMonitoringAction(action, -1) ||
                !Dsl.RegisterForMonitoringEventPushNotifications(GlobalSettings.PushTag, DeviceFingerprint, StoreMonitoringEvent.id, action.id, -1))
            {
                return null;
            }
            StoreHasAction = true;
            StoreNewAction = false;
            StoreEditAction = false;
            return action;
        }

        /// <summary>
        /// Loads the action this device is registered with for the store's event; null when none.
        /// </summary>
        public AMonitoringAction GetServerAMonitoringAction2Store()
        {
            MonitoringEventPushListener[] listeners = StoreMonitoringEvent != null ? Dsl.GetMonitoringDeviceActions(GlobalSettings.PushTag, DeviceFingerprint, -1) : null;
            AMonitoringAction[] actions = listeners != null ? Dsl.GetMonitoringActions(-1) : null;
            if (actions == null)
                return null;
            MonitoringEventPushListener listener = listeners.FirstOrDefault(l => l.eventId == StoreMonitoringEvent.id);
            AMonitoringAction action = listener != null ? actions.FirstOrDefault(a => a.id == listener.actionId) : null;
            return action != null ? SetDeviceAMonitoringAction2Store(action) : null;
        }

        /// <summary>
        /// The first server action, by name, whose name starts with the given one; null when none.
        /// </summary>
        public AMonitoringAction GetServerAMonitoringActionStartsWithName(string name)
        {
            AMonitoringAction[] actions = Dsl.GetMonitoringActions(-1);
            if (actions == null || string.IsNullOrEmpty(name))
                return null;
            Array.Sort(actions, new MonitoringActionComparer());
            return actions.FirstOrDefault(a => a.name != null && a.name.StartsWith(name, StringComparison.Ordinal));
        }

        /// <summary>
        /// The name itself when no server action has it, else with the first free number, e.g.
        /// "Door open 2".
        /// </summary>
        public string GenerateUniqueMonitoringActionName(string name)
        {
            AMonitoringAction[] actions = Dsl.GetMonitoringActions(-1) ?? new AMonitoringAction[0];
            string unique = name;
            for (int i = 2; actions.Any(a => a.name == unique); i++)
            {
                unique = name + " " + i;
            }
            return unique;
        }

        public bool DeleteAMonitoringAction(AMonitoringAction action, bool forceDeletion)
        {
            return Dsl.DeleteMonitoringAction(action.id, forceDeletion, -1);
        }
    }
}
