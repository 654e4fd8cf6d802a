/*
 * Serves as the main function menu. It reads two start-up flags from its launching intent, builds
 * a portrait or landscape menu of tiles, and routes tile touches to the macro, timer, status,
 * info, quick-tableau and logout screens. It also shows a badge with the unread push count. Each
 * OnResume adds the activity to AppDelegate.PushCallbacks, and OnPause removes it. OnResume
 * rebuilds the layout only on first show or after a rotation change, then opens any screen
 * requested by a push-note extra. Only when no such request exists and on the first open does it
 * start push registration and the quick-config prompt. The registration outcome comes back through
 * the IPushRegisterCallback methods or ErrorOccured.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	[Activity (
		Theme = "@style/Theme.NoTitleBar",
		ScreenOrientation = ScreenOrientation.Portrait,  
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]			
	public class ViewTalvevikJalratixFunctions : TalvevikActivity, AppDelegate.IPushRegisterCallback
	{		
		/// <summary>
		/// Taken from the launching intent's askQuickConfig extra. It is acted on only during the
		/// first resume that has no push-note view to open.
		/// </summary>
		bool _askQuickConfig;
		/// <summary>
		/// Taken from the doPushRegistration extra. Registration also requires
		/// GlobalSettings.PushNotificationEnable to be true at that first resume.
		/// </summary>
		bool _doPushRegistration;
		/// <summary>
		/// Set by LoadView's monitoring branch and checked by MonitoringTouch instead of querying
		/// the data layer on every touch.
		/// </summary>
		bool _hasMonitoringStuff;
		/// <summary>
		/// Set just before the quick-tableau browser is started, so the next OnResume calls
		/// UpdateQuickTabs once and then clears the flag.
		/// </summary>
		bool _updateQuickTabs;
		/// <summary>
		/// Stays true until the first resume without a push-note request has run. While it is true,
		/// AllowSyncPendingNotifications returns false.
		/// </summary>
		bool _isFirstOpen = true;
		/// <summary>
		/// True from DoPushRegistration until a push callback or ErrorOccured clears it. It decides
		/// whether ErrorOccured shows the push-specific dialog or hands over to the base class.
		/// </summary>
		bool _isPushRegistering = false;
		/// <summary>
		/// Holds the rotation the current layout was built for. OnResume compares it with the
		/// display's rotation to decide whether LoadView must run again.
		/// </summary>
		SurfaceOrientation _currentRotation;

		ImageView _macros;
		ImageView _timers;	
		ImageView _monitoring;	
		ImageView _quicktableaus;
		TextView  _textView_makros;
		TextView  _textView_timers;
		TextView  _textView_monitoring;
		TextView  _textView_quicktableaus;
		/// <summary>
		/// Anchored on the monitoring tile and replaced by every LoadView. UpdateBadge dereferences
		/// it, so LoadView must have run before the first UpdateBadge.
		/// </summary>
		Controls.CustomBadgeView _badge;
		/// <summary>
		/// Stays false until the end of the first OnResume, which forces the initial LoadView.
		/// </summary>
		bool IsCreated { get; set; }

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// A missing extra reads as false, so a plain launch does neither the quick-config
			// prompt nor push registration.
			_askQuickConfig = Intent.GetBooleanExtra("askQuickConfig" ,false);
			_doPushRegistration = Intent.GetBooleanExtra("doPushRegistration" ,false);
			CurrentRootTouchView = this;
		}

		protected override void OnResume ()
		{
			base.OnResume ();			
			// Paired with the Remove in OnPause, so registration callbacks reach this activity
			// only while it is resumed.
			AppDelegate.PushCallbacks.AddLast(this);

			// Example: returning from a child screen in the same rotation leaves the existing
			// views in place. Turning from Rotation0 to Rotation90 while paused rebuilds the
			// layout here.
			if (!IsCreated || _currentRotation != WindowManager.DefaultDisplay.Rotation) {
				LoadView ();
			}

			// Runs after the possible LoadView, so _badge exists and reflects the current count.
			UpdateBadge ();					

			if (_updateQuickTabs) {
				AppDelegate.CurrentNavigationController.UpdateQuickTabs ();
				_updateQuickTabs = false;
			}

			//wenn das der erste aufruf ist, dann gucken wir mal ob eine push notification vorliegt.

			if (!ProcessPushNotificationExtras () && _isFirstOpen) { // Wenn nicht, dann machen wir mal was wir wollen
				// Reached only when ProcessPushNotificationExtras found no known view name.
				// Because that method removes the extra, later resumes get here too, but they do
				// nothing once _isFirstOpen is false.
				if (_doPushRegistration && DataSource.GlobalSettings.PushNotificationEnable) {
					DoPushRegistration ();
				}

				if (_askQuickConfig) {
					AskUserQuickConfig ();
				}

				// Cleared even when neither action ran, so registration and the quick-config
				// prompt happen at most once per activity instance.
				_isFirstOpen = false;
			}
			IsCreated = true;
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			AppDelegate.PushCallbacks.Remove(this);
		}

		/// <summary>
		/// Prozessiert extra Parameter der Benachrichtung wenn diese vorhanden sind.
		/// Wird in der Basisklasse aufgerufen wenn die Anwendung bereits im vordergrud geöffnet ist.
		/// Als verwendung für diese funktion muss im neuen Intent der gewünschten klasse ein extra Key hinterlegt werden
		/// Dieser entspricht dem opentyp 
		/// </summary>
		/// <returns>true wenn einer iszustellung nachgekommen werden konnte, ansonsten false</returns>
		new public bool ProcessPushNotificationExtras()
		{
			//Hier check ich mal aus welchem PushType dieser Aufruf kam und handle abhängig davon eine action
			string viewName = Intent.GetStringExtra ("PushNote_Open_View_Name"); 
			// Removing the extra makes the request one-shot, so the next resume does not open the
			// same screen again.
			Intent.RemoveExtra ("PushNote_Open_View_Name");

			// A missing extra gives null, which falls to default and returns false. Names must
			// match exactly; for example, "Timer Settings" opens the timer screen.
			switch (viewName) {
			case "Macros":
				OpenMacros ();
				return true;
			case "Timer Settings":
				OpenTimers ();
				return true;
			case "Monitoring Settings":
				// Opens the info screen with the same extra set to Monitoring Settings, so that
				// screen receives the requested view name.
				OpenMonitoringEvents ();	
				return true;
			case "TALVEVIK Status":
				OpenTalvevikStatus ();	
				return true;
			default: 
				return false;
			}
		}


		/// <summary>
		/// Picks the layout by physical rotation relative to the device's natural orientation: on a
		/// portrait-native phone Rotation90 or Rotation270, on a landscape-native tablet Rotation0
		/// or Rotation180, gives the Landscape_2rowsmenue layout. Touch handlers are
		/// attached to the newly inflated views, so calling this again does not stack them on the
		/// old ones.
		/// </summary>
		void LoadView()
		{			
			// Read once here and stored in _currentRotation at the end, so OnResume can later
			// detect a change.
			var rotation = WindowManager.DefaultDisplay.Rotation;				

			//Layoutpick...
			if (Helpers.DeviceDefaultOrientation (this) == Android.Content.Res.Orientation.Portrait) {				
				if (rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270) {
					SetContentView (Resource.Layout.ViewTalvevikJalratixFunctions_Landscape_2rowsmenue);
				} else {
					SetContentView (Resource.Layout.ViewTalvevikJalratixFunctions_Portrait_1rowsmenue);
				}	
			} else {
				if (rotation == SurfaceOrientation.Rotation0 || rotation == SurfaceOrientation.Rotation180) {
					SetContentView (Resource.Layout.ViewTalvevikJalratixFunctions_Landscape_2rowsmenue);
				} else {
					SetContentView (Resource.Layout.ViewTalvevikJalratixFunctions_Portrait_1rowsmenue);
				}	
			}

			// These ids must exist in both layouts. FindViewById returns null for a missing id,
			// and adding the Touch handlers below would then throw.
			_macros = FindViewById<ImageView> (Resource.Id.slide_menue_makros);
			_timers = FindViewById<ImageView> (Resource.Id.slide_menue_timers);
			_monitoring = FindViewById<ImageView> (Resource.Id.slide_menue_monitoring);
			var talvevik = FindViewById<ImageView> (Resource.Id.slide_menue_lcnstatus);
			_quicktableaus = FindViewById<ImageView> (Resource.Id.slide_menue_quicktableaus);			
			var logout = FindViewById<ImageView> (Resource.Id.slide_menue_logout);

			_textView_makros = FindViewById<TextView> (Resource.Id.textView_slide_menue_makros);
			_textView_timers = FindViewById<TextView> (Resource.Id.textView_slide_menue_timers);
			_textView_monitoring = FindViewById<TextView> (Resource.Id.TextView_slide_menue_monitoring);
			_textView_quicktableaus = FindViewById<TextView> (Resource.Id.textView_slide_menue_quicktableaus);

			_macros.Touch += MacrosTouch;
			_timers.Touch += TimersTouch;
			_monitoring.Touch += MonitoringTouch;
			_quicktableaus.Touch += QuickTouch;

			// Every tile follows the same pattern: Down tints the image and plays a click, Up
			// performs the action and clears the tint, and Cancel only clears the tint.
			talvevik.Touch +=  (sender, args) => {
				ImageView sendr = (ImageView)sender;
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					sendr.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
					sendr.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:
					OpenTalvevikStatus();
					sendr.ClearColorFilter ();
					break;
				case MotionEventActions.Cancel:
					sendr.ClearColorFilter ();
					break;					
				}

				};
			logout.Touch += (sender, args) => {
				ImageView sendr = (ImageView)sender;
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					sendr.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
					sendr.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:						
					// Every screen started from this menu uses request code 0.
					var myIntent = new Intent (this, typeof(ViewControllerLogout));
					StartActivityForResult (myIntent, 0);
					sendr.ClearColorFilter ();
					break;
				case MotionEventActions.Cancel:
					sendr.ClearColorFilter ();
					break;					
				}
			};

			// A new badge is created on each LoadView against the newly inflated monitoring view.
			_badge = new Controls.CustomBadgeView (this, _monitoring);

	
			// Each feature tile is either shown active, with no filter and its label colour copied
			// from the logout label, or dimmed to DimGray. The quick, macro and timer touch
			// handlers recheck the same condition, so a dimmed tile ignores touches.
			if (DataServiceLayer.HasCurrentUserCustomDataChange ()) {
				_quicktableaus.ClearColorFilter ();
				var t = FindViewById<TextView> (Resource.Id.textView_slide_menue_logout);
				_textView_quicktableaus.SetTextColor (t.TextColors);
			} else {				
				_quicktableaus.SetColorFilter (Android.Graphics.Color.DimGray, Android.Graphics.PorterDuff.Mode.Multiply);
				_textView_quicktableaus.SetTextColor (Android.Graphics.Color.DimGray);
			}


			if (DataServiceLayer.HasMacroServer ()) {
				_macros.ClearColorFilter ();
				var t = FindViewById<TextView> (Resource.Id.textView_slide_menue_logout);
				_textView_makros.SetTextColor (t.TextColors);
			} else {				
				_macros.SetColorFilter (Android.Graphics.Color.DimGray, Android.Graphics.PorterDuff.Mode.Multiply);
				_textView_makros.SetTextColor (Android.Graphics.Color.DimGray);
			}		
			if (DataServiceLayer.HasTimer ()) {
				_timers.ClearColorFilter ();
				var t = FindViewById<TextView> (Resource.Id.textView_slide_menue_logout);
				_textView_timers.SetTextColor (t.TextColors);
			} else {				
				_timers.SetColorFilter (Android.Graphics.Color.DimGray, Android.Graphics.PorterDuff.Mode.Multiply);
				_textView_timers.SetTextColor (Android.Graphics.Color.DimGray);
			}
			if (DataServiceLayer.HasMonitoringServer ()) {
				_monitoring.ClearColorFilter ();
				var t = FindViewById<TextView> (Resource.Id.textView_slide_menue_logout);
				_textView_monitoring.SetTextColor (t.TextColors);
				// Both branches set the flag to true; it becomes false only when the restyling
				// calls in the else branch throw.
				_hasMonitoringStuff = true;
			} else {
				try {
					_monitoring.ClearColorFilter ();
					var t = FindViewById<TextView> (Resource.Id.textView_slide_menue_logout);				
					_textView_monitoring.SetTextColor (t.TextColors);
					_hasMonitoringStuff = true;
				} catch {
					_monitoring.SetColorFilter (Android.Graphics.Color.DimGray, Android.Graphics.PorterDuff.Mode.Multiply);
					_textView_monitoring.SetTextColor (Android.Graphics.Color.DimGray);
					// Reached only if the styling calls in the try block throw. The tile is then
					// dimmed and MonitoringTouch ignores it.
					_hasMonitoringStuff = false;
				}
			}

			_currentRotation = rotation;
		}

		#region Stuff

		/// <summary>
		/// Versucht eine Push registrierung
		/// </summary>        
		void DoPushRegistration ()
		{
			// Only sets the flag and shows the progress message; the actual result arrives later
			// through a push callback or ErrorOccured. An exception from ShowProgress is swallowed
			// after the flag is already set.
			try {
				_isPushRegistering = true;
				ShowProgress (this.Resources.GetString(Resource.String.push_registering), true  );
			} catch{
			}
		}

		/// <summary>
		/// Fraagt den benutzer ob auf eine Quicktableau zugelifen werden soll
		/// </summary>
		void AskUserQuickConfig ()
		{
			// Erste notwendige condition Die Tableaus müssen bereits importiert wordensein.            
			var tableaus = this.DataServiceLayer.HasTableauVisualization () ? this.DataServiceLayer.GetTableaus () : null;
			// The result is null when there is no tableau visualization, and then no prompt is
			// shown at all.
			if (tableaus != null) {                
				//Erstes Check: Sind überhaupt AppQuick Tableaus vorhanden. Falls nein brechen wir ab
				bool typeFound = false;
				// The inner break only leaves the inner loop, so the outer typeFound check ends
				// the scan at the first router that has an AppQuick tableau.
				foreach (var t in tableaus) {
					foreach (var routerTableau in t.Tableaus) {
						if (routerTableau.type == "AppQuick") {
							typeFound = true;
							break;
						}
					}
					if (typeFound) {
						// jetzt wissen wir dass schonmal quick tableaus existieren
						break;
					}
				}
				// Sind überhaupt tableaus konfiguriert? 
				if (this.DataServiceLayer.HasCurrentUserCustomDataChange ()) {					
					// The prompt needs custom user data. With AppQuick tableaus it offers to edit
					// them; without them it only reports that none were found.
					if (typeFound) {
						var dialog = new AlertDialog.Builder (this).Create ();
						dialog.SetTitle (this.Resources.GetString (Resource.String.tableau_quick_menue_message_title));
						dialog.SetMessage (this.Resources.GetString (Resource.String.tableau_quick_menue_message));
						// Confirm only closes the dialog.
						dialog.SetButton (this.Resources.GetString (Resource.String.alert_confirm), (s, ev) => {   });
						dialog.SetButton2 (this.Resources.GetString (Resource.String.alert_edit), (s, ev) => {
							// Set before the browser starts, so the quick tabs refresh on return.
							// The same intent and extra as QuickTouch are used.
							_updateQuickTabs = true;
							var myIntent = new Intent (this, typeof (ViewBrowser));
							myIntent.PutExtra ("quickConfigOnly", true);
							StartActivityForResult (myIntent, 0);
						});
						dialog.Show ();
					} else {						
						var dialog = new AlertDialog.Builder (this).Create ();
						dialog.SetTitle (this.Resources.GetString (Resource.String.tableau_quick_menue_message_title));
						dialog.SetMessage (this.Resources.GetString (Resource.String.tableau_quick_menue_message_no_quick_f));
						dialog.SetButton (this.Resources.GetString (Resource.String.alert_ok), (s, ev) => {   });
						dialog.Show ();
					}
				}
			}
		}

		/// <summary>
		/// Hier öffnet das QuickMenü
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		void QuickTouch (object sender, View.TouchEventArgs args)
		{
			// Without custom user data, touches are ignored entirely, matching the dimmed tile set
			// up in LoadView.
			if (this.DataServiceLayer.HasCurrentUserCustomDataChange ()) {
				ImageView sendr = (ImageView)sender;
				switch (args.Event.Action) {

				case MotionEventActions.Down:
					sendr.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
					sendr.PlaySoundEffect (SoundEffects.Click);
					break;

				case MotionEventActions.Up:
					this._updateQuickTabs = true;
					var myIntent = new Intent (this, typeof (ViewBrowser));
					myIntent.PutExtra ("quickConfigOnly", true);
					StartActivityForResult (myIntent, 0);
					sendr.ClearColorFilter ();
					break;
				case MotionEventActions.Cancel:
					sendr.ClearColorFilter ();
					break;					
				}
			}
		}
		#endregion

		#region eventhandling

		/// <summary>
		/// Opens the macro screen on release, but only when a macro server exists. It gives the
		/// same tint and click feedback as the other tiles.
		/// </summary>
		void MacrosTouch (object sender, View.TouchEventArgs args)
		{
			if (this.DataServiceLayer.HasMacroServer ()) {
				ImageView sendr = (ImageView)sender;
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					sendr.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
					sendr.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:
					OpenMacros ();
					sendr.ClearColorFilter ();
					break;
				case MotionEventActions.Cancel:
					sendr.ClearColorFilter ();
					break;					
				}
			}
		}

		/// <summary>
		/// Opens the timer screen on release, but only when the data layer reports timers.
		/// </summary>
		void TimersTouch (object sender, View.TouchEventArgs args)
		{
			//hier keine Intents mehr 
			if (this.DataServiceLayer.HasTimer ()) {
				ImageView sendr = (ImageView)sender;
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					sendr.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
					sendr.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:
					OpenTimers ();
					sendr.ClearColorFilter ();
					break;
				case MotionEventActions.Cancel:
					sendr.ClearColorFilter ();
					break;					
				}
			}
		}

		/// <summary>
		/// Relies on the flag computed in LoadView and opens the info screen without any extra.
		/// </summary>
		void MonitoringTouch (object sender, View.TouchEventArgs args)
		{
			if (_hasMonitoringStuff) {
				//wieder wie bei den Quickmenues einfach das Infomenü öffnen
				ImageView sendr = (ImageView)sender;
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					sendr.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
					sendr.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:
					OpenTalvevikInfo ();
					sendr.ClearColorFilter ();
					break;
				case MotionEventActions.Cancel:
					sendr.ClearColorFilter ();
					break;					
				}
			}
		}
		#endregion

		void OpenMacros ()
		{
			// A null macro list gives a long toast with the no-site-selected message instead of
			// opening the screen.
			if (this.DataServiceLayer.GetMacros () != null) {
				var myIntent = new Intent (this, typeof(ViewControllerMacro));
				StartActivityForResult (myIntent, 0);
			} else {
				Toast.MakeText (this, this.Resources.GetString (Resource.String.alert_no_site_selected), ToastLength.Long).Show ();
			} 
		}

		void OpenTimers ()
		{
			// Same fallback as OpenMacros, applied when the timer event list is null.
			if (this.DataServiceLayer.GetTimerEvents () != null) {
				var myIntent = new Intent (this, typeof(ViewControllerTimer));
				StartActivityForResult (myIntent, 0);
			} else {
				Toast.MakeText (this, this.Resources.GetString (Resource.String.alert_no_site_selected), ToastLength.Long).Show ();
			}
		}

		void OpenTalvevikStatus ()
		{
			var myIntent = new Intent (this, typeof(ViewControllerTalvevikStatus));
			StartActivityForResult (myIntent, 0);
		}

		void OpenTalvevikInfo ()
		{
			var myIntent = new Intent (this, typeof(ViewControllerTalvevikInfo));
			StartActivityForResult (myIntent, 0);
		}

		/// <summary>
		/// Natürlich dasselbe wie beim infomenü, aber mit additional Parameter für die Themeeinstellungen.
		/// Die Themeeinstellungen sind die gesamten Einstellungen rund um das Monitoring
		/// </summary>
		void OpenMonitoringEvents ()
		{
			var myIntent = new Intent (this, typeof(ViewControllerTalvevikInfo));
			myIntent.PutExtra ("PushNote_Open_View_Name", "Monitoring Settings");  
			StartActivityForResult (myIntent, 0);
		}

		/// <summary>
		/// Updates the push notification badge.
		/// </summary>
		public bool UpdateBadge ()
		{			
			// The styling is reapplied on every call because LoadView may have just replaced the
			// badge.
			_badge.SetBadgeWithBorder (true);
			_badge.SetBadgeBackgroundWithShining (true);
			_badge.SetBadgeScaleFactor (1.3f);
			// The unread count is total minus read. For example, 5 stored and 3 read shows 2. A
			// result of 0 or below still sets the text but hides the badge.
			var number = DataSource.GlobalSettings.NumPushNotificationsInStore - DataSource.GlobalSettings.ReadPushNotificationInStore ();
			_badge.SetText (number.ToString (), TextView.BufferType.Normal);
			if (number > 0) {
				_badge.Show ();
			} else {
				_badge.Hide ();
			}
			// Always returns true.
			return true;
		}

		#region Overrides
		/// <summary>
		/// The attribute's ConfigurationChanges keep the activity alive on rotation, so the
		/// matching layout is rebuilt here by hand, along with its badge.
		/// </summary>
		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);
			LoadView ();
			UpdateBadge ();
		}

		public override bool AllowAppExit {
			get {
				return true;
			}
		}

		public override bool AllowPushAlerts {
			get {
				return true;
			}
		}

		public override bool AllowFinishByChildOnPush {
			get {
				return false;
			}
		}

		/// <summary>
		/// Pending notifications are not synced until the first resume has finished its start-up
		/// work.
		/// </summary>
		public override bool AllowSyncPendingNotifications {
			get {
				return !_isFirstOpen;
			}
		}

		protected override bool AllowSwiping {
			get {
				return true;
			}
		}       

		/// <summary>
		/// All three registration callbacks refresh the badge, clear the registering flag and close
		/// the progress display.
		/// </summary>
		public void OnPushRegistered (string registrationId)
		{
			UpdateBadge ();
			this._isPushRegistering = false;
			this.CancelProgress ();
		}

		public void OnPushUnRegistered (string registrationId)
		{
			UpdateBadge ();
			this._isPushRegistering = false;
			this.CancelProgress ();
		}

		/// <summary>
		/// Unlike the two success callbacks, the error callback also shows a long toast.
		/// </summary>
		public void OnPushError (string errorId)
		{
			UpdateBadge ();
			this._isPushRegistering = false;
			this.CancelProgress ();

			Toast.MakeText (this, this.Resources.GetString (Resource.String.push_registering_error), ToastLength.Long).Show ();
		}

		public override void ErrorOccured (string errorMessage, bool isFatal)
		{
			// While registering, errors get a push-specific dialog instead of the base handling,
			// and any exception while building that dialog is swallowed.
			if (_isPushRegistering) {
				try {
					this._isPushRegistering = false;
					this.CancelProgress ();

					string deviceId = DataSource.GlobalSettings.PushDeviceIdentifier;
					DataSource.AndroidDeviceIdentifier.DeviceIdentifier id = Helpers.StringToAndroidDeviceIdentifier (deviceId);

					var dialog = new AlertDialog.Builder (this).Create ();
					string title = string.Empty;
					string message = string.Empty;


					// A message naming RegisterOrReplaceDevice or GetPendingNotifications gets a
					// combined error and no-service title with fixed text. Any other message is
					// shown verbatim under a plain error title.
					if (errorMessage.Contains ("RegisterOrReplaceDevice") || errorMessage.Contains ("GetPendingNotifications")) {
						title = string.Format ("{0} {1}", this.Resources.GetString (Resource.String.alert_error), this.Resources.GetString (Resource.String.push_no_service));
						message = this.Resources.GetString (Resource.String.push_registering_failed_message);
					} else {
						title = this.Resources.GetString (Resource.String.alert_error);
						message = errorMessage;
					}

					dialog.SetTitle (title);
					dialog.SetMessage (message);
					dialog.SetButton (this.Resources.GetString (Resource.String.alert_ok), (se, ar) => {
					});
					dialog.Show ();
				} catch{
				}
			} else {
				base.ErrorOccured (errorMessage, isFatal);
			}
		}

		/// <summary>
		/// After a push note is processed, the badge is the only part of this screen that gets
		/// refreshed.
		/// </summary>
		public override void UpdateViewsAfterPushNoteProcessed ()
		{
			UpdateBadge ();
		}

		#endregion

	}
}
