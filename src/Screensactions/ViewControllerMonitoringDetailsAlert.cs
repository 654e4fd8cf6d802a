/*
 * Edits the push-notification text of the stored monitoring action. The EditText is filled from
 * StoreAction.Instance.StoreAlert on each resume, and SaveEditText writes it back. Saving runs on
 * the back area, the hardware Back key and Enter, and each of these then closes the screen. Saving
 * hides the keyboard, falls back to the monitoring event's description for an empty text, and sets
 * StoreEditAction only when the text really changed.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	[Activity (
		Theme = "@style/CustomTheme",
		ScreenOrientation = ScreenOrientation.Portrait,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]			
	public class ViewControllerMonitoringDetailsAlert : TalvevikActivity
	{
		public EditText _pushNotification_Message;
		/// <summary>
		/// Holds the attached handler, because a lambda can only be removed through the same
		/// delegate instance.
		/// </summary>
		private EventHandler<View.KeyEventArgs> _keyPress;
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// Create your application here
			this.RequestWindowFeature (WindowFeatures.CustomTitle);
			
			this.SetContentView(Resource.Layout.TALVEVIK_MonitoringDetailsAlert);
			
			// Achtung: Trick 17: Ueber die xml-Datei anlegen.
			this.Window.SetFeatureInt(
				WindowFeatures.CustomTitle,
				Resource.Layout.TALVEVIK_TitleBar_Header);
			
			// Set the color 1
			ImageView imageback = FindViewById <ImageView> (Resource.Id.imageBackClickarea);
			FindViewById <RelativeLayout>(Resource.Id.imageBackClick).Touch += (sender, args) =>
			{
				switch (args.Event.Action)
				{
					case MotionEventActions.Down:
						imageback.SetColorFilter (
							Android.Graphics.Color.LightSlateGray,
							PorterDuff.Mode.Multiply);
						imageback.PlaySoundEffect (SoundEffects.Click);
						break;
					case MotionEventActions.Up:
						// SaveEditText always returns true, so Up always closes
						// the screen after saving.
						if (SaveEditText ())
							Finish ();
						imageback.ClearColorFilter ();
						break;
					case MotionEventActions.Cancel:
						imageback.ClearColorFilter ();
						break;
					default:
						break;
				}
			};
			TextView title = FindViewById<TextView> (Resource.Id.titleBarText);
			title.Text = /*"Meldungsmitteilung"*/
				GetString (Resource.String.monitoringMonitoringNoticeMSG);
			
			TextView header1 = FindViewById <TextView> (Resource.Id.headerText);
			header1.Text = /*"Editiere den Text der Meldungsmitteilung"*/
				GetString (Resource.String.monitoringEditNoticeMSG);
			
			this._pushNotification_Message = FindViewById <EditText> (Resource.Id.AlertView);
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
			
			// Text is reloaded from StoreAlert on every resume. Each resume replaces the KeyPress
			// handler of the one before, so one Enter runs it once.
			this._pushNotification_Message.Text = StoreAction.Instance.StoreAlert;
			// Lose Focus
			this._pushNotification_Message.KeyPress -= _keyPress;
			_keyPress = (sender, e) =>
			{
				// Other keys, and the key-down of Enter, stay unhandled so the EditText processes
				// them; only the release of Enter saves and closes.
				e.Handled = false;
				if ((e.Event.Action == KeyEventActions.Up) &&
					(e.KeyCode == Keycode.Enter))
				{
					e.Handled = true;
					
					if (SaveEditText ())
						this.Finish ();
				}
			};
			this._pushNotification_Message.KeyPress += _keyPress;
			
			Helpers.ShowSoftKeyboard (this, this._pushNotification_Message); 
		}
		
		public override bool AllowAppExit
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Back is handled on release: the text is saved, the screen closes, and returning true
		/// keeps the base class from handling the same key. Other keys go to the base.
		/// </summary>
		public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
		{
			switch (keyCode)
			{
				case Keycode.Back:
					switch (e.Action)
				    {
						case KeyEventActions.Up:
							if (SaveEditText ())
								this.Finish ();
							
							return true;
						default:
						break;
				    }
					break;
				default:
				break;
			}
			return base.OnKeyUp (keyCode, e);
		}
		
		#region public override bool AllowPushAlerts 'on = true -> schaltet Pushmeldungen wirklich ein'
		public override bool AllowPushAlerts
		{
			get
			{
				return false;
			}
		}
		#endregion
		
		#region public override bool AllowFinishByChildOnPush 'on = true -> ermöglich Activity zu beenden bei eingehenden Pushmeldungen'
		public override bool AllowFinishByChildOnPush
		{
			get
			{
				return true;
			}
		}
		#endregion
		
		#region public override bool AllowSyncPendingNotifications 'on = true -> ruft Activity eine abzuarbeitende Benachrichtigung auf'
		public override bool AllowSyncPendingNotifications
		{
			get
			{
				return false;
			}
		}
		#endregion
		
		private bool SaveEditText ()
		{
			bool back = true;
			
			// Schliesse die virtuelle Tastatur.
			Helpers.HideSoftKeyboard (this);
			// An empty text is replaced by the event description; for example, clearing the field
			// and pressing Back stores the description as the alert.
			if (String.IsNullOrEmpty (this._pushNotification_Message.Text))
				this._pushNotification_Message.Text =
					StoreAction.Instance.StoreMonitoringEvent.Description;
			
			// Equals is called on StoreAlert, so StoreAlert has to be non-null here.
			// StoreEditAction is set only on a real change, so leaving the text as it was marks
			// nothing as edited.
			if (!StoreAction.Instance.StoreAlert.Equals (
				this._pushNotification_Message.Text))
			{
				StoreAction.Instance.StoreAlert = this._pushNotification_Message.Text;
				
				// ...Und sage das wir editiert haben, um gegebenenfalls diese Daten in die Datenbank zu uebertragen
				StoreAction.Instance.StoreEditAction = true;
			}
			return back;
		}
		
		/// <summary>
		/// Walks the view tree depth-first and gives every view except an EditText a listener that
		/// hides the keyboard and saves on touch.
		/// </summary>
		private void SetupUI (View view)
		{
			// Set up touch listener for non-edittext views to hide soft keyboard.
			if (!(view is EditText)) {
				view.SetOnTouchListener (
					new MyOnTouchListener (this));
			}

			// If a layout container, iterate over children and seed recursion.
			if (view is ViewGroup) {
				for (var i = 0; i < ((ViewGroup)view).ChildCount; i++) {
					var innerView = ((ViewGroup)view).GetChildAt (i);
					SetupUI (innerView);
				}
			}
		}
		
		private class MyOnTouchListener : Java.Lang.Object, View.IOnTouchListener
		{
			private ViewControllerMonitoringDetailsAlert Parent
			{
				get;
				set;
			}
			
			public MyOnTouchListener (Activity activity)
			{
				this.Parent = activity as ViewControllerMonitoringDetailsAlert;
			}
			
			public bool OnTouch (View v, MotionEvent e)
			{
				Helpers.HideSoftKeyboard (this.Parent);
				
				// Saves only while an action is being created, edited or already held; the
				// keyboard is hidden in every case.
				if (StoreAction.Instance.StoreHasAction ||
				    StoreAction.Instance.StoreNewAction ||
				    StoreAction.Instance.StoreEditAction)
				{
					this.Parent.SaveEditText ();
				}
				
				// Rufe OnClick() nur bei TRUE auf!
				return false;
			}
		}
	}
}
