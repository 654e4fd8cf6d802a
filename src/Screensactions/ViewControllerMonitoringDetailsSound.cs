/*
 * Two activities let the user set up how push notifications sound: the first shows the current
 * tone name and on/off toggles for sound and vibration, and the second lists the tones in
 * RingtoneCache with a checkmark beside the stored one. Both screens read and write the shared
 * singleton StoreAction.Instance, and each change sets StoreEditAction to true. The first screen
 * opens the list with StartActivityForResult, but the chosen tone comes back through StoreAction,
 * not a result, and UpdateView shows it when OnResume runs again. The list screen rebuilds one
 * item list on every resume and every tap, and its adapter holds that same list instance.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.Animations;
using Android.Media;
using Android.Content.PM;
using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// Because orientation and screen-size changes are declared as handled, a rotation does not
	/// recreate the activity, so OnCreate and the lambdas it wires up are not run again.
	/// </summary>
	[Activity (Theme="@style/CustomTheme", ScreenOrientation=ScreenOrientation.User, ConfigurationChanges=Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class ViewControllerMonitoringDetailsSound : TalvevikActivity
	{

        /// <summary>
        /// These views are found in OnCreate and read by UpdateView, which therefore must not run
        /// before OnCreate; OnResume always comes after it.
        /// </summary>
        RelativeLayout _rL_pushNotificationRingtone;
        ToggleButton _pushNotification_PlaySound, _pushNotification_SoundVibration;
        TextView _changedRingtoneName;

        #region --- TalvevikActivity life-cycle methods ---

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate (bundle);

            // Android needs the custom-title feature requested before SetContentView, and the
            // title layout can only be set after the content view.
            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.ViewControllerMonitoringDetailsSound);
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.CustomTitlebar);


            ImageView imageback = FindViewById<ImageView>(Resource.Id.imageView1backIcon);
            // The whole top bar acts as a back button: Down tints the back icon and plays a click,
            // Up closes the screen and clears the tint, and Cancel only clears the tint.
            FindViewById<RelativeLayout>(Resource.Id.relativeLayout1Topbar).Touch += (sender, args) =>
            {
                switch (args.Event.Action)
                {
                    case MotionEventActions.Down:
                        imageback.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
                        imageback.PlaySoundEffect(SoundEffects.Click);
                        break;
                    case MotionEventActions.Up:
                        Finish();
                        imageback.ClearColorFilter();
                        break;
                    case MotionEventActions.Cancel:
                        imageback.ClearColorFilter();
                        break;
                }
            };
            FindViewById<TextView>(Resource.Id.textViewTopBarTitle).Text = GetString(Resource.String.lcmMonitoringDetailsSound_Title);


            _changedRingtoneName = FindViewById<TextView>(Resource.Id.textViewRingtoneName);
            _rL_pushNotificationRingtone = FindViewById<RelativeLayout>(Resource.Id.rl_pushNotificationRingtone);
            // The list screen writes its choice straight into StoreAction, so no result is read
            // back; returning here calls OnResume, which refreshes the tone name.
            _rL_pushNotificationRingtone.Click += (sender, args) =>
            {
                Intent nextView = new Intent(this, typeof(ViewControllerMonitoringDetailsSoundChange));
                StartActivityForResult(nextView, 0);
            };

            _pushNotification_PlaySound = FindViewById<ToggleButton>(Resource.Id.toggleButtonSoundPlay);
            // Click fires after the toggle has flipped, so Checked is already the new state, and a
            // preview plays only when sound is switched on.
            _pushNotification_PlaySound.Click += (s, ev) =>
            {
                if (_pushNotification_PlaySound.Checked)
                {
                    RingtoneCache.Instance.PlayRingtone(StoreAction.Instance.StoreSound);
                }
                // Volume is stored as 100 or 0, and UpdateView turns any nonzero volume back into
                // a checked toggle.
                StoreAction.Instance.StoreSoundVolume = _pushNotification_PlaySound.Checked ? 100 : 0;
                StoreAction.Instance.StoreEditAction = true;
                UpdateView();
            };

            _pushNotification_SoundVibration = FindViewById<ToggleButton>(Resource.Id.toggleButtonSoundVibration);
            // As with sound, Checked is the new state here, and the pattern is felt only when
            // vibration is switched on.
            _pushNotification_SoundVibration.Click += (s, ev) =>
            {
                if (_pushNotification_SoundVibration.Checked)
                {
                    Vibrator vibrator = (Vibrator)GetSystemService(Context.VibratorService);
                    // Cancel stops any vibration still running from an earlier tap, so quick taps
                    // do not stack patterns; a repeat index of -1 plays the pattern once.
                    vibrator.Cancel();
                    vibrator.Vibrate(GlobalSettings.PushVibrate, -1);
                }

                StoreAction.Instance.StoreVibration = _pushNotification_SoundVibration.Checked;
                StoreAction.Instance.StoreEditAction = true;

                UpdateView();
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs after OnCreate and again on return from the tone list, so both toggles and the
            // tone name always mirror StoreAction.
            UpdateView();
        }

        #endregion

        #region --- helper methods ---

        void UpdateView()
        {
            Android.Net.Uri _defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            Ringtone _ringtone = RingtoneManager.GetRingtone(Android.App.Application.Context, _defaultSoundUri);

            // If the stored sound has no title (null or empty, for example when no tone was ever
            // chosen), the title of the system default notification tone is shown instead.
            _changedRingtoneName.Text = string.IsNullOrEmpty(Helpers.GetRingtoneTitle(StoreAction.Instance.StoreSound))
                ? Helpers.GetRingtoneTitle(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                : Helpers.GetRingtoneTitle(StoreAction.Instance.StoreSound);

            _pushNotification_PlaySound.Checked = StoreAction.Instance.StoreSoundVolume != 0;

            _pushNotification_SoundVibration.Checked = StoreAction.Instance.StoreVibration;

        }

        #endregion
        #region --- public members ---

        /// <summary>
        /// These overrides answer questions asked by the TalvevikActivity base class; this screen
        /// says no to app exit, push alerts and pending-notification sync, and yes to being
        /// finished by a child on push.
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
	}


    [Activity(Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class ViewControllerMonitoringDetailsSoundChange : TalvevikActivity
	{
        private ListView _listView;

        /// <summary>
        /// The adapter holds a reference to _tableItems, so RefreshData must change that list in
        /// place with Clear and Add, never replace it, or the adapter would keep showing the old
        /// rows.
        /// </summary>
        private ViewControllerMonitoringDetailsSoundChangeScreenAdapter _listadapter;

        private List<ViewControllerMonitoringDetailsSoundChange_TableItem> _tableItems = new List<ViewControllerMonitoringDetailsSoundChange_TableItem>();

        #region --- TalvevikActivity life-cycle methods ---

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate (bundle);

            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.ViewControllerMonitoringDetailsSoundChange);
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.CustomTitlebar);

            ImageView imageback = FindViewById<ImageView>(Resource.Id.imageView1backIcon);
            FindViewById<RelativeLayout>(Resource.Id.relativeLayout1Topbar).Touch += (sender, args) =>
            {
                switch (args.Event.Action)
                {
                    case MotionEventActions.Down:
                        imageback.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
                        imageback.PlaySoundEffect(SoundEffects.Click);
                        break;
                    case MotionEventActions.Up:
                        Finish();
                        imageback.ClearColorFilter();
                        break;
                    case MotionEventActions.Cancel:
                        imageback.ClearColorFilter();
                        break;
                }
            };
            FindViewById<TextView>(Resource.Id.textViewTopBarTitle).Text = GetString(Resource.String.lcmMonitoringDetailsSoundChange_Title);


            //view
            _listView = FindViewById<ListView>(Resource.Id.listViewSounds);
            _listadapter = new ViewControllerMonitoringDetailsSoundChangeScreenAdapter(this, _tableItems);
            _listView.Adapter = _listadapter;
            // The click handler indexes _tableItems with the row position, which works because the
            // adapter shows exactly that list in order.
            _listView.ItemClick += MonitoringDetailsSoundChange_OnListItemClick;

        }

        protected override void OnResume()
        {
            base.OnResume();
            // The list starts empty and is first filled here, and it is rebuilt on every return to
            // this screen.
            RefreshData();
        }

        #endregion

        #region --- subclasses ---

        /// <summary>
        /// Turns each table item into one of three row layouts, chosen by which text field is set.
        /// </summary>
        private class ViewControllerMonitoringDetailsSoundChangeScreenAdapter : BaseAdapter<ViewControllerMonitoringDetailsSoundChange_TableItem>
        {
            List<ViewControllerMonitoringDetailsSoundChange_TableItem> _items;
            Activity _context;
            public ViewControllerMonitoringDetailsSoundChangeScreenAdapter(Activity context, List<ViewControllerMonitoringDetailsSoundChange_TableItem> items)
            {
                _context = context;
                _items = items;
            }
            /// <summary>
            /// The row position serves as its id, since items have no other key.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            public override ViewControllerMonitoringDetailsSoundChange_TableItem this[int position]
            {
                get { return _items[position]; }
            }

            public override int Count
            {
                get { return _items.Count; }
            }

            /// <summary>
            /// Each branch inflates its own layout, even when a recycled view was passed in, so a
            /// row always has the right layout for its item even if the recycled view was a header
            /// or footer.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                ViewControllerMonitoringDetailsSoundChange_TableItem item = _items[position];
                View view = convertView;
                if (view == null)
                {
                    view = _context.LayoutInflater.Inflate(Resource.Layout.ListViewItemDoubleText, null);
                }

                // Headertext is tested first, so an item with both header and footer text set is
                // shown as a header.
                if (item.Headertext != null)
                {
                    view = _context.LayoutInflater.Inflate(Resource.Layout.ListViewItemHeader, null);
                    view.FindViewById<TextView>(Resource.Id.textViewListItemHeader).Text = item.Headertext;
                    // Even a null handler makes the row take its own taps, so it never reaches
                    // the list's item click.
                    view.Click += null;
                }
                else if (item.Footertext != null)
                {
                    view = _context.LayoutInflater.Inflate(Resource.Layout.ListViewItemFooter, null);
                    view.FindViewById<TextView>(Resource.Id.textViewListSectionFooter).Text = item.Footertext;
                    view.Click += null;
                }
                else
                {
                    view = _context.LayoutInflater.Inflate(Resource.Layout.ListViewItemDoubleText, null);
                    view.FindViewById<TextView>(Resource.Id.textViewListItemShortText).Text = item.Firsttext;
                    // Unselected tones pass a transparent color resource, which leaves the image
                    // blank but keeps the row layout the same.
                    view.FindViewById<ImageView>(Resource.Id.imageViewListItem).SetImageResource(item.ImageResourceId);
                }

                return view;
            }


        }

        /// <summary>
        /// An item is a header, a footer or a tone row, depending on which text field is set; tone
        /// rows also carry the URI to store and play.
        /// </summary>
        private class ViewControllerMonitoringDetailsSoundChange_TableItem
        {
            public string Headertext
            {
                get;
                set;
            }

            public string Footertext
            {
                get;
                set;
            }

            public string Firsttext
            {
                get;
                set;
            }

            public Android.Net.Uri SoundUri
            {
                get;
                set;
            }

            public Boolean Selected
            {
                get;
                set;
            }

            public int ImageResourceId
            {
                get;
                set;
            }
        }

        #endregion

        #region --- helper methods ---

        /// <summary>
        /// Saves the tapped tone, plays it as a preview and rebuilds the list so the checkmark
        /// moves to the new row.
        /// </summary>
        void MonitoringDetailsSoundChange_OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes _tableItems directly. Header and footer rows take their own taps
            // (GetView), so only tone rows reach here.
            ViewControllerMonitoringDetailsSoundChange_TableItem selectedItem = _tableItems[e.Position];

            StoreAction.Instance.StoreSound = selectedItem.SoundUri;
            StoreAction.Instance.StoreEditAction = true;

            // The tone is played even when the tapped row was already selected.
            RingtoneCache.Instance.PlayRingtone(selectedItem.SoundUri);

            RefreshData();
        }

        /// <summary>
        /// Builds the rows as a header at index 0, then one row per cached ringtone in Ringtones
        /// order, then a footer; with three cached tones the list has five items and only positions
        /// 1 to 3 are tones.
        /// </summary>
        private void RefreshData()
        {
            _tableItems.Clear();

            _tableItems.Add(new ViewControllerMonitoringDetailsSoundChange_TableItem() { Headertext = GetString(Resource.String.lcmMonitoringDetailsSoundChange_JALRATIXSoundsHeader) });
            foreach (KeyValuePair<string, Android.Net.Uri> ringtone in RingtoneCache.Instance.Ringtones)
            {
                string title = ringtone.Key;
                Android.Net.Uri uri = ringtone.Value;
                // If the stored sound matches no cached URI, for example when none has been
                // chosen, no row gets the checkmark.
                bool selected = uri.Equals(StoreAction.Instance.StoreSound);

                _tableItems.Add(new ViewControllerMonitoringDetailsSoundChange_TableItem()
                    {
                        Firsttext = title,
                        SoundUri = uri,
                        Selected = selected,
                        ImageResourceId = selected ? Resource.Drawable.list_checkmark : Android.Resource.Color.Transparent
                    });
            }
            // The number in the footer is the length of StoreDeviceRingtones, a separate array,
            // not the number of tone rows listed above.
            _tableItems.Add(new ViewControllerMonitoringDetailsSoundChange_TableItem() { Footertext = string.Format(GetString(Resource.String.lcmMonitoringDetailsSoundChange_Footer), StoreAction.Instance.StoreDeviceRingtones.Length) });

            // The list was changed in place, so the ListView must be told to redraw its rows.
            _listadapter.NotifyDataSetChanged();
        }

        #endregion
        #region --- public members ---

        /// <summary>
        /// Same answers to the base class as the sound settings screen: no app exit, push alerts or
        /// pending sync, and finishing by a child on push is allowed.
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
	}
}
