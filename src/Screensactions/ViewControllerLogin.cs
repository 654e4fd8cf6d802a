/*
 * Runs the login screen. It fills the username and password from credentials stored for the
 * current server, or from demo defaults, and passes the typed values to the data service layer for
 * an asynchronous login. The result comes back through the LoginStateChanged override. On success
 * it stores or clears credentials according to the remember-me toggle, moves locally kept quick
 * and recent tableau preferences into the user's custom data when the server has none, and opens
 * the navigation controller. Failures reach the screen through ErrorOccured. OnCreate wires the
 * views once, OnStart reloads credentials whenever the screen becomes visible, and OnResume points
 * the data service at the current server URL and may log in without a tap.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Webkit;
using Android.Media;
using Android.Views.InputMethods;
using Android.Views.Animations;
using talvevik.jalratix.mobile.android.WebServiceAuthentification;
using talvevik.jalratix.mobile.android.DataSource;
using Org.Json;
using Android.Telephony;
using talvevik.jalratix.mobile.android;
using System.Collections.Generic;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// Locked to portrait. Declaring orientation changes as handled means the activity is not
	/// recreated by them.
	/// </summary>
	[Activity(Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ViewControllerLogin : TalvevikActivity
	{
		/// <summary>
		/// _isFirstStart comes from the launching intent and is forwarded to the navigation
		/// controller. _autoLogin decides whether OnResume logs in by itself, and OnStart can
		/// overwrite it for the demo server.
		/// </summary>
		bool _isFirstStart, _autoLogin;

		TextView _activitytitle, _labelError, _textView_LoginButton;
		EditText _TextFieldUsername, _TextFieldPassword;
		ImageView _imageView_LoginButton;
		RelativeLayout _relativeLayout_imageviewChangeUrl;
		CheckBox _checkBoxPassword;
		ToggleButton _SwitchRememberMe;

		/// <summary>
		/// Fetched again on every login attempt, only to hide the keyboard.
		/// </summary>
		private InputMethodManager _imm;

		/// <summary>
		/// Builds the view with a custom title bar: the window feature must be requested before
		/// SetContentView, and SetFeatureInt must follow it. Field contents are filled in OnStart,
		/// not here, so they refresh on every return to this screen.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			RequestWindowFeature(WindowFeatures.CustomTitle);
			SetContentView(Resource.Layout.ViewControllerLogin);
			Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.ConnectionHub);

			// A missing extra means false, so a plain launch waits for the user to tap login.
			_autoLogin = Intent.GetBooleanExtra("autoLogin", false);

			// Hide unneeded things
			FindViewById<RelativeLayout>(Resource.Id.relativeContainer).Visibility = ViewStates.Gone;
			FindViewById<RelativeLayout>(Resource.Id.LongClickLayout).Visibility = ViewStates.Gone;

			_activitytitle = FindViewById<TextView>(Resource.Id.LabelActivityTitle);
			_activitytitle.Text = GetString(Resource.String.label_login);

			_labelError = FindViewById<TextView>(Resource.Id.label_loginError);

			_TextFieldUsername = FindViewById<EditText>(Resource.Id.EditTextFieldUsername);
			_TextFieldUsername.Hint = GetString(Resource.String.label_login);
			_TextFieldPassword = FindViewById<EditText>(Resource.Id.EditTextFieldPassword);
			_TextFieldPassword.Hint = GetString(Resource.String.label_password);

			_SwitchRememberMe = FindViewById<ToggleButton>(Resource.Id.SwitchRememberMe);
			// The click handler writes the toggle straight into global settings, so remember-me
			// changes take effect before any login attempt.
			_SwitchRememberMe.Click += SwitchRememberMeValueChanged;
			_SwitchRememberMe.Tag = new Java.Lang.String("SwitchRememberMe");

			_textView_LoginButton = FindViewById<TextView>(Resource.Id.TextviewLoginButton);

			_imageView_LoginButton = FindViewById<ImageView>(Resource.Id.ImageviewLoginButton);
			// The image works as a button through raw touch events. Down dims the image and text
			// and plays the click sound. Up restores them and starts the login. Cancel only
			// restores them. Move does nothing, so the dimmed look stays while the finger moves.
			_imageView_LoginButton.Touch += (sender, args) =>
			{
				switch(args.Event.Action)
				{
					case MotionEventActions.Down:
						{
							_imageView_LoginButton.SetColorFilter(Color.LightGray, PorterDuff.Mode.Multiply);
							_imageView_LoginButton.PlaySoundEffect(SoundEffects.Click);
							_textView_LoginButton.SetTextColor(Color.Gray);

							break;
						}
					case MotionEventActions.Up:
						{
							_imageView_LoginButton.ClearColorFilter();
							_textView_LoginButton.SetTextColor(Color.White);

							// The login starts on release, not on press, so a gesture that ends in
							// Cancel never starts it.
							ButtonLoginTouched(); // --> Change View / notify AppDelegate

							break;
						}
					case MotionEventActions.Cancel:
						{
							_imageView_LoginButton.ClearColorFilter();
							_textView_LoginButton.SetTextColor(Color.White);

							break;
						}
					case MotionEventActions.Move:
						{
							break;
						}
				}
			};

			//change server url
			ImageView _imageView_changeUrl = FindViewById<ImageView>(Resource.Id.ImageviewLoginChangeUrl);
			TextView _textView_changeUrl = FindViewById<TextView>(Resource.Id.TextviewLoginChangeUrl);
			_relativeLayout_imageviewChangeUrl = FindViewById<RelativeLayout>(Resource.Id.LayoutLoginChangeUrl);
			// Uses the same press feedback as the login button. On release it opens the server URL
			// screen for a result and copies any push-notification extras from this screen's
			// intent, so a pending notification survives the detour.
			_relativeLayout_imageviewChangeUrl.Touch += (sender, args) =>
			{
				switch(args.Event.Action)
				{
					case MotionEventActions.Down:
						{
							_imageView_changeUrl.SetColorFilter(Color.LightGray, PorterDuff.Mode.Multiply);
							_imageView_changeUrl.PlaySoundEffect(SoundEffects.Click);
							_textView_changeUrl.SetTextColor(Color.LightGray);
							break;
						}
					case MotionEventActions.Up:
						{
							var changeActivityIntent = new Intent(this, typeof(ViewControllerUrl));
							changeActivityIntent.PutExtras(talvevik.jalratix.mobile.android.AppDelegate.GetPushNoteExtrasFromIntent(this.Intent));
							StartActivityForResult(changeActivityIntent, 0);
							_imageView_changeUrl.ClearColorFilter();
							_textView_changeUrl.SetTextColor(Color.White);
							break;
						}
					case MotionEventActions.Cancel:
						{
							_imageView_changeUrl.ClearColorFilter();
							_textView_changeUrl.SetTextColor(Color.White);
							break;
						}
					case MotionEventActions.Move:
						{
							break;
						}
				}
			};

			_checkBoxPassword = FindViewById<CheckBox>(Resource.Id.CheckboxShowPassword);
			// Each tap re-applies the password input type to match the new checked state.
			_checkBoxPassword.Click += delegate
			{
				ShowPassword();
			};

			_checkBoxPassword.Text = GetString(Resource.String.action_show_password);
			// Copies the color state list of the remember-me label so both captions look alike.
			_checkBoxPassword.SetTextColor(FindViewById<TextView>(Resource.Id.LabelLoginRememberMe).TextColors); // Match LabelLoginRememberMe color
			_isFirstStart = Intent.GetBooleanExtra("isFirstStart", false);
		}

		/// <summary>
		/// Runs every time the screen becomes visible, including on return from the URL screen, so
		/// the credentials are reloaded for whatever server URL is now current. The checkbox is
		/// reset to unchecked, and OnResume then applies the masked password type.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();

			_checkBoxPassword.Checked = false;
			_labelError.Visibility = ViewStates.Invisible;

			// Index 0 is the username and index 1 the password. Both are copied into global
			// settings as the current in-memory credentials.
			var credentials = GlobalSettings.getCredentials(GlobalSettings.ServerUrl);
			GlobalSettings.Username = credentials[0];
			GlobalSettings.Password = credentials[1];

			// With no stored username both fields are cleared, even if a password was stored.
			if (string.IsNullOrEmpty(GlobalSettings.Username))
			{
				_TextFieldUsername.Text = string.Empty;
				_TextFieldPassword.Text = string.Empty;
			}
			else
			{
				_TextFieldUsername.Text = GlobalSettings.Username;
				_TextFieldPassword.Text = GlobalSettings.Password;
			}

			// Setting Checked from code does not raise the Click handler, so global settings are
			// not written here.
			_SwitchRememberMe.Checked = GlobalSettings.StaySignedIn;

			// Demo defaults apply only under a different package name, only when the current
			// server is the demo server, and only when the username field is still empty.
			// Remember-me is forced on, and auto login follows isFirstStart, so a first start
			// against the demo server logs in at once.
			if (Android.App.Application.Context.PackageName != "garriren.jalratix.mobile.android" && IsDemo() && string.IsNullOrEmpty(_TextFieldUsername.Text))
			{
				var demoDefaults = GlobalDefaults.Instance.GetDemoDefaults(Helpers.GetCurrentCulture());
				_TextFieldUsername.Text = demoDefaults.Credentials.Username;
				_TextFieldPassword.Text = demoDefaults.Credentials.Password;
				_SwitchRememberMe.Checked = GlobalSettings.StaySignedIn = true;

				_autoLogin = _isFirstStart;
			}

			// If either field holds text, the keyboard stays hidden and the login button is the
			// obvious next step.
			if (!string.IsNullOrEmpty(_TextFieldUsername.Text) || !string.IsNullOrEmpty(_TextFieldPassword.Text))
			{
				//when static credentials are available, start with hidden keyboard to focus the login button
				Window.SetSoftInputMode(SoftInput.StateHidden);
			}
		}

		/// <summary>
		/// ShowPassword runs after OnStart has unchecked the checkbox, so the password is masked
		/// again after each return. The cursors are then moved to the end of the existing text.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();

			ShowPassword();

			_TextFieldUsername.SetSelection(_TextFieldUsername.Text.Length);
			_TextFieldPassword.SetSelection(_TextFieldPassword.Text.Length);

			// The data service layer is rebuilt for the current URL before any login can start, so
			// a URL changed on the URL screen is used. An empty URL leaves the layer unchanged.
			if (!string.IsNullOrEmpty(GlobalSettings.ServerUrl))
			{
				this.AppDelegate.ResetDataServiceLayer(new Uri(GlobalSettings.ServerUrl));
			}

			// Auto login needs both fields to be non-empty, and it runs only after the reset
			// above, so it targets the current server.
			if (_autoLogin && !string.IsNullOrEmpty(_TextFieldUsername.Text) && !string.IsNullOrEmpty(_TextFieldPassword.Text))
			{
				ButtonLoginTouched();
			}
		}

		#region Overrides
		/// <summary>
		/// These flags are read by the TalvevikActivity base class. This screen allows leaving the
		/// app and turns off push alerts, being finished by a child on a push, and syncing pending
		/// notifications.
		/// </summary>
		public override bool AllowAppExit { get { return true; } }

		public override bool AllowPushAlerts { get { return false; } }

		public override bool AllowFinishByChildOnPush { get { return false; } }

		public override bool AllowSyncPendingNotifications { get { return false; } }
		#endregion

		#region Helper
		/// <summary>
		/// Both URLs go through Uri.AbsoluteUri before a case-insensitive comparison, so small
		/// spelling differences such as letter case still match. An empty server URL returns false
		/// before any Uri is built.
		/// </summary>
		static bool IsDemo()
		{
			return !string.IsNullOrEmpty(GlobalSettings.ServerUrl) && new Uri(GlobalSettings.ServerUrl).AbsoluteUri.Equals(new Uri("http://demo-access.example/JalratixDemo/").AbsoluteUri, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Hides the keyboard for both fields, shows the progress indicator, and starts LoginAsync.
		/// A false return means the request was not started, and the message is shown right away.
		/// Otherwise the outcome arrives later through LoginStateChanged or ErrorOccured.
		/// </summary>
		void ButtonLoginTouched()
		{
			//close keyboard
			_imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
			_imm.HideSoftInputFromWindow(_TextFieldUsername.WindowToken, HideSoftInputFlags.None);
			_imm.HideSoftInputFromWindow(_TextFieldPassword.WindowToken, HideSoftInputFlags.None);

			ShowProgress(GetString(Resource.String.loginProgress), false);
			if(!DataServiceLayer.LoginAsync(_TextFieldUsername.Text, _TextFieldPassword.Text))
			{
				ErrorOccured("Internal error: LoginAsync returned \"false\"", true);
			}
		}

		/// <summary>
		/// Turning the toggle off clears only the in-memory username and password. Persisted
		/// per-server credentials are overwritten only after the next successful login, in
		/// LoginStateChanged.
		/// </summary>
		void SwitchRememberMeValueChanged(object sender, EventArgs e)
		{
			ToggleButton button = sender as ToggleButton;
			GlobalSettings.StaySignedIn = button.Checked;

			if(!button.Checked && GlobalSettings.Username != null)
			{
				GlobalSettings.Password = null;
				GlobalSettings.Username = null;
			}
		}

		/// <summary>
		/// When checked the password field uses the visible-password variation, otherwise the
		/// masked one. The cursor is moved to the end first.
		/// </summary>
		void ShowPassword()
		{
			_TextFieldPassword.SetSelection(_TextFieldPassword.Text.Length);
			if(_checkBoxPassword.Checked)
				_TextFieldPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
			else
				_TextFieldPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
		}

		/// <summary>
		/// Switches the login image, both text fields and the remember-me toggle together. The
		/// show-password checkbox and the URL area are left alone.
		/// </summary>
		void EnableInputControls(bool enabled)
		{
			_imageView_LoginButton.Enabled = enabled;
			_TextFieldUsername.Enabled = enabled;
			_TextFieldPassword.Enabled = enabled;
			_SwitchRememberMe.Enabled = enabled;
		}

		/// <summary>
		/// Reads the "RecentTableaus" preference as a colon-separated list, for example "a:b" gives
		/// ["a","b"]. A missing key, a null value or an empty string all give an empty array, never
		/// null.
		/// </summary>
		string[] getArray(Context context)
		{
			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
			string[] returnItems;
			if(prefs.Contains("RecentTableaus"))
			{
				string DBstring = prefs.GetString("RecentTableaus", null);
				returnItems = new string[0];
				if(DBstring != null && DBstring.Length > 0)
				{
					string[] itemsString = DBstring.Split(':');
					returnItems = new string[itemsString.Length];
					for (int i = 0; i < itemsString.Length; i++) 
					{
						returnItems[i] = itemsString[i];
					}
				}
			}
			else
			{
				returnItems = new string[0];
			}
			return returnItems;
		}
		#endregion

		#region AppDelegate events
		/// <summary>
		/// Only a true connectionState is handled; false does nothing here. Any exception on the
		/// success path shows a message on screen instead of navigating, and the login screen stays
		/// open.
		/// </summary>
		public override void LoginStateChanged(bool connectionState, bool allowAutoLogin)
		{
			try
			{
				if(connectionState == true)
				{
					_labelError.Visibility = ViewStates.Invisible;

					//store credentials
					if(_SwitchRememberMe.Checked)
					{
						var username = _TextFieldUsername.Text;
						var password = _TextFieldPassword.Text;
						GlobalSettings.Username = username;
						GlobalSettings.Password = password;

						if(!IsDemo())
						{
							GlobalSettings.setCredentials(username, password, GlobalSettings.ServerUrl);
						}
					}
					else if(!IsDemo())
					{
						// Delete credentials if "stay signed in" is off
						GlobalSettings.setCredentials("", "", GlobalSettings.ServerUrl);
					}
					// The intent is built first so the push-notification extras below can be added
					// to it.
					var changeActivityIntent = new Intent(this, typeof(TalvevikNavigationController));
					changeActivityIntent.PutExtra("isFirstStart", _isFirstStart);

					// Migration runs only when the server returns no custom data for the user.
					// Each of the six quick-tableau slots is read as a group name and an id, and a
					// slot is added only when both are non-empty. All slots use the same property
					// name, in slot order, so filled slots 1 and 3 give two entries.
					var customData = DataServiceLayer.GetCurrentUserCustomData();
					if (customData == null)
					{
						List<WebServiceAuthentification.StringProperty> stringProperties = new List<WebServiceAuthentification.StringProperty>();
						//quick tableau definitions
						string QTGroupName1 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUGROUPNAME, string.Empty);
						string QTAlias1 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUID, string.Empty);
						if (!string.IsNullOrEmpty(QTGroupName1) && !string.IsNullOrEmpty(QTAlias1))
							stringProperties.Add(new WebServiceAuthentification.StringProperty { name = "QuickTableauUri", Value = new TableauUri(QTGroupName1, QTAlias1).ToString() });

						string QTGroupName2 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_SECONDTABLEAUGROUPNAME, string.Empty);
						string QTAlias2 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_SECONDTABLEAUID, string.Empty);
						if (!string.IsNullOrEmpty(QTGroupName2) && !string.IsNullOrEmpty(QTAlias2))
							stringProperties.Add(new WebServiceAuthentification.StringProperty { name = "QuickTableauUri", Value = new TableauUri(QTGroupName2, QTAlias2).ToString() });

						string QTGroupName3 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_THIRDTABLEAUGROUPNAME, string.Empty);
						string QTAlias3 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_THIRDTABLEAUID, string.Empty);
						if (!string.IsNullOrEmpty(QTGroupName3) && !string.IsNullOrEmpty(QTAlias3))
							stringProperties.Add(new WebServiceAuthentification.StringProperty { name = "QuickTableauUri", Value = new TableauUri(QTGroupName3, QTAlias3).ToString() });

						string QTGroupName4 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_FOURTHTABLEAUGROUPNAME, string.Empty);
						string QTAlias4 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_FOURTHTABLEAUID, string.Empty);
						if (!string.IsNullOrEmpty(QTGroupName4) && !string.IsNullOrEmpty(QTAlias4))
							stringProperties.Add(new WebServiceAuthentification.StringProperty { name = "QuickTableauUri", Value = new TableauUri(QTGroupName4, QTAlias4).ToString() });

						string QTGroupName5 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_FIFTHTABLEAUGROUPNAME, string.Empty);
						string QTAlias5 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_FIFTHTABLEAUID, string.Empty);
						if (!string.IsNullOrEmpty(QTGroupName5) && !string.IsNullOrEmpty(QTAlias5))
							stringProperties.Add(new WebServiceAuthentification.StringProperty { name = "QuickTableauUri", Value = new TableauUri(QTGroupName5, QTAlias5).ToString() });

						string QTGroupName6 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_SIXTHTABLEAUGROUPNAME, string.Empty);
						string QTAlias6 = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(Prefs.STANDARDUSERDEFAULTS_SIXTHTABLEAUID, string.Empty);
						if (!string.IsNullOrEmpty(QTGroupName6) && !string.IsNullOrEmpty(QTAlias6))
							stringProperties.Add(new WebServiceAuthentification.StringProperty { name = "QuickTableauUri", Value = new TableauUri(QTGroupName6, QTAlias6).ToString() });
						// Strings is assigned again after the recent entries are added, so the
						// final array lists the quick entries first and the recent ones after
						// them.
						customData = new WebServiceAuthentification.CustomData { Strings = stringProperties.ToArray() };

						var recentTableaus = getArray(this);
						if (recentTableaus != null)
						{
							foreach (var str in recentTableaus)
							{
								// Entries that TableauUri.Parse cannot turn into a value are
								// skipped. The rest are stored again in their ToString form.
								var tUriRecent = TableauUri.Parse(str);
								if (tUriRecent != null)
									stringProperties.Add(new WebServiceAuthentification.StringProperty { name = "RecentTableauUri", Value = tUriRecent.ToString() });
							}
						}
						customData.Strings = stringProperties.ToArray();

						// The data is set locally first. The server transfer runs only when the
						// layer reports a change, and the local preferences are removed only when
						// the transfer returns true.
						customData.fetchFromParent = false;
						DataServiceLayer.SetCurrentUserCustomData(customData);
						if (DataServiceLayer.HasCurrentUserCustomDataChange(-1))
						{
							if (DataServiceLayer.TransferCurrentUserCustomDataToServer(-1))
							{
								// Each key is removed only if present and committed on its own.
								// This covers all twelve slot keys and both recent-tableau lists.
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUGROUPNAME))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUGROUPNAME).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUID))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUID).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_SECONDTABLEAUGROUPNAME))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_SECONDTABLEAUGROUPNAME).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_SECONDTABLEAUID))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_SECONDTABLEAUID).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_THIRDTABLEAUGROUPNAME))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_THIRDTABLEAUGROUPNAME).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_THIRDTABLEAUID))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_THIRDTABLEAUID).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_FOURTHTABLEAUGROUPNAME))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_FOURTHTABLEAUGROUPNAME).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_FOURTHTABLEAUID))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_FOURTHTABLEAUID).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_FIFTHTABLEAUGROUPNAME))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_FIFTHTABLEAUGROUPNAME).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_FIFTHTABLEAUID))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_FIFTHTABLEAUID).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_SIXTHTABLEAUGROUPNAME))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_SIXTHTABLEAUGROUPNAME).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains(Prefs.STANDARDUSERDEFAULTS_SIXTHTABLEAUID))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove(Prefs.STANDARDUSERDEFAULTS_SIXTHTABLEAUID).Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains("RecentTableaus"))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove("RecentTableaus").Commit();
								if (PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Contains("RecentTableausQuick"))
									PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().Remove("RecentTableausQuick").Commit();
								//otherwise it is still transfered during the next login transfer
							}
						}
					}
					#region other pair for notification
					// The device id is generated once and kept from then on.
					if (string.IsNullOrEmpty(GlobalSettings.DeviceId))
						GlobalSettings.DeviceId = Helpers.GetDeviceId();

					var userEntityId = DataServiceLayer.GetUniqueGVSID();
					// The registered value is replaced by the user's unique id only when a
					// registration already exists and differs from it. An empty registration is
					// left untouched.
					if (!string.IsNullOrEmpty(userEntityId) && !string.IsNullOrEmpty(GlobalSettings.PushNotificationOnTalvevikJalratixRegistered) && !GlobalSettings.PushNotificationOnTalvevikJalratixRegistered.Equals(userEntityId))
					{
						GlobalSettings.PushNotificationOnTalvevikJalratixRegistered = userEntityId;
					}
					
					// A launch from a push note carries an id of zero or more; -1 is the default
					// for an absent extra. The note is marked read, and its target view name and
					// URL are resolved from the action and event ids and passed on to the
					// navigation controller.
					if (Intent.GetIntExtra("PushNote_Amonitoringid", -1) > -1)
					{
						this.AppDelegate.OnPushNotificationRead(Intent.GetIntExtra("PushNote_Amonitoringid", -1));

						this.AppDelegate.GetPushNotificationTarget(Intent.GetStringExtra("PushNote_ActionId"), Intent.GetStringExtra("PushNote_EventId"), out var viewName, out var viewUrl);
						changeActivityIntent.PutExtra("PushNote_Open_View_Name", viewName);
						changeActivityIntent.PutExtra("PushNote_Open_Url", viewUrl);
					}
					#endregion
					// The pending-notification flag is cleared before navigating. Finish takes the
					// login screen off the back stack, so Back from the navigation controller does
					// not return to it.
					changeActivityIntent.SetFlags(ActivityFlags.ClearTop);
					this.AppDelegate.DidPendingNotificationsSync = false;
					StartActivity(changeActivityIntent);
					Finish();
				}
			}
			catch (Exception)
			{
				ErrorOccured("Login succesfull. Another error occured during preparation of the app.", false);
			}
		}

		/// <summary>
		/// Closes the progress indicator and shows the message in the error label. The input
		/// controls stay usable, so the user can edit and retry. The label is hidden again on the
		/// next OnStart or on a successful login.
		/// </summary>
		public override void ErrorOccured(string errorMessage, bool isFatal)
		{
			CancelProgress();

			_labelError.Text = errorMessage;
			_labelError.Visibility = ViewStates.Visible;
		}
		#endregion
	}
}
