// Stand-in for the Android platform: the phone itself (activity stack, services, receivers, alarms, notifications, storage) and its API for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace StandIn
{
	public class Device
	{
		internal static Device Current;

		public string DataFolder { get; private set; }
		public string Imei { get; private set; }
		public Application Application { get; private set; }

		internal UiLooper Ui;
		internal ResourceTable Res;
		internal Assembly AppAssembly;
		internal readonly List<Activity> Stack = new List<Activity>();
		internal readonly List<Dialog> Dialogs = new List<Dialog>();
		internal readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
		internal readonly List<Alarm> Alarms = new List<Alarm>();
		internal readonly List<KeyValuePair<int, Notification>> Notifications = new List<KeyValuePair<int, Notification>>();
		internal readonly List<string> Errors = new List<string>();
		internal readonly Dictionary<string, Preferences> Prefs = new Dictionary<string, Preferences>();
		internal string Toast;
		internal Android.Widget.RemoteViews Widget;
		internal TextWriter Logcat;
		internal string BootScreen;      // the launcher's screen as it first came up
		internal int VibrationsShown;
		internal Android.Views.SurfaceOrientation Rotation;     // turned by the console; upright at boot
		internal Android.Content.Res.Orientation Orientation
		{
			get { return (int)Rotation % 2 == 0 ? Android.Content.Res.Orientation.Portrait : Android.Content.Res.Orientation.Landscape; }
		}
		int _startId;
		Timer _alarmTimer;

		// Every vibration the app asked for (patterns in ms), oldest first.
		public readonly List<long[]> Vibrations = new List<long[]>();

		public Device(string dataFolder, string imei = "356938035643809")
		{
			DataFolder = Path.GetFullPath(dataFolder);
			Imei = imei;
			Directory.CreateDirectory(DataFolder);
		}

		// Boots the phone with the app: Application.Context, app.OnCreate on the UI thread, then the launcher activity.
		public void Boot(Application app, Type launcher)
		{
			if (Current != null) Current.Shutdown();
			Current = this;
			Application = app;
			AppAssembly = app.GetType().Assembly;
			Res = new ResourceTable(AppAssembly);
			Logcat = TextWriter.Synchronized(new StreamWriter(Path.Combine(DataFolder, "logcat.txt"), true) { AutoFlush = true });
			Ui = new UiLooper(ReportError);
			_alarmTimer = new Timer(_ => FireAlarms(), null, 250, 250);
			Ui.Post(app.OnCreate);
			var intent = new Intent(app, launcher).SetFlags(ActivityFlags.NewTask);
			Ui.Post(() => { Launch(intent, null, -1); BootScreen = DeviceConsole.Render(this); });
			WaitIdle();
		}

		// Stops the UI thread and the alarms and drops the activities without running app code.
		public void Shutdown()
		{
			if (_alarmTimer != null) _alarmTimer.Dispose();
			if (Ui != null) Ui.Stop();
			foreach (var a in Stack) a.State = Activity.Life.Destroyed;
			Stack.Clear();
			Dialogs.Clear();
			Services.Clear();
			Alarms.Clear();
			if (Logcat != null) Logcat.Dispose();
			if (Current == this) Current = null;
		}

		public string Run(string command) { return new DeviceConsole(this).Execute(command); }

		public string Show() { return new DeviceConsole(this).Execute("show"); }

		public bool WaitFor(Func<string, bool> screenCondition, int timeoutMs)
		{
			var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (true)
			{
				if (screenCondition(Screen(false))) return true;
				if (DateTime.UtcNow > end) return false;
				Thread.Sleep(100);
			}
		}

		public bool WaitFor(string substring, int timeoutMs) { return WaitFor(s => s.Contains(substring), timeoutMs); }

		// The activity on top; for a tab screen, the activity of the current tab.
		public Activity TopActivity
		{
			get
			{
				var top = Stack.LastOrDefault();
				var tabs = top as TabActivity;
				return tabs != null && tabs.LocalActivityManager.Current != null ? tabs.LocalActivityManager.Current : top;
			}
		}

		// The screen as text; errors and vibrations are listed once, unless only looked at.
		internal string Screen(bool consume = true)
		{
			string screen = null;
			if (!Ui.Invoke(() => screen = DeviceConsole.Render(this, consume), 10000)) screen = DeviceConsole.Render(this, consume);
			return screen;
		}

		// Waits until the UI thread has been idle for the settle time, or the limit has passed.
		internal void WaitIdle(int settleMs = 300, int limitMs = 20000)
		{
			var end = DateTime.UtcNow.AddMilliseconds(limitMs);
			var idleSince = DateTime.UtcNow;
			while (DateTime.UtcNow < end)
			{
				if (!Ui.IsIdle) idleSince = DateTime.UtcNow;
				else if ((DateTime.UtcNow - idleSince).TotalMilliseconds >= settleMs) return;
				Thread.Sleep(20);
			}
		}

		internal void ReportError(Exception e)
		{
			while ((e is TargetInvocationException || e is UiLooper.TargetException) && e.InnerException != null) e = e.InnerException;
			var frame = new System.Diagnostics.StackTrace(e).GetFrames();
			var method = frame != null && frame.Length > 0 ? frame[0].GetMethod() : null;
			string where = method != null ? string.Format(" (at {0}.{1})", method.DeclaringType != null ? method.DeclaringType.Name : "", method.Name) : "";
			lock (Errors) Errors.Add(string.Format("error: {0}: {1}{2}", e.GetType().Name, e.Message.Replace('\n', ' '), where));
			Log("E", "AndroidRuntime", e.ToString());
		}

		internal void Log(string level, string tag, string message)
		{
			try { if (Logcat != null) Logcat.WriteLine("{0:HH:mm:ss.fff} {1}/{2}: {3}", DateTime.Now, level, tag, message); }
			catch (ObjectDisposedException) { }     // a thread of the app still writing after the shutdown
		}

		#region Activities
		internal static T Create<T>(Type type) where T : class
		{
			if (type == null || !typeof(T).IsAssignableFrom(type) || type.IsAbstract)
				throw new Exception(string.Format("ActivityNotFoundException: no {0} {1}", typeof(T).Name, type));
			return (T)Activator.CreateInstance(type);
		}

		// Starts an activity as the activity manager does (runs on the UI thread).
		internal void Launch(Intent intent, Activity caller, int requestCode)
		{
			var activity = Create<Activity>(intent.ComponentType);
			var doomed = new List<Activity>();
			if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
				doomed.AddRange(Stack);
			else if ((intent.Flags & ActivityFlags.ClearTop) != 0)
			{
				int i = Stack.FindLastIndex(a => a.GetType() == activity.GetType());
				if (i >= 0) doomed.AddRange(Stack.Skip(i));
			}
			var previous = Stack.LastOrDefault();
			if (previous != null) previous.MoveTo(Activity.Life.Started);
			foreach (var a in doomed) { a.Finishing = true; Stack.Remove(a); QueueResult(a); }
			// Removed activities that are not shown go at once; the shown one after the new one is shown.
			foreach (var a in Enumerable.Reverse(doomed)) if (a != previous) a.MoveTo(Activity.Life.Destroyed);

			activity.Attach(intent, null, requestCode >= 0 ? caller : null, requestCode);
			Stack.Add(activity);
			activity.MoveTo(Activity.Life.Created);
			if (!activity.Finishing) activity.MoveTo(Activity.Life.Resumed);
			if (activity.Finishing) FinishNow(activity);

			if (doomed.Contains(previous)) previous.MoveTo(Activity.Life.Destroyed);
			if (previous != null && !doomed.Contains(previous) && Stack.Contains(previous) && previous != Stack.Last())
			{
				previous.MoveTo(Activity.Life.Created);
				if (previous.NoHistory) FinishNow(previous);
			}
		}

		// Finishes an activity of the stack: the one below comes back with its result (runs on the UI thread).
		internal void FinishNow(Activity activity)
		{
			if (!Stack.Contains(activity)) return;
			activity.Finishing = true;
			QueueResult(activity);
			bool wasTop = activity == Stack.Last();
			if (wasTop) activity.MoveTo(Activity.Life.Started);
			Stack.Remove(activity);
			if (wasTop && Stack.Count > 0) Stack.Last().MoveTo(Activity.Life.Resumed);
			activity.MoveTo(Activity.Life.Destroyed);
		}

		void QueueResult(Activity a)
		{
			if (a.ResultTo != null && a.ResultTo.State != Activity.Life.Destroyed)
				a.ResultTo.PendingResults.Add(new KeyValuePair<int, Result>(a.RequestCode, a.ResultCode));
			a.ResultTo = null;
		}
		#endregion

		#region Services, receivers, alarms, push
		internal void StartService(Intent intent)
		{
			Ui.Post(() =>
			{
				Service service;
				if (!Services.TryGetValue(intent.ComponentType, out service))
				{
					Services[intent.ComponentType] = service = Create<Service>(intent.ComponentType);
					service.OnCreate();
				}
				service.OnStartCommand(intent, StartCommandFlags.None, ++_startId);
			});
		}

		internal void StopService(Type type)
		{
			Ui.Post(() =>
			{
				Service service;
				if (Services.TryGetValue(type, out service)) { Services.Remove(type); service.OnDestroy(); }
			});
		}

		// To the intent's receiver, or else to the app's receivers whose intent filter has its action.
		internal void SendBroadcast(Intent intent)
		{
			var targets = intent.ComponentType != null ? new[] { intent.ComponentType }
				: AppAssembly.GetTypes().Where(t => t.IsDefined(typeof(BroadcastReceiverAttribute), false)
					&& t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action))).ToArray();
			foreach (var type in targets)
				Ui.Post(() => Create<BroadcastReceiver>(type).OnReceive(Application, intent));
		}

		// A cloud message as Google's services hand it to the app's receivers.
		internal void Push(Dictionary<string, string> data)
		{
			var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
			foreach (var kv in data) intent.PutExtra(kv.Key, kv.Value);
			SendBroadcast(intent);
		}

		internal class Alarm { public PendingIntent Operation; public long Trigger, Interval; }

		// Repeating alarms on the elapsed-realtime clock.
		void FireAlarms()
		{
			var due = new List<PendingIntent>();
			long now = Android.OS.SystemClock.ElapsedRealtime();
			lock (Alarms)
				foreach (var a in Alarms.Where(a => a.Trigger <= now))
				{
					due.Add(a.Operation);
					while (a.Trigger <= now) a.Trigger += a.Interval;
				}
			foreach (var pi in due) pi.Send();
		}
		#endregion

		internal Preferences GetPrefs(string name)
		{
			lock (Prefs)
			{
				Preferences p;
				if (!Prefs.TryGetValue(name, out p))
					Prefs[name] = p = new Preferences(Path.Combine(DataFolder, "shared_prefs", name + ".xml"));
				return p;
			}
		}

		internal string Folder(string name)
		{
			string path = Path.Combine(DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		// The instance token of the messaging service: made once, kept in the data folder.
		internal string FirebaseToken()
		{
			string file = Path.Combine(DataFolder, "firebase_token");
			lock (Prefs)
			{
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 11) + ":APA91b" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}
}
