// Stand-in for the Android platform: Android.App (application, activities and their lifecycle, tabs, services, dialogs, notifications, alarms).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool NoHistory { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute(string name) { }
		public string Resource { get; set; }
	}

	public class Application : ContextWrapper
	{
		public Application() { }
		public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public static Context Context { get { var d = StandIn.Device.Current; return d == null ? null : d.Application; } }
		public virtual void OnCreate() { }
	}

	public class ContextThemeWrapper : ContextWrapper { }

	public class Activity : ContextThemeWrapper
	{
		internal enum Life { Initial, Created, Started, Resumed, Destroyed }
		internal Life State;
		internal bool Finishing, _started;
		internal Activity ResultTo;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal readonly List<KeyValuePair<int, Result>> PendingResults = new List<KeyValuePair<int, Result>>();
		Window _window;

		public Intent Intent { get; set; }
		public string Title { get; set; }
		public Activity Parent { get; private set; }
		public Application Application { get { return Device.Application; } }
		public Window Window { get { return _window ?? (_window = new Window(this)); } }
		public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }
		public IWindowManager WindowManager { get { return new WindowManager(); } }
		public View CurrentFocus { get { return Window.CurrentFocus; } }
		internal bool NoHistory
		{
			get { var a = (ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute)); return a != null && a.NoHistory; }
		}

		internal void Attach(Intent intent, Activity parent, Activity resultTo, int requestCode)
		{
			Intent = intent;
			Parent = parent;
			ResultTo = resultTo;
			RequestCode = requestCode;
		}

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual void OnBackPressed() { Finish(); }
		public virtual bool OnTouchEvent(MotionEvent e) { return false; }

		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			if (keyCode != Keycode.Back) return false;
			e.StartTracking();
			return true;
		}

		public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
		{
			if (keyCode != Keycode.Back || !e.IsTracking) return false;
			OnBackPressed();
			return true;
		}

		// Touches go to the window's views first; an unconsumed one comes to OnTouchEvent.
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			return Window.SuperDispatchTouchEvent(e) || OnTouchEvent(e);
		}

		// Keys go to the focused view first, then to OnKeyDown/OnKeyUp.
		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			if (Window.SuperDispatchKeyEvent(e)) return true;
			return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
		}

		/// <summary>
		/// Always true in this stub, for any feature and at any time. Android returns whether the
		/// feature is supported and throws if called after content was added.
		/// </summary>
		public bool RequestWindowFeature(WindowFeatures featureId) { return true; }
		public void SetContentView(int layoutResID) { SetContentView(LayoutInflater.Inflate(layoutResID, null)); }
		public virtual void SetContentView(View view) { Window.SetContent(view); }
		public View FindViewById(int id) { return Window.Decor.FindViewById(id); }
		public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

		public void RunOnUiThread(Action action)
		{
			if (Device.Ui.IsUiThread) action(); else Device.Ui.Post(action);
		}

		public override void StartActivity(Intent intent) { StartActivityForResult(intent, -1); }

		public virtual void StartActivityForResult(Intent intent, int requestCode)
		{
			var device = Device;
			device.Ui.Post(() => device.Launch(intent, this, requestCode));
		}

		// A child activity of a tab screen finishes its parent, as on Android.
		public virtual void Finish()
		{
			if (Parent != null) { Parent.Finish(); return; }
			Finishing = true;
			var device = Device;
			device.Ui.Post(() => device.FinishNow(this));
		}

		public void SetResult(Result resultCode) { ResultCode = resultCode; }

		// Moves the activity through its lifecycle callbacks up or down to the target state.
		internal void MoveTo(Life target)
		{
			while (State != target && State != Life.Destroyed)
			{
				if (target == Life.Destroyed || target < State)
					switch (State)
					{
						case Life.Resumed: State = Life.Started; OnPause(); break;
						case Life.Started: State = Life.Created; OnStop(); break;
						default:
							bool created = State == Life.Created;
							State = Life.Destroyed;
							// Dialogs still open on a destroyed activity are dropped quietly in
							// this stub; Android reports them as a leaked window.
							lock (Device.Dialogs) Device.Dialogs.RemoveAll(d => d.Owner == this);
							if (created) OnDestroy();
							break;
					}
				else
					switch (State)
					{
						// savedInstanceState is always null in this stub, so nothing is restored.
						// Android passes the saved Bundle when it recreates an activity.
						case Life.Initial: State = Life.Created; OnCreate(null); break;
						case Life.Created:
							State = Life.Started;
							if (_started) OnRestart();
							_started = true;
							OnStart();
							break;
						default:
							State = Life.Resumed;
							DeliverResults();
							OnResume();
							break;
					}
			}
		}

		internal virtual void DeliverResults()
		{
			while (PendingResults.Count > 0)
			{
				var r = PendingResults[0];
				PendingResults.RemoveAt(0);
				// Result data is always null in this stub, whose SetResult takes no Intent.
				// Android delivers the Intent an activity passes to setResult.
				OnActivityResult(r.Key, r.Value, null);
			}
		}
	}

	public class ActivityGroup : Activity
	{
		LocalActivityManager _manager;
		public LocalActivityManager LocalActivityManager { get { return _manager ?? (_manager = new LocalActivityManager(this)); } }

		protected override void OnResume() { base.OnResume(); LocalActivityManager.DispatchResume(); }
		protected override void OnPause() { base.OnPause(); LocalActivityManager.DispatchPause(); }
		protected override void OnStop() { base.OnStop(); LocalActivityManager.DispatchStop(); }
		protected override void OnDestroy() { base.OnDestroy(); LocalActivityManager.DispatchDestroy(); }

		internal override void DeliverResults()
		{
			base.DeliverResults();
			foreach (var child in LocalActivityManager.Activities) child.DeliverResults();
		}
	}

	public class TabActivity : ActivityGroup
	{
		public TabHost TabHost { get; private set; }

		public override void SetContentView(View view)
		{
			base.SetContentView(view);
			TabHost = FindViewById<TabHost>(Android.Resource.Id.TabHost);
			TabHost.Setup(LocalActivityManager);
		}
	}

	// Runs the activities embedded in an activity group (the tabs' contents), one resumed at a time.
	public class LocalActivityManager : Java.Lang.Object
	{
		readonly Activity _owner;
		readonly Dictionary<string, Activity> _records = new Dictionary<string, Activity>();
		internal Activity Current;

		internal LocalActivityManager(Activity owner) { _owner = owner; }
		internal IEnumerable<Activity> Activities { get { return _records.Values.ToList(); } }

		public Activity GetActivity(string id)
		{
			Activity a;
			return _records.TryGetValue(id, out a) ? a : null;
		}

		public Window StartActivity(string id, Intent intent)
		{
			Activity a;
			if (!_records.TryGetValue(id, out a))
			{
				a = StandIn.Device.Create<Activity>(intent.ComponentType);
				a.Attach(intent, _owner, null, -1);
				_records[id] = a;
			}
			bool resumed = _owner.State == Activity.Life.Resumed;
			if (resumed && Current != null && Current != a && Current.State == Activity.Life.Resumed) Current.MoveTo(Activity.Life.Started);
			Current = a;
			a.MoveTo(resumed ? Activity.Life.Resumed : Activity.Life.Started);
			return a.Window;
		}

		internal void DispatchResume() { if (Current != null) Current.MoveTo(Activity.Life.Resumed); }
		internal void DispatchPause() { if (Current != null && Current.State == Activity.Life.Resumed) Current.MoveTo(Activity.Life.Started); }
		internal void DispatchStop() { foreach (var a in Activities) if (a.State > Activity.Life.Created) a.MoveTo(Activity.Life.Created); }
		internal void DispatchDestroy() { foreach (var a in Activities) a.MoveTo(Activity.Life.Destroyed); _records.Clear(); Current = null; }
	}

	public enum StartCommandResult { NotSticky = 2, Sticky = 1 }
	[Flags] public enum StartCommandFlags { None = 0 }

	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
		public abstract IBinder OnBind(Intent intent);
		public virtual void OnDestroy() { }
		public void StopSelf() { Device.StopService(GetType()); }
	}

	// Handles its intents one after another on a worker thread and stops when none are left.
	public abstract class IntentService : Service
	{
		readonly Queue<Intent> _queue = new Queue<Intent>();
		bool _working;

		/// <summary>
		/// The name is ignored in this stub, which names the worker thread after the type. Android
		/// names the worker thread after this argument.
		/// </summary>
		protected IntentService(string name) { }

		protected abstract void OnHandleIntent(Intent intent);
		public override IBinder OnBind(Intent intent) { return null; }

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			lock (_queue)
			{
				_queue.Enqueue(intent);
				if (!_working)
				{
					_working = true;
					new Thread(Work) { IsBackground = true, Name = GetType().Name }.Start();
				}
			}
			return StartCommandResult.NotSticky;
		}

		void Work()
		{
			var device = Device;
			while (true)
			{
				Intent intent;
				lock (_queue)
				{
					if (_queue.Count == 0) { _working = false; break; }
					intent = _queue.Dequeue();
				}
				try { OnHandleIntent(intent); }
				catch (Exception e) { device.ReportError(e); }
			}
			device.Ui.Post(() => { lock (_queue) if (!_working && _queue.Count == 0 && device.Services.ContainsKey(GetType())) { device.Services.Remove(GetType()); OnDestroy(); } });
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; private set; }
	}

	public enum DialogButtonType { Positive = -1, Negative = -2 }

	public class Dialog : Java.Lang.Object
	{
		internal readonly Activity Owner;
		internal string TitleText;
		internal bool Cancelable = true, CancelOnTouchOutside;
		Window _window;

		public Dialog(Context context) { Context = context; Owner = context as Activity; }

		public Context Context { get; private set; }
		public bool IsShowing { get; private set; }
		public Window Window { get { return _window ?? (_window = new Window(null)); } }

		public void SetTitle(string title) { TitleText = title; }
		public void SetCancelable(bool flag) { Cancelable = flag; }
		public void SetCanceledOnTouchOutside(bool cancel) { CancelOnTouchOutside = cancel; }

		public void Show()
		{
			var device = StandIn.Device.Current;
			lock (device.Dialogs) { device.Dialogs.Remove(this); device.Dialogs.Add(this); }
			IsShowing = true;
		}

		public void Dismiss()
		{
			var device = StandIn.Device.Current;
			if (device != null) lock (device.Dialogs) device.Dialogs.Remove(this);
			IsShowing = false;
		}

		public void Cancel() { Dismiss(); }
	}

	public class AlertDialog : Dialog
	{
		internal string Message;
		internal View View, CustomTitle;
		internal string[] Items;
		internal EventHandler<DialogClickEventArgs> ItemHandler;
		// The positive and negative button (SetButton, SetButton2).
		internal readonly Button[] Buttons = new Button[2];

		protected internal AlertDialog(Context context) : base(context) { }

		public void SetMessage(string message) { Message = message; }
		public void SetView(View view) { View = view; }
		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { SetButton((int)DialogButtonType.Positive, text, handler); }
		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { SetButton((int)DialogButtonType.Negative, text, handler); }

		// The button closes the dialog after its handler, unless the app gives it a Click of its own.
		void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var button = new Button(Context) { Text = text };
			button.DefaultClick = () =>
			{
				if (handler != null) handler(this, new DialogClickEventArgs(whichButton));
				Dismiss();
			};
			Buttons[-1 - whichButton] = button;
		}

		public Button GetButton(int whichButton) { return Buttons[-1 - whichButton]; }

		internal void Choose(int item)
		{
			if (ItemHandler != null) ItemHandler(this, new DialogClickEventArgs(item));
			Dismiss();
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog _dialog;

			public Builder(Context context) { _dialog = new AlertDialog(context); }

			public Builder SetTitle(string title) { _dialog.SetTitle(title); return this; }
			public Builder SetCustomTitle(View view) { _dialog.CustomTitle = view; return this; }
			public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _dialog.Items = items; _dialog.ItemHandler = handler; return this; }
			/// <summary>
			/// Returns the same dialog on every call in this stub. Android's Builder creates a new
			/// dialog each time.
			/// </summary>
			public AlertDialog Create() { return _dialog; }
			public AlertDialog Show() { _dialog.Show(); return _dialog; }
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }
	}

	public class TimePickerDialog : AlertDialog
	{
		internal int Hour, Minute;

		/// <summary>
		/// is24HourView is ignored in this stub. Android uses it to choose the 12-hour or 24-hour
		/// picker.
		/// </summary>
		public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
		{
			Hour = hourOfDay;
			Minute = minute;
			SetButton("OK", (s, e) => { if (callBack != null) callBack(this, new TimeSetEventArgs(Hour, Minute)); });
			SetButton2("Cancel", null);
		}

		public void UpdateTime(int hourOfDay, int minuteOfHour) { Hour = hourOfDay; Minute = minuteOfHour; }

		public class TimeSetEventArgs : EventArgs
		{
			public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
			public int HourOfDay { get; private set; }
			public int Minute { get; private set; }
		}
	}

	public enum NotificationImportance { Default = 3 }

	public class NotificationChannel : Java.Lang.Object
	{
		/// <summary>
		/// The id, name and importance are dropped, and CreateNotificationChannel does nothing.
		/// Android registers the channel with the system.
		/// </summary>
		public NotificationChannel(string id, string name, NotificationImportance importance) { }
		public string Description { get; set; }
	}

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text;
		internal PendingIntent ContentIntent;
		internal bool AutoCancel;
		internal long[] Vibrate;

		public class Builder : Java.Lang.Object
		{
			readonly Notification _n = new Notification();
			public Builder(Context context, string channelId) { }
			public Builder SetContentTitle(string title) { _n.Title = title; return this; }
			public Builder SetContentText(string text) { _n.Text = text; return this; }
			public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
			public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
			public Builder SetVibrate(long[] pattern) { _n.Vibrate = pattern; return this; }
			/// <summary>
			/// The icon and sound are ignored in this stub. Android needs a valid small icon to
			/// post a notification.
			/// </summary>
			public Builder SetSmallIcon(int icon) { return this; }
			public Builder SetSound(Android.Net.Uri sound) { return this; }
			public Notification Build() { return _n; }
		}
	}

	// Posted notifications are kept by the device; the console lists and taps them.
	public class NotificationManager : Java.Lang.Object
	{
		static Device D { get { return StandIn.Device.Current; } }

		public void Notify(int id, Notification notification)
		{
			var list = D.Notifications;
			lock (list)
			{
				int i = list.FindIndex(kv => kv.Key == id);
				var entry = new KeyValuePair<int, Notification>(id, notification);
				if (i >= 0) list[i] = entry; else list.Add(entry);
			}
			if (notification.Vibrate != null) lock (D.Vibrations) D.Vibrations.Add(notification.Vibrate);
		}

		public void CancelAll() { lock (D.Notifications) D.Notifications.Clear(); }
		public void CreateNotificationChannel(NotificationChannel channel) { }
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x8000000 }

	public sealed class PendingIntent : Java.Lang.Object
	{
		enum Kind { Activity, Broadcast }
		readonly Kind _kind;
		readonly int _requestCode;
		Intent _intent;
		static readonly List<PendingIntent> Live = new List<PendingIntent>();

		PendingIntent(Kind kind, int requestCode, Intent intent) { _kind = kind; _requestCode = requestCode; _intent = intent; }

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get(Kind.Activity, requestCode, intent, flags); }
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get(Kind.Broadcast, requestCode, intent, flags); }

		// As on Android, an equal pending intent (kind, request code, filter-equal intent) is the same one.
		static PendingIntent Get(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			var wanted = new PendingIntent(kind, requestCode, intent);
			lock (Live)
			{
				if (Live.Count > 0 && StandIn.Device.Current != null && Live[0]._device != StandIn.Device.Current) Live.Clear();
				var found = Live.FirstOrDefault(p => p.Equals(wanted));
				if (found == null) { Live.Add(wanted); return wanted; }
				if ((flags & PendingIntentFlags.UpdateCurrent) != 0) found._intent = intent;
				return found;
			}
		}

		readonly Device _device = StandIn.Device.Current;

		public void Send()
		{
			var device = _device;
			if (device == null || device != StandIn.Device.Current) return;
			if (_kind == Kind.Broadcast) { device.SendBroadcast(_intent); return; }
			_intent.AddFlags(ActivityFlags.NewTask);
			device.Ui.Post(() => device.Launch(_intent, null, -1));
		}

		public override bool Equals(object o)
		{
			var p = o as PendingIntent;
			return p != null && p._kind == _kind && p._requestCode == _requestCode && p._intent.FilterEquals(_intent);
		}

		public override int GetHashCode() { return _requestCode; }
	}

	public enum AlarmType { ElapsedRealtimeWakeup = 2 }

	// Alarms are kept by the device, which sends their pending intents when due.
	public class AlarmManager : Java.Lang.Object
	{
		public const long IntervalFifteenMinutes = 900000L, IntervalDay = 86400000L;

		/// <summary>
		/// The alarm type is ignored in this stub. Android uses it to choose the clock and whether
		/// the alarm wakes the device.
		/// </summary>
		public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
		{
			var alarms = StandIn.Device.Current.Alarms;
			lock (alarms)
			{
				alarms.RemoveAll(a => a.Operation.Equals(operation));
				alarms.Add(new Device.Alarm { Trigger = triggerAtMillis, Interval = intervalMillis, Operation = operation });
			}
		}

		public void Cancel(PendingIntent operation)
		{
			var alarms = StandIn.Device.Current.Alarms;
			lock (alarms) alarms.RemoveAll(a => a.Operation.Equals(operation));
		}
	}
}
