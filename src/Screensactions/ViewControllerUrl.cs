/*
 * Screen where the user types or picks the server address, tests it and stores it. OnCreate wires
 * touch handlers for back, reset-to-demo and OK. OnResume fills the field from the stored address.
 * OK and reset both go through ButtonOkTouched, which starts a ConnectionTest whose callbacks
 * switch back to the UI thread. On success, a reset or a changed address clears the global
 * settings but restores the device id, and on first start or reset the login screen opens. OnPause
 * saves a typed address that differs from the stored one, again keeping the device id. One package
 * name gets a different title bar and no reset button.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Java.Util;
using talvevik.jalratix.mobile.android;
using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.Screensactions;
using talvevik.jalratix.mobile.android.WebServiceAuthentification;

namespace talvevik.jalratix.mobile.android.Screensactions
{
  [Activity(Theme = "@style/CustomTheme", NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.User)]
  public class ViewControllerUrl : TalvevikActivity, ConnectionTest.IConnectionTestCallback
  {
    #region Attributes

    /// <summary>
    /// Read from the intent extra "isFirstStart". It allows app exit, labels the OK button Start,
    /// hides the back area in OnResume and sends a successful test on to login.
    /// </summary>
    bool _isFirstStart;
    /// <summary>
    /// Set by the reset button before its test and cleared by OK, so the success callback can tell
    /// which button started the test.
    /// </summary>
    bool _isResetToDemo;
    TextView _activitytitle;
    TextView _labelError;
    TextView _textView_UrlOKButton;
    EditText _lcngvsurl;
    ListView _urlPicker;
    /// <summary>
    /// Stored addresses shown in the picker, indexed by the clicked row position.
    /// </summary>
    string[] items;
    ImageView _imageView_UrlOKButton;
    RelativeLayout _relativeLayout_imageviewChangeUrl;
    RelativeLayout _relativeLayout_imageview;
    InputMethodManager _imm;

    #endregion

    public override bool AllowAppExit
    {
      get { return _isFirstStart; }
    }

    public override bool AllowPushAlerts
    {
      get { return false; }
    }

    public override bool AllowFinishByChildOnPush
    {
      get { return false; }
    }

    public override bool AllowSyncPendingNotifications
    {
      get { return false; }
    }

    #region Create Url from String
    private static Uri CreateUriFromUrlString(string url)
    {
      url = url.Trim();
      if (url == string.Empty)
      {
        throw new System.Exception(Application.Context.GetString(Resource.String.NTViewController_DialogMessage_No_Demo_Server));
      }
      if (!url.Contains("://"))
      {
        url = "http://" + url;
      }
      if (!url.EndsWith("/"))
      {
        url = url + "/";
      }
      return new Uri(url);
    }
    #endregion

    #region OnCreate
    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);
      // A window feature has to be requested before SetContentView adds the content.
      RequestWindowFeature(WindowFeatures.CustomTitle);
      SetContentView(Resource.Layout.Main_ViewControllerUrl);
      if (Application.Context.PackageName == "garriren.jalratix.mobile.android")
      {
        Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.customtitlebar);
      }
      else
      {
        // Every other package gets the title bar without back and settings, and its settings area
        // is hidden as well.
        Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.customtitlebar_without_back_and_setting);
        RelativeLayout relativeimgeview_setting = FindViewById<RelativeLayout>(Resource.Id.relativeLayout_imageviewSetting);
        relativeimgeview_setting.Visibility = ViewStates.Gone;
      }
      _isFirstStart = Intent.GetBooleanExtra("isFirstStart", false);
      _imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
      // lets go back --> back button 
      ImageView imageback = FindViewById<ImageView>(Resource.Id.imageViewback);
      _relativeLayout_imageview = FindViewById<RelativeLayout>(Resource.Id.relativeLayout_imageview);
      // Down tints the back icon and plays a click, Up closes the screen, and Cancel only removes
      // the tint.
      _relativeLayout_imageview.Touch += delegate(object sender, View.TouchEventArgs args)
      {
        switch (args.Event.Action)
        {
          case MotionEventActions.Down:
            {
              imageback.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
              imageback.PlaySoundEffect(SoundEffects.Click);
              break;
            }
          case MotionEventActions.Up:
            {
              Finish();
              imageback.ClearColorFilter();
              break;
            }
          case MotionEventActions.Cancel:
            {
              imageback.ClearColorFilter();
              break;
            }
        }
      };
      // The reset area is wired only for other packages, so for the named package
      // _relativeLayout_imageviewChangeUrl stays null. Later uses check the package name first.
      if (Application.Context.PackageName != "garriren.jalratix.mobile.android")
      {
        // lets go back --> next button for changing utl
        ImageView imageViewChangeUrl = FindViewById<ImageView>(Resource.Id.imageViewChangeUrl);
        TextView textViewChangeUrl = FindViewById<TextView>(Resource.Id.textViewChangeUrl);
        _relativeLayout_imageviewChangeUrl = FindViewById<RelativeLayout>(Resource.Id.relativeLayout_imageviewChangeUrl);
        textViewChangeUrl.Text = this.GetString(Resource.String.ViewController_Url_ButtonChangeUrl);
        _relativeLayout_imageviewChangeUrl.Touch += delegate(object sender, View.TouchEventArgs args)
        {
          switch (args.Event.Action)
          {
            case MotionEventActions.Down:
              {
                imageViewChangeUrl.SetColorFilter(Color.LightGray, PorterDuff.Mode.Multiply);
                imageViewChangeUrl.PlaySoundEffect(SoundEffects.Click);
                textViewChangeUrl.SetTextColor(Color.LightGray);
                break;
              }
            case MotionEventActions.Up:
              {
                // Reset writes the demo address into the field and runs the same check as OK, with
                // the reset flag set.
                _lcngvsurl.Text = "http://access.example/DemoServer/";
                _isResetToDemo = true;
                ButtonOkTouched();
                imageViewChangeUrl.ClearColorFilter();
                textViewChangeUrl.SetTextColor(Color.White);
                break;
              }
            case MotionEventActions.Cancel:
              {
                imageViewChangeUrl.ClearColorFilter();
                textViewChangeUrl.SetTextColor(Color.White);
                break;
              }
          }
        };
      }
      _activitytitle = FindViewById<TextView>(Resource.Id.textViewTitle);
      _activitytitle.Text = this.GetString(Resource.String.ViewController_Url_Title);
      _labelError = FindViewById<TextView>(Resource.Id.labelError);
      _lcngvsurl = FindViewById<EditText>(Resource.Id.textViewUrl);

      // _urlPicker is assigned further down. This works because clicks arrive only after OnCreate
      // has finished.
      _lcngvsurl.Click += delegate(object sender, EventArgs args)
      {
        // urlpicker is only visible when textview url is clicked
        if (_urlPicker.Visibility != ViewStates.Visible)
        {
          _urlPicker.Visibility = ViewStates.Visible;
        }
        else
        {
          _urlPicker.Visibility = ViewStates.Gone;
        }
      };
      _urlPicker = FindViewById<ListView>(Resource.Id.list);
      _urlPicker.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
      {
        _urlPicker.Visibility = ViewStates.Gone;
        _lcngvsurl.Text = items[e.Position];
      };
      // The stored address list is copied into a plain string array for the adapter and the
      // item-click handler.
      Vector urls = GlobalSettings.getUrls();
      int size = urls.Size();
      items = new string[size];
      for (int v = 0; v < size; v++)
      {
        items[v] = (string)urls.ElementAt(v);
      }
      _urlPicker.Adapter = new urlAdapter(this, items);
      _textView_UrlOKButton = FindViewById<TextView>(Resource.Id.textViewUrlOKButton);
      // On first start the button reads Start, otherwise Save.
      _textView_UrlOKButton.Text = _isFirstStart ? this.GetString(Resource.String.TextView_Button_Start) : this.GetString(Resource.String.TextView_Button_Save);

      _imageView_UrlOKButton = FindViewById<ImageView>(Resource.Id.imageViewUrlOKButton);
      _imageView_UrlOKButton.Touch += delegate(object sender, View.TouchEventArgs args)
      {
        switch (args.Event.Action)
        {
          case MotionEventActions.Down:
            {
              _imageView_UrlOKButton.SetColorFilter(Color.LightGray, PorterDuff.Mode.Multiply);
              _imageView_UrlOKButton.PlaySoundEffect(SoundEffects.Click);
              _textView_UrlOKButton.SetTextColor(Color.Gray);
              break;
            }
          case MotionEventActions.Up:
            {
              _imageView_UrlOKButton.ClearColorFilter();
              _textView_UrlOKButton.SetTextColor(Color.White);
              // OK is a plain save, also after a failed reset to demo.
              _isResetToDemo = false;
              ButtonOkTouched();
              _urlPicker.Visibility = ViewStates.Gone;
              break;
            }
          case MotionEventActions.Cancel:
            {
              _imageView_UrlOKButton.ClearColorFilter();
              _textView_UrlOKButton.SetTextColor(Color.White);
              break;
            }
        }
      };
    }
    #endregion

    #region OnResume

    /// <summary>
    /// On first start, other packages hide the reset and back areas, while the named package makes
    /// back invisible but keeps its space. The field then shows the stored address. When none is
    /// stored it shows the demo address, or nothing for the named package.
    /// </summary>
    protected override void OnResume()
    {
      base.OnResume();
      if(_isFirstStart)
      {
        if (Application.Context.PackageName != "garriren.jalratix.mobile.android")
        {
          _relativeLayout_imageviewChangeUrl.Visibility = ViewStates.Gone;
          _relativeLayout_imageview.Visibility = ViewStates.Gone;
        }
        else
        {
          _relativeLayout_imageview.Visibility = ViewStates.Invisible;
        }
      }
      _lcngvsurl.Text = string.IsNullOrEmpty(GlobalSettings.ServerUrl) ? (Application.Context.PackageName != "garriren.jalratix.mobile.android") ? "http://access.example/DemoServer/" : string.Empty : GlobalSettings.ServerUrl;
      // Puts the cursor after the last character.
      _lcngvsurl.SetSelection(_lcngvsurl.Text.Length);
      _labelError.Visibility = ViewStates.Invisible;
      // The keyboard starts hidden when there is already an address to edit.
      if(!string.IsNullOrEmpty(_lcngvsurl.Text))
      {
        this.Window.SetSoftInputMode(SoftInput.StateHidden);
      }
    }
    #endregion

    #region OnPause
    /// <summary>
    /// Runs whenever the screen is left, including after Finish. The normalised address is saved
    /// here, not in the success callback. Empty or malformed text is ignored without any message.
    /// </summary>
    protected override void OnPause()
    {
      base.OnPause();
      try
      {
        Uri uri = CreateUriFromUrlString(_lcngvsurl.Text);
        string url = uri.AbsoluteUri;

        if (url != GlobalSettings.ServerUrl)
        {
          string deviceId = GlobalSettings.DeviceId;
          GlobalSettings.Clear();
          GlobalSettings.ServerUrl = url;
          GlobalSettings.DeviceId = deviceId;
        }
      }
      catch
      {
      }
    }
    #endregion

    #region Events

    /// <summary>
    /// Logic after touching the save button.
    /// </summary>
    void ButtonOkTouched()
    {
      // The keyboard and any earlier message are hidden, and progress is shown until a callback
      // cancels it. A bad address throws before the thread starts and goes straight to the error
      // path.
      _imm.HideSoftInputFromWindow(_lcngvsurl.WindowToken, HideSoftInputFlags.None);
      this._labelError.Visibility = ViewStates.Invisible;
      ShowProgress(GetString(Resource.String.ViewController_Url_CheckConnection), false);
      try
      {
        new ConnectionTest(this, CreateUriFromUrlString(_lcngvsurl.Text));
      }
      catch (System.Exception e)
      {
        ConnectionTestErrorOccured(e.Message);
      } 
    }
    #endregion

    #region JALRATIX-Server Url is different or equal
    private bool IsNewUrl(string url)
    {
      bool newUrl = false;
      try
      {
        Uri uri = CreateUriFromUrlString(url);
        string uriString = uri.AbsoluteUri;
        if (uriString != GlobalSettings.ServerUrl)
        {
          newUrl = true;
        }
      }
      // just a problem while initiate uri, no new url detected
      catch
      {
      }
      return newUrl;
    }
    #endregion

    #region Url connection test callback actions
    public void ConnectionTestSucceeded()
    {
      // The test reports from its worker thread, so all view changes are posted to the UI thread.
      AppDelegate.RunOnUiThreadAsync(delegate
      {
        _labelError.Text = this.GetString(Resource.String.ViewController_Url_Connection_Success);
        _labelError.Visibility = ViewStates.Visible;
        CancelProgress();
        // clear logins with return from settings to starting area and accepting new url, will also clear devce id --> need to be saved because needed
        if (_isResetToDemo || !_isFirstStart && IsNewUrl(_lcngvsurl.Text))
        {
          string deviceId = GlobalSettings.DeviceId;
          GlobalSettings.Clear();
          GlobalSettings.DeviceId = deviceId;
        }
        // Login receives isFirstStart as true both on first start and after a reset to demo.
        if (_isFirstStart || _isResetToDemo)
        {
          Intent intent = new Intent(Application.Context, typeof(ViewControllerLogin));
          intent.PutExtra("isFirstStart", true);
          // The push data this screen was opened with is passed on to login.
          intent.PutExtras(AppDelegate.GetPushNoteExtrasFromIntent(this.Intent));
          this.StartActivity(intent);
          Finish();
        }
      });
    }
    public void ConnectionTestErrorOccured(string errorMessage)
    {
      // Shows the error, ends progress and, for other packages, shows the reset area again so the
      // demo address can be chosen.
      AppDelegate.RunOnUiThreadAsync(delegate
      {
        _labelError.Text = errorMessage;
        _labelError.Visibility = ViewStates.Visible;
        CancelProgress();
        // show change url layer after return from settings and going back
        if (Application.Context.PackageName != "garriren.jalratix.mobile.android")
        {
          _relativeLayout_imageviewChangeUrl.Visibility = ViewStates.Visible;
        }
      });
    }
    #endregion
  }
}
