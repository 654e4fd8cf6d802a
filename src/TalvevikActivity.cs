/*
 * Base activity for the app's screens. It reports resume, pause and destroy to AppDelegate and
 * receives data-layer callbacks: a lost login reopens the URL or login screen, and fatal errors
 * show a toast. Optionally, swiping moves between the visible tabs of the parent
 * TalvevikNavigationController. Subclasses also choose, through abstract flags, double-back app
 * exit and whether a successful child result finishes this screen. It also offers one reusable
 * progress dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using talvevik.jalratix.mobile.android.DataSource;
using Android.Views;
using Android.Text;
using Android.Util;
using talvevik.jalratix.mobile.android.DeviceUtils;
using talvevik.jalratix.mobile.android.Screensactions;
using Android.Webkit;
using Android.OS;

using Java.Lang;

namespace talvevik.jalratix.mobile.android
{
	public abstract class TalvevikActivity : Activity, IDataLayerServiceDelegate
	{
		public abstract bool AllowAppExit { get; }
		public abstract bool AllowPushAlerts { get; }
		public abstract bool AllowFinishByChildOnPush { get; }
		public abstract bool AllowSyncPendingNotifications { get; }

		private GestureDetector _gestureDetector;
		private ProgressDialog _progressDialog;

		public TalvevikActivity CurrentRootTouchView { get; set; }

		protected ProgressBar activityIndicator { get; private set; }

		public AppDelegate AppDelegate
		{
			get
			{
				return (AppDelegate)this.ApplicationContext;
			}
		}

		protected DataServiceLayer DataServiceLayer
		{
			get
			{
				return this.AppDelegate.DataServiceLayer;
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Window flags may be set only before content is added, so this must precede subclass
			// SetContentView calls.
			if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
			{
				// support hardware acceleration for WebView on Android 3.0+
				Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			}

			// AllowSwiping and CurrentRootTouchView are read only here, so a subclass must set
			// them before this runs for the detector to use them.
			if (AllowSwiping)
			{
				var gestureListener = new GestureListener(CurrentRootTouchView != null);
				gestureListener.LeftEvent += GestureLeft;
				gestureListener.RightEvent += GestureRight;
				_gestureDetector = new GestureDetector(CurrentRootTouchView, gestureListener);
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			this.AppDelegate.OnActivityResumed(this);
			// Any progress dialog left from before a pause is dismissed on return.
			CancelProgress();
		}

		protected override void OnPause()
		{
			this.AppDelegate.OnActivityPaused(this);
			base.OnPause();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.AppDelegate.OnActivityDestroyed(this);

			System.GC.Collect();
			Java.Lang.JavaSystem.Gc();
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			// DispatchTouchEvent has already given a swiping screen's touch to the gesture detector.
			return base.OnTouchEvent(e);
		}

		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (AllowSwiping)
			{
				// The detector sees every touch before child views do. Its result is ignored, so
				// normal dispatch always continues.
				_gestureDetector.OnTouchEvent(e);
			}

			return base.DispatchTouchEvent(e);
		}


		private void GestureLeft()
		{
			// The cast requires the parent to be a TalvevikNavigationController.
			var tabHost = ((TalvevikNavigationController)Parent).TabHost;
			var last = tabHost.CurrentTab;
			var next = last;
			// Searches backwards, wrapping around, for the nearest visible tab, trying at most
			// TabCount times. Example with 4 tabs, current 0 and tab 3 hidden: 3 is skipped, 2 is
			// chosen. If none is visible, nothing changes.
			for (int i = 0; i < tabHost.TabWidget.TabCount; i++)
			{
				if (last - 1 < 0)
				{
					next = tabHost.TabWidget.TabCount - 1;
				}
				else
				{
					next = last = last - 1;
				}
				if (tabHost.TabWidget.GetChildAt(next).Visibility == ViewStates.Visible)
				{
					var backup = tabHost.TabWidget.DescendantFocusability;
					tabHost.TabWidget.DescendantFocusability = DescendantFocusability.BlockDescendants;

					tabHost.CurrentTab = next;
					tabHost.TabWidget.GetChildAt(next).FocusableInTouchMode = true;
					return;
				}

				last = next;
			}
		}

		private void GestureRight()
		{
			var tabHost = ((TalvevikNavigationController)Parent).TabHost;
			var last = tabHost.CurrentTab;
			var next = last;
			// Mirror of GestureLeft, searching forwards. With 3 visible tabs and current 2, index
			// 0 is chosen.
			for (int i = 0; i < tabHost.TabWidget.TabCount; i++)
			{
				if (last + 1 >= tabHost.TabWidget.TabCount)
				{
					next = 0;
				}
				else
				{
					next = last = last + 1;
				}
				if (tabHost.TabWidget.GetChildAt(next).Visibility == ViewStates.Visible)
				{
					var backup = tabHost.TabWidget.DescendantFocusability;
					tabHost.TabWidget.DescendantFocusability = DescendantFocusability.BlockDescendants;

					tabHost.CurrentTab = next;
					tabHost.TabWidget.GetChildAt(next).FocusableInTouchMode = true;
					return;
				}

				last = next;
			}
		}

		public virtual void LoginStateChanged(bool connectionState, bool allowAutoLogin)
		{
			if (connectionState == false)
			{
				if (activityIndicator != null)
				{
					activityIndicator.Visibility = Android.Views.ViewStates.Invisible;
				}

				Intent intent = null;

				// Request code 0 ties the result to OnActivityResult, so a successful login screen
				// can make this screen finish as well.
				if (string.IsNullOrEmpty(GlobalSettings.ServerUrl))
				{
					intent = new Intent(Application.Context, typeof(ViewControllerUrl));
					intent.PutExtra("isFirstStart", true);
				}
				else
				{
					intent = new Intent(Application.Context, typeof(ViewControllerLogin));
					// Automatic login needs both the caller's permission and the stored
					// stay-signed-in choice.
					intent.PutExtra("autoLogin", allowAutoLogin && GlobalSettings.StaySignedIn);
				}

				StartActivityForResult(intent, 0);            
			}
		}

		public virtual void ErrorOccured(string errorMessage, bool isFatal)
		{
			if (isFatal)
			{
				Toast.MakeText(this, errorMessage, ToastLength.Long).Show(); ;
			}
		}

		public virtual void UpdateViewsAfterPushNoteProcessed() { }

		public override bool OnKeyUp(Android.Views.Keycode keyCode, KeyEvent e)
		{
			if (this.AllowAppExit && keyCode == Android.Views.Keycode.Back)
			{
				Android.Views.KeyEventActions action = e.Action;
				if (action == Android.Views.KeyEventActions.Up)
				{
					// A second Back press counts when it goes down within 1000 ms of the previous
					// release. For example, a release at 5000 and a press at 5600 gives 600 and
					// closes every activity; otherwise a hint is shown and the time is stored.
					if (e.DownTime - _lastPressTime < DOUBLE_PRESS_INTERVAL)
					{
						this.AppDelegate.ActivityFinishAll();                        
					}
					else
					{
						Toast.MakeText(this, GetString(Resource.String.confirmExit), ToastLength.Short).Show();
						_lastPressTime = e.EventTime;
					}
					// Returning true consumes the Back release, so the default back handling does
					// not run.
					return true;
				}
			}

			return base.OnKeyUp(keyCode, e);
		}

		private const long DOUBLE_PRESS_INTERVAL = 1000;
		private long _lastPressTime = 0;


		protected virtual bool AllowSwiping { get { return false; } }
		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			// Finishing with Ok passes the result up to this screen's own caller, so a chain of
			// screens can close one after another.
			if (this.AllowFinishByChildOnPush && requestCode == 0 && resultCode == Android.App.Result.Ok)
			{
				// wenn push da ist, kann dieser Screen geschlossen werden...
				SetResult(Android.App.Result.Ok);
				Finish();
			}
		}

		protected void ShowProgress(string text, bool cancelable)
		{
			// One dialog is reused until CancelProgress drops it.
			if (_progressDialog == null)
				_progressDialog = new ProgressDialog(this);

			_progressDialog.SetCancelable(cancelable);
			_progressDialog.SetCanceledOnTouchOutside(cancelable);
			_progressDialog.SetMessage(text);
			_progressDialog.Show();
		}

		protected void CancelProgress()
		{
			if (_progressDialog != null)
			{
				_progressDialog.Cancel();
				_progressDialog = null;
			}
		}
	}
}
