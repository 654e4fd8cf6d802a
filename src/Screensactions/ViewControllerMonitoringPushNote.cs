/*
 * Shows a settings screen that lists monitoring events, marks the ones that have a push action
 * registered for this device, and holds a toggle that turns push notifications on or off.
 * RefreshData rebuilds one shared list of table items from three data service queries: a header
 * row, one row per event, and a footer that counts the registered events. The nested adapter draws
 * that same list object, choosing a layout by row type. The activity joins the AppDelegate push
 * callback list in OnResume and leaves it in OnPause, so registration results reach it only while
 * it is in the foreground. Turning the toggle on checks Google Play Services, creates a
 * notification channel and hands a token to AppDelegate; the _pushWillChange flag then sends
 * errors to this screen until a callback ends the change.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Gms.Common;
using Android.OS;
using Android.Views;
using Android.Widget;
using talvevik.jalratix.mobile.android.DataSource;
using static talvevik.jalratix.mobile.android.DataSource.AndroidDeviceIdentifier;
using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;
using FCMClient;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace talvevik.jalratix.mobile.android.Screensactions
{
    /// <summary>
    /// Portrait only; keyboard-hidden changes are listed as handled, so they do not recreate the
    /// activity and rerun OnCreate.
    /// </summary>
    [global::Android.App.Activity(Theme = "@style/CustomTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class ViewControllerMonitoringPushNote : TalvevikActivity, AppDelegate.IPushRegisterCallback
    {
        #region Constants
        private const int DEFAULTWEBSERVICETIMEOUTMSEC = 5000;
        #endregion

        #region Fields
        private ListView _listView;
        private ViewControllerMonitoringPushNoteScreenAdapter _listadapter;

        private TextView _activitytitle;
        private TextView _text_Firstrow;
        private TextView _text_Secoundrow;
        private ToggleButton _pushNotification_ToggleButton;
        /// <summary>
        /// Set true only once a token has been handed to AppDelegate, and cleared by each push
        /// callback and by ErrorOccured; while it is true, ErrorOccured shows the error on this
        /// screen instead of passing it to the base class.
        /// </summary>
        private bool _pushWillChange;
        #endregion

        #region Properties
        /// <summary>
        /// The adapter receives this same list instance, so RefreshData must clear and refill it in
        /// place and then notify the adapter; assigning a new list here would leave the adapter
        /// drawing the old one.
        /// </summary>
        private List<ViewControllerMonitoringPushNote_TableItem> _tableItems = new List<ViewControllerMonitoringPushNote_TableItem>();
        private int Counter { get; set; }
        /// <summary>
        /// Only decides whether the toggle starts enabled in OnCreate; RefreshData, run from
        /// OnResume, sets Enabled to true again.
        /// </summary>
        private bool IsPushClientReady { get; set; }
        #endregion

        #region Event Handlers
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // A window feature has to be requested before SetContentView; Android throws if it is
            // requested after content has been added.
            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.viewcontroller_monitoringsettings);
            // Installs the custom title layout, which provides the back button and title_middle
            // views looked up below, so it must run before those FindViewById calls.
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.title);

            ImageView imageback = FindViewById<ImageView>(Resource.Id.button_back);
            RelativeLayout layoutBack = FindViewById<RelativeLayout>(Resource.Id.button_back_layout);

            // Down tints the back image and plays a click, Up clears the tint and closes the
            // screen, and Cancel only clears the tint, so a cancelled gesture leaves the user on
            // this screen.
            layoutBack.Touch += (object sender, View.TouchEventArgs args) =>
                {
                    switch (args.Event.Action)
                    {
                        case MotionEventActions.Down:
                            //change the color of the Image
                            imageback.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
                            imageback.PlaySoundEffect(SoundEffects.Click);
                            break;
                        case MotionEventActions.Up:
                            imageback.ClearColorFilter();
                            base.Finish();
                            break;
                        case MotionEventActions.Cancel:
                            imageback.ClearColorFilter();
                            break;
                    }
                };

            _activitytitle = FindViewById<TextView>(Resource.Id.title_middle);
            _activitytitle.Text = GetString(Resource.String.actionsettingstitel);

            try
            {
                IsPushClientReady = true;
            }
            catch
            { IsPushClientReady = false; }

            _text_Firstrow = this.FindViewById<TextView>(Resource.Id.text_firstrow);
            _text_Secoundrow = this.FindViewById<TextView>(Resource.Id.text_secoundrow);
            // The title area shows only the first row of text; RefreshData fills it with the
            // surtitle string.
            _text_Secoundrow.Visibility = ViewStates.Gone;

            _pushNotification_ToggleButton = FindViewById<ToggleButton>(Resource.Id.ActionSettingsPushNotificationToggleButton);
            // The click handler below changes the registration, while RefreshData sets Checked
            // from code; setting Checked in code raises no Click, so RefreshData never starts a
            // registration change.
            _pushNotification_ToggleButton.Enabled = IsPushClientReady;
            // A ToggleButton has already flipped Checked when Click fires, so
            // PushNotificationChangeRegistration sees the state the user asked for, not the previous one.
            _pushNotification_ToggleButton.Click += (s, ev) =>
            {
                PushNotificationChangeRegistration();
            };

            _listView = FindViewById<ListView>(Resource.Id.monitoringpushnotelist);

            _listadapter = new ViewControllerMonitoringPushNoteScreenAdapter(this, _tableItems);
            _listView.Adapter = _listadapter;
            // Positions from ItemClick and ItemLongClick index straight into _tableItems, where
            // the header is position 0 and the footer is the last position.
            _listView.ItemClick += MonitoringPushNote_OnListItemClick;
            _listView.ItemLongClick += MonitoringPushNote_OnListItemLongClick;

            TextView pushNoteInfo = FindViewById<TextView>(Resource.Id.ActionSettingsPushNoteInfo);
            pushNoteInfo.Text = base.GetString(Resource.String.pushnote_monitoring_textahout);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Added here and removed in OnPause, so OnPushRegistered, OnPushUnRegistered and
            // OnPushError are called only while the screen is resumed.
            this.AppDelegate.PushCallbacks.AddLast(this);
            // Must run before the copy below: RefreshData replaces every item with fresh data from
            // the service, so a description copied first would be lost.
            RefreshData();
            if (StoreAction.Instance.StoreMonitoringEvent != null)
            {
                // Copies the event's name, as the details screen held it, onto the matching event by
                // id; the name entered there (StoreName) is the action's, not the event's. Header and
                // footer rows have no MonitoringEvent, so they are skipped by the null check.
                for (int i = 0; i < _tableItems.Count; i++)
                {
                    if (_tableItems[i].MonitoringEvent != null && _tableItems[i].MonitoringEvent.id == StoreAction.Instance.StoreMonitoringEvent.id)
                        _tableItems[i].MonitoringEvent.Description = StoreAction.Instance.StoreMonitoringEvent.Description;
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            this.AppDelegate.PushCallbacks.Remove(this);
        }

        /// <summary>
        /// While the toggle is off, every tap only shows a dialog asking the user to activate push.
        /// When it is on, an enabled event opens the details screen, and a disabled event gets an
        /// information dialog that names it.
        /// </summary>
        private void MonitoringPushNote_OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ViewControllerMonitoringPushNote_TableItem item = _tableItems[e.Position];
            if (!_pushNotification_ToggleButton.Checked)
            {
                AlertDialog alert = new AlertDialog.Builder(this).Create();

                alert.SetTitle(base.GetString(Resource.String.dialog_errorservice));
                alert.SetMessage(base.GetString(Resource.String.pushnote_monitoring_aktivatemessage));
                alert.SetButton(GetString(Resource.String.dialog_button_ok), (s, ev) =>
                {
                    // The empty OK handlers only let the dialog close; AlertDialog dismisses
                    // itself when one of its buttons is pressed.
                    return;
                });
                alert.Show();
                return;
            }

            if (item.MonitoringEvent.enabled)
            {
                // Update actionname
                StoreAction.Instance.StoreClear = true;
                StoreAction.Instance.StoreMonitoringEvent = item.MonitoringEvent;
                //Show update layout
                Intent selectAction = new Intent(this, typeof(ViewControllerMonitoringDetails));
                selectAction.PutExtra("monitoringpushsetup", true);
                StartActivityForResult(selectAction, 0);
            }
            else
            {
                AlertDialog alert = new AlertDialog.Builder(this).Create();

                alert.SetTitle(base.GetString(Resource.String.dialog_caption_information));
                alert.SetMessage(String.Format(GetString(Resource.String.pushnote_monitoring_nooption), item.MonitoringEvent.Description));
                alert.SetButton(GetString(Resource.String.dialog_button_ok), (s, ev) =>
                {
                    return;
                });
                alert.Show();
            }
        }

        /// <summary>
        /// Only rows that carry an AMonitoringAction, meaning registered event rows, get the delete
        /// confirmation; header, footer and unregistered rows fall through and nothing happens.
        /// </summary>
        private void MonitoringPushNote_OnListItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Uses the stored push identifier string when there is one, and otherwise builds an
            // identifier from GlobalSettings.DeviceId with an empty token and the current time;
            // RefreshData and PushNotificationChangeRegistration use the same fallback.
            DeviceIdentifier deviceIdentifier = (!String.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier)) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
            if (deviceIdentifier == null)
            {
                deviceIdentifier = new DeviceIdentifier(new DeviceId(GlobalSettings.DeviceId), string.Empty, DateTime.Now);
            }
            ViewControllerMonitoringPushNote_TableItem item = _tableItems[e.Position];
            // Captured by the OK lambda and set there, because the deregistration runs only when
            // the user confirms, long after this method has returned.
            bool error = false;
            if (item.AMonitoringAction != null)
            {
                AlertDialog alert = new AlertDialog.Builder(this).Create();

                alert.SetTitle(base.GetString(Resource.String.dialog_caption_caution));
                alert.SetMessage(String.Format(GetString(Resource.String.pushnote_monitoring_delete), item.AMonitoringAction.name, item.MonitoringEvent.Description));
                alert.SetButton(GetString(Resource.String.dialog_button_ok), (s, ev) =>
                {
                    // Deregisters this device's fingerprint from the row's event, using the push
                    // tag from GlobalSettings.
                    if (!DataServiceLayer.DeregisterFromMonitoringEventPushNotifications(GlobalSettings.PushTag, deviceIdentifier.DeviceId.DeviceFingerprint, item.MonitoringEvent.id, -1))
                        error = true;
                    // Runs whether or not the call succeeded, so the list shows the server's
                    // current registrations before any error dialog opens.
                    RefreshData();
                    if (error)
                    {
                        AlertDialog errorAlert = new AlertDialog.Builder(this).Create();

                        errorAlert.SetTitle(base.GetString(Resource.String.actionsettings_error_title));
                        // The two message strings are joined with a carriage return.
                        errorAlert.SetMessage(base.GetString(Resource.String.actionsettings_error_message) + "\r" + base.GetString(Resource.String.dialog_errorservice));
                        errorAlert.SetButton(GetString(Resource.String.dialog_button_ok), (se, ar) =>
                        {
                            return;
                        });
                        errorAlert.Show();

                        // Closes any progress dialog that is still showing, but only on the error
                        // path.
                        CancelProgress();
                    }
                });
                alert.SetButton2(GetString(Resource.String.dialog_button_cancel), (s, a) =>
                {
                    return;
                });
                alert.Show();
            }
        }

        #endregion

        #region Methoden
        /// <summary>
        /// Queries actions and device push setups only while AppDelegate reports push as active.
        /// With push inactive both stay null, so every event row is unregistered, the footer counts
        /// 0 and the toggle is unchecked. Events are fetched in every case.
        /// </summary>
        private void RefreshData()
        {
            DeviceIdentifier deviceIdentifier = (!String.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier)) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
            if (deviceIdentifier == null)
            {
                deviceIdentifier = new DeviceIdentifier(new DeviceId(GlobalSettings.DeviceId), string.Empty, DateTime.Now);
            }
            bool isPushActive = this.AppDelegate.IsPushActive;
            bool isRegistered = false;
            AMonitoringAction actionItem = null;
            AMonitoringAction[] actions = (isPushActive) ? DataServiceLayer.GetMonitoringActions(-1) : null;
            if (actions != null)
            {
                // Each nested loop below stops at its first match, so when several setups or
                // actions fit, the sort order decides which one is used.
                Array.Sort(actions, new MonitoringActionComparer());
            }
            MonitoringEventPushListener[] pushsetups = (isPushActive) ? DataServiceLayer.GetMonitoringDeviceActions(PushHandlerBroadcastReceiver.TAG, deviceIdentifier.DeviceId.DeviceFingerprint, -1) : null;
            if (pushsetups != null)
            {
                Array.Sort(pushsetups, new MonitoringDeviceActionComparer());
            }
            int pusheventscount = 0;
            // When this returns null, the previous rows stay in the list, a toast reports a
            // service error, and the adapter is still notified and the toggle still updated.
            MonitoringEvent[] pushevents = DataServiceLayer.GetMonitoringEvents(-1);
            if (pushevents != null)
            {
                Array.Sort(pushevents, new MonitoringEventComparer());
                _tableItems.Clear();
                _tableItems.Add(new ViewControllerMonitoringPushNote_TableItem()
                {
                    Headertext = GetString(Resource.String.pushnote_monitoring_textspcialevents)
                });
                // Traced example: event id 7 is enabled, a setup has eventId 7 and actionId 3, and
                // action 3 exists, so the row is registered, carries action 3 and adds 1 to the
                // footer count.
                foreach (var pushnote in pushevents)
                {
                    isRegistered = false;
                    actionItem = null;
                    if (pushsetups != null)
                    {
                        foreach (var pushsetup in pushsetups)
                        {
                            // A setup for a disabled event never matches, so a disabled event
                            // always shows as unregistered even if the server holds a setup for
                            // it.
                            if (pushsetup.eventId == pushnote.id && pushnote.enabled)
                            {
                                if (actions == null)
                                    break;
                                foreach (var action in actions)
                                {
                                    if (action.id == pushsetup.actionId)
                                    {
                                        isRegistered = true;
                                        actionItem = action;

                                        pusheventscount++;
                                        break;
                                    }
                                }
                                // Ends the search at the first setup for this event even when no
                                // action has its actionId; in that case the row stays unregistered
                                // and is not counted.
                                break;
                            }
                        }
                    }
                    // Unregistered rows get the transparent colour resource as their image, so the
                    // icon spot is drawn empty; both text rows show the description.
                    _tableItems.Add(new ViewControllerMonitoringPushNote_TableItem()
                    {
                        Firsttext = pushnote.Description,
                        Secondtext = pushnote.Description,
                        ImageResourceId = (isRegistered) ? Resource.Drawable.icon_monitoring_switchon : global::Android.Resource.Color.Transparent,
                        MonitoringEvent = pushnote,
                        AMonitoringAction = actionItem
                    });
                }
                _tableItems.Add(new ViewControllerMonitoringPushNote_TableItem()
                {
                    Footertext = String.Format(base.GetString(Resource.String.pushnote_monitoring_pushnotecounter), pusheventscount.ToString())
                });
            }
            else
            {
                Toast.MakeText(this, GetString(Resource.String.dialog_errorservice), ToastLength.Long).Show();
            }
            _listadapter.NotifyDataSetChanged();
            // Enabled is set to true whatever the service returned, and Checked follows
            // AppDelegate.IsPushActive, not GlobalSettings.
            _pushNotification_ToggleButton.Enabled = true;
            _pushNotification_ToggleButton.Checked = isPushActive;
            _text_Firstrow.Text = base.GetString(Resource.String.pushnote_surtitel);
            // A TextView whose layout uses marquee ellipsizing scrolls only while it is selected.
            _text_Firstrow.Selected = true;
            return;
        }
        /// <summary>
        /// Runs from the toggle's Click, so Checked already holds the state the user asked for.
        /// Switching on first checks Google Play Services; only when they report Success does it
        /// create the channel, fetch a token and start the AppDelegate registration.
        /// </summary>
        private void PushNotificationChangeRegistration()
        {
            DeviceIdentifier deviceIdentifier = (!String.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier)) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
            if (deviceIdentifier == null)
            {
                deviceIdentifier = new DeviceIdentifier(new DeviceId(GlobalSettings.DeviceId), string.Empty, DateTime.Now);
            }
            bool ispushactive = GlobalSettings.PushNotificationEnable;
            bool ispushsetup = (!String.IsNullOrEmpty(deviceIdentifier.DeviceToken));
            bool ispushregistered = (!String.IsNullOrEmpty(GlobalSettings.PushNotificationOnTalvevikJalratixRegistered));
            if (_pushNotification_ToggleButton.Checked)
            {
                GoogleApiAvailability googleApi = GoogleApiAvailability.Instance;
                int resultCode = googleApi.IsGooglePlayServicesAvailable(this);
                // Disabled for the check and enabled again at the end of this method on every
                // branch, because the work here runs synchronously and any result arrives later
                // through the callbacks.
                _pushNotification_ToggleButton.Enabled = false;

                if (resultCode != ConnectionResult.Success)
                {
                    // For an error the user can resolve, Google's own error text is shown; for any
                    // other error, a fixed unsupported-device message is shown.
                    if (googleApi.IsUserResolvableError(resultCode))
                    {
                        ShowProgress(googleApi.GetErrorString(resultCode), true);
                    }
                    else
                    {
                        ShowProgress("This device is not supported", true);
                    }
                    // Push stays off: the toggle goes back, and the cancelable dialog shows why.
                    _pushNotification_ToggleButton.Checked = false;
                }
                else
                {
                    ShowProgress("Google Play Services is available.", true);
                    // The channel exists before any token is requested, so notifications that
                    // arrive after registration have a channel on Android 8 and later.
                    CreateNotificationChannel();
                    MyFirebaseIIDService firebaseService = new MyFirebaseIIDService();
                    // The token is read from ptoken after this call; AppDelegate receives it even
                    // when it is empty or null.
                    firebaseService.OnTokenRefresh();
                    // The token, or an empty or null one, is passed to AppDelegate. The outcome
                    // comes back through OnPushRegistered or OnPushError, which refresh the list
                    // and close the progress dialog; until then errors belong to this change.
                    _pushWillChange = true;
                    this.AppDelegate.PushRegistered(firebaseService.ptoken);
                    Console.WriteLine("Token: " + (String.IsNullOrEmpty(firebaseService.ptoken) ? "none" : "received"));
                }
            }
            else
            {
                // Switching off only keeps the toggle unchecked and stores -1 as the registration
                // time; no service call is made here.
                _pushNotification_ToggleButton.Checked = false;
                GlobalSettings.PushDeviceGCMRegistrationTime = -1;
            }

            _pushNotification_ToggleButton.Enabled = true;
        }
        /// <summary>
        /// NotificationChannel exists only from API 26 (Oreo), so older versions skip this;
        /// creating a channel whose id already exists does not add a second one.
        /// </summary>
        private void CreateNotificationChannel()
        {
            string channelId = "my_notification_channel";
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel channel = new NotificationChannel(channelId, "FCM Notifications", NotificationImportance.Default)
                {
                    Description = "Firebase Cloud Messages appear in this channel"
                };
                NotificationManager notificationManager = (NotificationManager)this.GetSystemService(NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
        }
        /// <summary>
        /// Each push callback ends the change (_pushWillChange), so later errors go to the base
        /// handler again.
        /// </summary>
        public void OnPushRegistered(string registrationId)
        {
            this._pushWillChange = false;
            GlobalSettings.PushNotificationEnable = true;
            RefreshData();
            CancelProgress();
        }
        /// <summary>
        /// Clears the stored enable flag before RefreshData, then closes the progress dialog.
        /// </summary>
        public void OnPushUnRegistered(string registrationId)
        {
            this._pushWillChange = false;
            GlobalSettings.PushNotificationEnable = false;
            RefreshData();
            CancelProgress();
        }
        /// <summary>
        /// Unchecks the toggle first, but RefreshData then sets Checked again from
        /// AppDelegate.IsPushActive; the toast comes after the progress dialog has closed.
        /// </summary>
        public void OnPushError(string errorId)
        {
            this._pushWillChange = false;
            this._pushNotification_ToggleButton.Checked = false;
            RefreshData();
            CancelProgress();
            Toast.MakeText(this, GetString(Resource.String.actionsettings_pushnoterror_title), ToastLength.Long).Show();
        }
        /// <summary>
        /// While a push change is in progress, its error is shown here, ending the change, and not
        /// passed to the base class. Any exception raised while showing it is swallowed.
        /// </summary>
        public override void ErrorOccured(string errorMessage, bool isFatal)
        {
            if (_pushWillChange)
            {
                _pushWillChange = false;
                try
                {
                    RefreshData();
                    CancelProgress();
                    Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier);
                    AlertDialog alert = new AlertDialog.Builder(this).Create();
                    string caption = String.Empty;
                    string text = String.Empty;
                    // Example: a message containing "RegisterOrReplaceDevice" gets a fixed server
                    // text under a caption made of the information caption and the special-events
                    // title, while any other message is shown as it is under the plain information
                    // caption.
                    if (errorMessage.Contains("RegisterOrReplaceDevice") || errorMessage.Contains("GetPendingNotifications"))
                    {
                        caption = String.Format("{0} {1}", GetString(Resource.String.dialog_caption_information), GetString(Resource.String.pushnote_monitoring_textspcialevents));
                        text = GetString(Resource.String.pushnote_monitoring_server);
                    }
                    else
                    {
                        caption = GetString(Resource.String.dialog_caption_information);
                        text = errorMessage;
                    }
                    alert.SetTitle(caption);
                    alert.SetMessage(text);
                    alert.SetButton(GetString(Resource.String.dialog_button_ok), (se, ar) =>
                    {
                        return;
                    });
                    alert.Show();
                }
                catch { }
                return;
            }
            base.ErrorOccured(errorMessage, isFatal);
            return;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Fixed answers to the base TalvevikActivity; of these four overrides, only
        /// AllowFinishByChildOnPush returns true.
        /// </summary>
        public override bool AllowAppExit
        {
            get { return false; }
        }
        public override bool AllowPushAlerts
        {
            get { return false; }
        }
        public override bool AllowFinishByChildOnPush
        {
            get { return true; }
        }
        public override bool AllowSyncPendingNotifications
        {
            get { return false; }
        }
        #endregion

        #region Private struct
        /// <summary>
        /// Derives from Java.Lang.Object because a View's Tag takes a Java object. Each holder
        /// fills only the views of its own row type, so the other fields stay null.
        /// </summary>
        class ViewControllerMonitoringPushNote_ViewHolder : Java.Lang.Object
        {
            public TextView HeaderText { get; set; }

            public TextView FooterText { get; set; }

            public ImageView ImageView_Row { get; set; }
            public TextView FirstRowText { get; set; }
            public TextView SecondRowText { get; set; }
        }

        private class ViewControllerMonitoringPushNote_TableItem
        {
            /// <summary>
            /// The header test comes first, so an item with both texts set counts as a header.
            /// Example: Headertext set gives 0, only Footertext gives 1, neither gives 2. These
            /// values must stay within ViewTypeCount and match the GetView switch.
            /// </summary>
            public int Type
            {
                get
                {
                    if (this.Headertext != null)
                        return 0;
                    else if (this.Footertext != null)
                        return 1;
                    else
                        return 2;
                }
            }
            public string Headertext { get; set; }

            public string Footertext { get; set; }

            public int ImageResourceId { get; set; }

            public String Firsttext { get; set; }
            public String Secondtext { get; set; }

            public MonitoringEvent MonitoringEvent { get; set; }
            public AMonitoringAction AMonitoringAction { get; set; }
        }

        private class ViewControllerMonitoringPushNoteScreenAdapter : BaseAdapter<ViewControllerMonitoringPushNote_TableItem>
        {
            #region Fields
            /// <summary>
            /// This is the activity's _tableItems list itself, not a copy, so Count and the indexer
            /// always reflect the last RefreshData.
            /// </summary>
            private readonly List<ViewControllerMonitoringPushNote_TableItem> _items;
            private readonly Activity _context;
            #endregion

            #region Konstruktors
            public ViewControllerMonitoringPushNoteScreenAdapter(Activity context, List<ViewControllerMonitoringPushNote_TableItem> items)
                : base()
            {
                this._context = context;
                this._items = items;
            }
            #endregion

            #region Methoden
            /// <summary>
            /// The position is used as the id, so ids describe places in the list, not events, and
            /// change when RefreshData reorders rows.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            #endregion

            #region Eigenschaften
            public override ViewControllerMonitoringPushNote_TableItem this[int position]
            {
                get { return _items[position]; }
            }

            public override int Count
            {
                get { return _items.Count; }
            }

            /// <summary>
            /// ListView hands GetView a recycled convertView only of the same view type, which is
            /// what makes the Tag cast below yield a holder with the right fields filled.
            /// </summary>
            public override int ViewTypeCount
            {
                get { return 3; }
            }

            public override int GetItemViewType(int position)
            {
                return _items[position].Type;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                int type = GetItemViewType(position);
                var viewholder = default(ViewControllerMonitoringPushNote_ViewHolder);

                // A new row inflates the layout for its type and stores its looked-up views in
                // Tag, so a recycled row can skip FindViewById.
                if (convertView == null)
                {
                    switch (type)
                    {
                        case 0:
                            // Initial-Renderer for the SectionHeader -> Do not care about on Click Event
                            convertView = _context.LayoutInflater.Inflate(Resource.Layout.list_item_separator_header, null);

                            viewholder = new ViewControllerMonitoringPushNote_ViewHolder
                            {
                                HeaderText = convertView.FindViewById<TextView>(Resource.Id.SeparatorText)
                            };
                            break;
                        case 1:
                            // Initial-Renderer for the SectionFooter -> Do not care about on Click Event
                            convertView = _context.LayoutInflater.Inflate(Resource.Layout.list_item_separator_footer, null);

                            viewholder = new ViewControllerMonitoringPushNote_ViewHolder
                            {
                                FooterText = convertView.FindViewById<TextView>(Resource.Id.SeparatorFooterText)
                            };
                            break;
                        default:
                            // Initial-Renderer for the Table-Data-Content
                            convertView = _context.LayoutInflater.Inflate(Resource.Layout.monitoring_pushnote_element, null);

                            viewholder = new ViewControllerMonitoringPushNote_ViewHolder
                            {
                                ImageView_Row = convertView.FindViewById<ImageView>(Resource.Id.list_row_imagerow),
                                FirstRowText = convertView.FindViewById<TextView>(Resource.Id.text_firstrow),
                                SecondRowText = convertView.FindViewById<TextView>(Resource.Id.text_secoundrow)
                            };
                            break;
                    }

                    convertView.Tag = viewholder;
                }
                else
                {
                    viewholder = (ViewControllerMonitoringPushNote_ViewHolder)convertView.Tag;
                }

                var item = _items[position];

                switch (type)
                {
                    case 0:
                        // Set the instance values of the Header
                        viewholder.HeaderText.Text = item.Headertext;
                        // Setting a click handler makes the header view consume taps, so the
                        // ListView's ItemClick does not reach MonitoringPushNote_OnListItemClick
                        // for this row.
                        convertView.Click += (sender, e) =>
                        {
                        };
                        break;
                    case 1:
                        // Set the instance values of the Footer
                        viewholder.FooterText.Text = item.Footertext;
                        // As with the header, the footer view takes the tap itself, so the
                        // ListView's item click does not fire for it.
                        convertView.Click += (sender, e) =>
                        {
                        };
                        break;
                    default:
                        //Set the instance values of the content
                        viewholder.ImageView_Row.SetImageResource(item.ImageResourceId);
                        viewholder.FirstRowText.Text = item.Firsttext;
                        viewholder.SecondRowText.Text = item.Secondtext;
                        break;
                }
                return convertView;
            }
            #endregion
        }
        #endregion
    }
}
