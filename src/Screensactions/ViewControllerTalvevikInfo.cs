/*
 * Shows an info screen with three icons (the push-note list, push-note setup and monitoring
 * settings), an unread-count badge and a back area in the custom title bar. Each OnResume reads
 * two availability flags from DataServiceLayer and rebuilds the layout if needed. It then
 * refreshes the badge, follows a push-note intent extra that can open monitoring directly, and
 * attaches touch handlers. OnPause detaches the handlers again. LoadView creates the views and the
 * handler delegates and stores both in fields, so handlers must be removed before LoadView
 * replaces them and added after it. Icons whose flag is false are greyed, and their handlers
 * ignore touches.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using talvevik.jalratix.mobile.android.Controls;
using talvevik.jalratix.mobile.android.DataSource;
using Java.Lang;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.User)]
	public class ViewControllerTalvevikInfo : TalvevikActivity
	{
		/// <summary>
		/// Stays false until the first OnResume finishes, which forces the first LoadView.
		/// </summary>
		private bool IsCreated { get; set; }
		/// <summary>
		/// Both flags are refreshed on every resume; the touch handlers and LoadView's greying read
		/// them.
		/// </summary>
		private bool _hasPushNotesSetup;
		private bool _hasMonitoringSetup;
		private TextView _textView_pushNotes; 
		private TextView _textView_pushNotesSetup;
		private TextView _textView_monitoringSetup;
		private ImageView _pushNotes;
		private ImageView _pushNotesSetup;
		private ImageView _monitoringSetup;
		private CustomBadgeView _badge;
		/// <summary>
		/// The delegates are kept in fields so the same instances can later be removed with -=,
		/// because a newly written lambda would not match the attached one.
		/// </summary>
		private EventHandler<Android.Views.View.TouchEventArgs> _relativeLayout_imageview_TouchHandler;
		private EventHandler<Android.Views.View.TouchEventArgs> _pushNotesSetup_TouchHandler;
		private EventHandler<Android.Views.View.TouchEventArgs> _pushNotes_TouchHandler;
		private EventHandler<Android.Views.View.TouchEventArgs> _monitoringSetup_TouchHandler;
		/// <summary>
		/// Rotation at the last LoadView, which OnResume compares against the current display
		/// rotation.
		/// </summary>
		private Android.Views.SurfaceOrientation _currentRotation;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// The custom title is requested before any content is set; LoadView later supplies the
			// title layout through SetFeatureInt.
			RequestWindowFeature(WindowFeatures.CustomTitle);
		}


		protected override void OnResume()
		{
			base.OnResume();

			// The old values are kept so a change in either flag can trigger a reload.
			bool hadMonitoringSetup = _hasMonitoringSetup, hadPushNotesSetup = _hasPushNotesSetup;
			_hasMonitoringSetup = DataServiceLayer.HasMonitoringServer();
			// Any non-null result, empty or not, counts as push notes being set up.
			_hasPushNotesSetup = DataServiceLayer.GetMonitoringEvents() != null;

			// The layout is reloaded only on first resume, when the display rotation changed
			// while paused, or when a flag changed, since LoadView recreates the views and
			// handlers and greys the icons by the flags.
			if (!IsCreated || _currentRotation != WindowManager.DefaultDisplay.Rotation
				|| hadMonitoringSetup != _hasMonitoringSetup || hadPushNotesSetup != _hasPushNotesSetup)
			{
				LoadView ();
			}

		    UpdateBadge();
            // Runs after LoadView and UpdateBadge; its return value is not used here.
            ProcessPushNotificationExtras();

		    IsCreated = true;
		    // This must follow LoadView, which sets the view and handler fields. It pairs with
		    // RemoveEventHandlers in OnPause, so repeated resumes do not stack duplicate handlers.
		    AddEventHandlers();
		}

		protected override void OnPause()
		{
			base.OnPause();
		    RemoveEventHandlers();
		}

        private void AddEventHandlers()
		{

		    // The container is looked up on every call rather than stored, so after LoadView it is
		    // the new title bar's container.
		    var containerRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.custom_title_container_relative_layout);

            containerRelativeLayout.Touch += 
		        _relativeLayout_imageview_TouchHandler;
		    _pushNotesSetup.Touch += _pushNotesSetup_TouchHandler;
		    _pushNotes.Touch += _pushNotes_TouchHandler;
		    _monitoringSetup.Touch += _monitoringSetup_TouchHandler;
		}

		/// <summary>
		/// This must run before LoadView replaces the fields, or the old views would keep their
		/// handlers and the removal would target the new delegates.
		/// </summary>
		private void RemoveEventHandlers()
		{
		    var containerRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.custom_title_container_relative_layout);

            containerRelativeLayout.Touch -= _relativeLayout_imageview_TouchHandler;
            _pushNotesSetup.Touch -= _pushNotesSetup_TouchHandler;
		    _pushNotes.Touch -= _pushNotes_TouchHandler;
            _monitoringSetup.Touch -= _monitoringSetup_TouchHandler;
        }
        #region implemented abstract members of TalvevikActivity
        /// <summary>
        /// LoadView replaces the views and handler fields, so the handlers are detached from the
        /// old views before it and attached to the new ones after it.
        /// </summary>
        public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			// The manifest attribute lists orientation changes, so this runs instead of the
			// activity being recreated, and the fields and flags persist.
			base.OnConfigurationChanged (newConfig);

			RemoveEventHandlers();
			LoadView ();
			AddEventHandlers();
		    // LoadView made a new badge view, so its text and visibility must be set again.
		    UpdateBadge();
		}

        private bool ProcessPushNotificationExtras()
        {
            var extraValueOpenViewName = Intent.GetStringExtra("PushNote_Open_View_Name");
            // Removing the extra makes the jump happen once; a later resume with the same Intent
            // finds null and opens nothing.
            Intent.RemoveExtra("PushNote_Open_View_Name");
            // Only this exact text matches; null or any other value returns false.
            if (extraValueOpenViewName == "Monitoring Settings")
            {
                OpenMonitoring();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the layout from device orientation and rotation. On a portrait-native device, 90
        /// or 270 gives the wide layout; on a landscape-native device, 0 or 180 gives it.
        /// </summary>
        private void LoadView()
		{

			// The same rotation value is stored in _currentRotation at the end of LoadView.
			Android.Views.SurfaceOrientation rotation = WindowManager.DefaultDisplay.Rotation;
			if (Helpers.DeviceDefaultOrientation(this) == Android.Content.Res.Orientation.Portrait) {
				// Example: a portrait-native phone at Rotation90 gets ScreensActionsTalvevikInfo,
				// and at Rotation0 it gets the portrait layout.
				if (rotation == Android.Views.SurfaceOrientation.Rotation90 || rotation == Android.Views.SurfaceOrientation.Rotation270) 
					SetContentView (Resource.Layout.ScreensActionsTalvevikInfo);
				else
					SetContentView (Resource.Layout.ScreensActionsTalvevikInfoPortrait);
			} else {
				if (rotation == Android.Views.SurfaceOrientation.Rotation0 || rotation == Android.Views.SurfaceOrientation.Rotation180)
					SetContentView (Resource.Layout.ScreensActionsTalvevikInfo);
				else
					SetContentView (Resource.Layout.ScreensActionsTalvevikInfoPortrait);	
			}


			// The title bar layout is applied after SetContentView on every load, and the title
			// views are looked up from it.
			Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.TitleBar);
			var imageback = FindViewById<ImageView> (Resource.Id.backarrow);
		    // Down tints the arrow and clicks, and Up closes the screen. Move or Cancel only
		    // clears the tint, so a drag loses the pressed look, but a later Up still finishes the
		    // activity.
		    _relativeLayout_imageview_TouchHandler = (sender, args) =>
		    {
		        switch (args.Event.Action)
		        {
		            case Android.Views.MotionEventActions.Down:
		                imageback.SetColorFilter(Android.Graphics.Color.LightSlateGray, PorterDuff.Mode.Multiply);
		                imageback.PlaySoundEffect(Android.Views.SoundEffects.Click);
		                break;

		            case Android.Views.MotionEventActions.Up:
		                Finish();
		                imageback.ClearColorFilter();
		                break;
		            case Android.Views.MotionEventActions.Cancel:
		            case Android.Views.MotionEventActions.Move:
		                imageback.ClearColorFilter();
		                break;
		        }
		    };
		    var textView_TitleBar = FindViewById<TextView>(Resource.Id.custom_title);
			textView_TitleBar.Text = GetString(Resource.String.info);

            _pushNotesSetup = FindViewById<ImageView> (Resource.Id.imageview_icon_pushnotes_setup);
			_pushNotes = FindViewById<ImageView> (Resource.Id.imageview_icon_pushnotes);
			_monitoringSetup = FindViewById<ImageView> (Resource.Id.imageview_icon_monitoring_settings);

            _textView_pushNotes = FindViewById<TextView>(Resource.Id.textview_pushnotes);
            _textView_pushNotesSetup = FindViewById<TextView>(Resource.Id.textview_push_notes_setup);
            _textView_monitoringSetup = FindViewById<TextView>(Resource.Id.textview_monitoring_setup);

		    // Each LoadView makes a new badge attached to the push-notes icon of the new layout.
		    _badge = new CustomBadgeView(this, _pushNotes);

            _pushNotesSetup_TouchHandler = (sender, args) =>
		    {
		        // The flag is read at touch time, not captured, so with no push setup the icon
		        // ignores every touch.
		        if (_hasPushNotesSetup)
		        {
		            var image = (ImageView) sender;
		            switch (args.Event.Action)
		            {
		                case Android.Views.MotionEventActions.Down:
		                    image.SetColorFilter(Android.Graphics.Color.LightSlateGray, PorterDuff.Mode.Multiply);
		                    image.PlaySoundEffect(Android.Views.SoundEffects.Click);
		                    break;

		                case Android.Views.MotionEventActions.Up:
		                    OpenPushSetup();
		                    image.ClearColorFilter();
		                    break;
		                case Android.Views.MotionEventActions.Cancel:
		                case Android.Views.MotionEventActions.Move:
		                    image.ClearColorFilter();
		                    break;
		            }

		        }
		    };
            // The push-notes list has no availability check and always responds.
            _pushNotes_TouchHandler = (sender, args) =>
		    {
		        var image = (ImageView) sender;
		        switch (args.Event.Action)
		        {
		            case Android.Views.MotionEventActions.Down:
		                image.SetColorFilter(Android.Graphics.Color.LightSlateGray, PorterDuff.Mode.Multiply);
		                image.PlaySoundEffect(Android.Views.SoundEffects.Click);
		                break;

		            case Android.Views.MotionEventActions.Up:
		                var intent = new Intent(this, typeof(ViewTalvevikPushNotificationNotAck));
		                StartActivityForResult(intent, 0);
		                image.ClearColorFilter();
		                break;
		            case Android.Views.MotionEventActions.Cancel:
		            case Android.Views.MotionEventActions.Move:
		                image.ClearColorFilter();
		                break;
		        }
		    };
            _monitoringSetup_TouchHandler = (sender, args) =>
		    {
                if (_hasMonitoringSetup)
                {
                    var image = (ImageView)sender;
                    switch (args.Event.Action)
                    {
                        case Android.Views.MotionEventActions.Down:
                            image.SetColorFilter(Android.Graphics.Color.LightSlateGray, PorterDuff.Mode.Multiply);
                            image.PlaySoundEffect(Android.Views.SoundEffects.Click);
                            break;

                        case Android.Views.MotionEventActions.Up:
                            OpenMonitoring();
                            image.ClearColorFilter();
                            break;
                        case Android.Views.MotionEventActions.Cancel:
                        case Android.Views.MotionEventActions.Move:
                            image.ClearColorFilter();
                            break;
                    }

                }
            };


		    // Enabled items take their text colours from the button_send view, so that view must
		    // exist in both layouts.
		    if (_hasPushNotesSetup) {
				_pushNotesSetup.ClearColorFilter ();
				_textView_pushNotesSetup.SetTextColor (FindViewById<TextView>(Resource.Id.button_send).TextColors);
			} else {
				_pushNotesSetup.SetColorFilter (Android.Graphics.Color.DimGray, PorterDuff.Mode.Multiply);
				_textView_pushNotesSetup.SetTextColor (Android.Graphics.Color.DimGray);
			}
			if (_hasMonitoringSetup) {
				_monitoringSetup.ClearColorFilter ();
				_textView_monitoringSetup.SetTextColor (FindViewById<TextView>(Resource.Id.button_send).TextColors);
			} else {
				_monitoringSetup.SetColorFilter (Android.Graphics.Color.DimGray, PorterDuff.Mode.Multiply);
				_textView_monitoringSetup.SetTextColor (Android.Graphics.Color.DimGray);
			}

			// Stored last so OnResume can detect a rotation that happened while the screen was
			// paused.
			_currentRotation = rotation;
		}

		private void OpenPushSetup()
		{
			// A failure to start the setup screen is shown as a short toast instead of
			// propagating; OpenMonitoring has no such guard.
			try
			{
				var intent = new Intent(this, typeof(ViewControllerMonitoringPushNote));
				StartActivityForResult(intent, 0);

			}
			catch (System.Exception ex)
			{
				// The toast shows the generic error line, then a newline, then the exception
				// message inserted into the web-service alert text.
				Toast.MakeText(this, string.Format("{0}\n{1}",GetString(Resource.String.Error_ResultCouldNotBeLoaded), string.Format(GetString(Resource.String.alert_message_could_not_process_web_service_because_this_exception_occured), ex.Message)), ToastLength.Short).Show();
			}
		}

		private void OpenMonitoring()
		{
			var intent = new Intent(this, typeof(ViewControllerMonitoring));
			StartActivityForResult(intent, 0);
		}



		
		/// <summary>
		/// The badge styling is reapplied on every call because LoadView can replace the badge with
		/// a new, unstyled one.
		/// </summary>
		public void UpdateBadge()
		{
			_badge.SetBadgeWithBorder(true);

			_badge.SetBadgeBackgroundWithShining(true);

			_badge.SetBadgeScaleFactor(1.3f);
		
			// Unread count is total stored minus read. For example, 5 stored and 3 read shows "2";
			// zero or a negative result still sets the text but hides the badge.
			var numNotReadNotifications = GlobalSettings.NumPushNotificationsInStore - GlobalSettings.ReadPushNotificationInStore();
			_badge.SetText(numNotReadNotifications.ToString(), TextView.BufferType.Normal);
			if(numNotReadNotifications > 0)
			{
				_badge.Show();
			}
			else
			{
				_badge.Hide();
			}

		}

		/// <summary>
		/// Keeps the badge count current when a push note is processed while this screen is open.
		/// </summary>
		public override void UpdateViewsAfterPushNoteProcessed ()
		{
			UpdateBadge ();
		}

		/// <summary>
		/// Overrides of TalvevikActivity's policy members: app exit, push alerts and syncing
		/// pending notifications are off here, while finishing by a child on push is allowed.
		/// </summary>
		public override bool AllowAppExit {
			get { return false; }
		}

		public override bool AllowPushAlerts {
			get { return false; }
		}

		public override bool AllowFinishByChildOnPush {
			get { return true; }
		}

		public override bool AllowSyncPendingNotifications {
			get { return false; }
		}
		#endregion
	}
}
