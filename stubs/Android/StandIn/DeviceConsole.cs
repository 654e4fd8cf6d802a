// Stand-in for the Android platform: the device's console, a screen in text and commands for touch and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace StandIn
{
	public class DeviceConsole
	{
		readonly Device _device;
		public DeviceConsole(Device device) { _device = device; }

		class CommandError : Exception { public CommandError(string message) : base(message) { } }

		// Reads commands until the end of input or quit, printing the screen after each.
		public void Run(TextReader input, TextWriter output)
		{
			var appOut = Console.Out;
			Console.SetOut(_device.Logcat);
			try
			{
				if (_device.BootScreen != null) output.WriteLine(_device.BootScreen);
				output.WriteLine(Execute("show"));
				string line;
				while ((line = input.ReadLine()) != null && line.Trim() != "quit")
				{
					if (line.Trim().Length == 0) continue;
					output.WriteLine(Execute(line));
					output.Flush();
				}
			}
			finally { Console.SetOut(appOut); }
		}

		// Runs one command; returns the screen once the UI thread is idle, or one error line for bad input.
		public string Execute(string line)
		{
			var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			string verb = words[0];
			try
			{
				if (verb == "wait")
				{
					double seconds;
					if (words.Length != 2 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
						throw new CommandError("usage: wait SECONDS");
					Thread.Sleep(TimeSpan.FromSeconds(seconds));
				}
				else if (verb != "show")
				{
					_device.Toast = null;
					Action command = null;
					_device.Ui.Invoke(() => command = Parse(verb, words, line.Trim()), 20000);
					if (command == null) throw new CommandError("the phone is busy (UI thread blocked)");
					if (!_device.Ui.Invoke(() => { try { command(); } catch (Exception e) { _device.ReportError(e); } }, 20000))
						_device.ReportError(new TimeoutException("the UI thread did not finish the command in 20 s"));
				}
			}
			catch (CommandError e) { return "error: " + e.Message; }
			catch (UiLooper.TargetException e)
			{
				if (e.InnerException is CommandError) return "error: " + e.InnerException.Message;
				_device.ReportError(e);
			}
			_device.WaitIdle();
			return _device.Screen();
		}

		#region Commands
		static string Rest(string line, int skipWords)
		{
			for (int i = 0; i < skipWords; i++)
			{
				line = line.TrimStart();
				int sp = line.IndexOf(' ');
				line = sp < 0 ? "" : line.Substring(sp + 1);
			}
			return line;
		}

		static int Number(string[] words, int index, string usage)
		{
			int n;
			if (words.Length != index + 1 || !int.TryParse(words[index], out n)) throw new CommandError("usage: " + usage);
			return n;
		}

		// Checks the input and finds what it names (on the UI thread); the returned action does the command.
		Action Parse(string verb, string[] words, string line)
		{
			switch (verb)
			{
				case "type":
					if (words.Length < 2) throw new CommandError("usage: type ID TEXT");
					string text = Rest(line, 2);
					if (words[1] == "dialog")
					{
						var dlg = TopDialog() as AlertDialog;
						var field = dlg != null && dlg.View != null ? Walk(dlg.View).OfType<EditText>().FirstOrDefault() : null;
						if (field == null) throw new CommandError("no dialog with a text field is showing");
						return () => field.Text = text;
					}
					var tv = Target(words[1]) as TextView;
					if (tv == null) throw new CommandError(words[1] + " is not a text field");
					if (!tv.Enabled) throw new CommandError(words[1] + " is disabled");
					return () => { tv.RequestFocus(); tv.Text = text; };
				case "tap":
				case "longtap":
					if (words.Length != 2) throw new CommandError("usage: " + verb + " ID");
					var view = Target(words[1]);
					return () => Touch(view, verb == "longtap");
				case "item":
				case "longitem":
					int position = Number(words, 2, verb + " LISTID N");
					var list = Target(words[1]) as ListView;
					if (list == null) throw new CommandError(words[1] + " is not a list");
					if (position < 0 || position >= list.ChildCount) throw new CommandError(string.Format("{0} has no row {1}", words[1], position));
					var row = list.GetChildAt(position);
					return () => Touch(row, verb == "longitem");
				case "enter":
					if (words.Length != 2) throw new CommandError("usage: enter ID");
					var input = Target(words[1]);
					return () => { input.RequestFocus(); Keys(Keycode.Enter); };
				case "button":
					int b = Number(words, 1, "button N");
					var alert = TopDialog() as AlertDialog;
					if (alert == null || b < 1 || b > alert.Buttons.Length || alert.Buttons[b - 1] == null) throw new CommandError("no dialog button " + b);
					return () => alert.Buttons[b - 1].PerformClick();
				case "choose":
					int item = Number(words, 1, "choose N");
					var chooser = TopDialog() as AlertDialog;
					if (chooser == null || chooser.Items == null || item < 0 || item >= chooser.Items.Length) throw new CommandError("no dialog item " + item);
					return () => chooser.Choose(item);
				case "time":
					DateTime time;
					var picker = TopDialog() as TimePickerDialog;
					if (picker == null) throw new CommandError("no time picker is showing");
					if (words.Length != 2 || !DateTime.TryParseExact(words[1], "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time)) throw new CommandError("usage: time HH:MM");
					return () => { picker.UpdateTime(time.Hour, time.Minute); picker.Buttons[0].PerformClick(); };
				case "tab":
					int tab = Number(words, 1, "tab N");
					var host = _device.Stack.Count > 0 ? ((Activity)_device.Stack.Last() as TabActivity) : null;
					if (host == null) throw new CommandError("no tabs on this screen");
					var indicator = host.TabHost.TabWidget.GetChildAt(tab);
					if (indicator == null || !Shown(indicator, host.Window.Decor)) throw new CommandError("no visible tab " + tab);
					Unblocked();
					return () => Touch(indicator, false);
				case "back":
					if (words.Length != 1) throw new CommandError("usage: back");
					return () => Key(Keycode.Back);
				case "key":
					Keycode code;
					if (words.Length != 2 || !Enum.TryParse(words[1], true, out code) || !Enum.IsDefined(typeof(Keycode), code)) throw new CommandError("usage: key NAME (Back, Enter, Menu)");
					return () => Key(code);
				case "notification":
					int n = Number(words, 1, "notification N");
					KeyValuePair<int, Notification> entry;
					lock (_device.Notifications)
					{
						if (n < 0 || n >= _device.Notifications.Count) throw new CommandError("no notification " + n);
						entry = _device.Notifications[n];
					}
					return () =>
					{
						if (entry.Value.AutoCancel) lock (_device.Notifications) _device.Notifications.Remove(entry);
						if (entry.Value.ContentIntent != null) entry.Value.ContentIntent.Send();
					};
				case "push":
					var data = new Dictionary<string, string>();
					foreach (var pair in words.Skip(1))
					{
						int eq = pair.IndexOf('=');
						if (eq <= 0) throw new CommandError("usage: push KEY=VALUE...");
						data[pair.Substring(0, eq)] = pair.Substring(eq + 1);
					}
					return () => _device.Push(data);
				case "start":
					if (words.Length != 2) throw new CommandError("usage: start ACTIVITY");
					var type = _device.AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && (t.Name == words[1] || t.FullName == words[1]));
					if (type == null) throw new CommandError("no activity " + words[1] + " in the app");
					var intent = new Intent(_device.Application, type).SetFlags(ActivityFlags.NewTask);
					return () => _device.Launch(intent, null, -1);
				case "swipe":
					if (words.Length != 2 || (words[1] != "left" && words[1] != "right")) throw new CommandError("usage: swipe left|right");
					var top = _device.TopActivity;
					if (top == null) throw new CommandError("no screen");
					Unblocked();
					return () => Swipe(top.Window.Decor, words[1] == "left");
				case "rotate":
					int degrees = Number(words, 1, "rotate 0|90|180|270");
					if (degrees < 0 || degrees > 270 || degrees % 90 != 0) throw new CommandError("usage: rotate 0|90|180|270");
					var turned = _device.TopActivity;
					var attr = turned == null ? null : (ActivityAttribute)Attribute.GetCustomAttribute(turned.GetType(), typeof(ActivityAttribute));
					// Only a screen that takes the change itself; one that Android would make anew is not in the stand-in.
					if (attr == null || (attr.ConfigurationChanges & ConfigChanges.Orientation) == 0 || attr.ScreenOrientation == ScreenOrientation.Portrait)
						throw new CommandError("this screen does not turn on the stand-in");
					return () =>
					{
						_device.Rotation = (SurfaceOrientation)(degrees / 90);
						turned.OnConfigurationChanged(new Android.Content.Res.Configuration { Orientation = _device.Orientation });
					};
				default:
					throw new CommandError("unknown command " + verb + " (type, tap, longtap, item, longitem, enter, button, choose, time, tab, back, key, notification, push, start, wait, show, swipe, rotate, quit)");
			}
		}

		// The shown view named ID, or ID:ROW for the view of that name in a list's row.
		View Target(string name)
		{
			Unblocked();
			var top = _device.Stack.LastOrDefault();
			if (top == null) throw new CommandError("no screen");
			int row = -1, colon = name.LastIndexOf(':');
			string idName = name;
			if (colon > 0 && int.TryParse(name.Substring(colon + 1), out row)) idName = name.Substring(0, colon); else row = -1;
			int id = _device.Res.IdByName(idName);
			if (id == 0) throw new CommandError("unknown id " + idName);
			var root = top.Window.Decor;
			var found = Walk(root).FirstOrDefault(v => v.Id == id && Shown(v, root) && (row < 0 || RowIndex(v) == row));
			if (found == null) throw new CommandError(row < 0 ? "no visible view " + name : string.Format("no view {0} in a row {1}", idName, row));
			return found;
		}

		static int RowIndex(View v)
		{
			for (; v.ParentGroup != null; v = v.ParentGroup)
				if (v.ParentGroup is ListView) return v.ParentGroup.IndexOfChild(v);
			return -1;
		}

		// A dialog takes the touches meant for the screen below it (or goes when touched outside, if it may).
		void Unblocked()
		{
			var dialog = TopDialog();
			if (dialog == null) return;
			if (!dialog.CancelOnTouchOutside) throw new CommandError("a dialog is showing: answer it first (button N, choose N, back)");
			dialog.Cancel();
			throw new CommandError("the dialog was closed by the touch outside it");
		}

		Dialog TopDialog()
		{
			var shown = ShownDialogs(_device);
			return shown.Count > 0 ? shown[shown.Count - 1] : null;
		}

		void Touch(View target, bool longPress)
		{
			var gesture = new MotionEvent.TouchGesture { Long = longPress };
			long t = SystemClock.UptimeMillis();
			var top = _device.Stack.Last();
			// Each event here carries its target view and a fixed x of 540, and the view is not
			// found from the point. On Android a MotionEvent holds only coordinates, and the
			// framework hit-tests them to find the view.
			top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, target, 540, t, gesture));
			top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, target, 540, t + (longPress ? 650 : 80), gesture));
		}

		void Swipe(View target, bool left)
		{
			var gesture = new MotionEvent.TouchGesture();
			long t = SystemClock.UptimeMillis();
			var top = _device.Stack.Last();
			top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, target, left ? 900 : 180, t, gesture));
			top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, target, 540, t + 50, gesture));
			top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, target, left ? 180 : 900, t + 100, gesture));
		}

		// Back (and other keys) go to a shown dialog first: a cancelable one closes.
		void Key(Keycode code)
		{
			var dialog = TopDialog();
			if (dialog != null)
			{
				// Only Back acts on a shown dialog, and only when the dialog is cancelable. Every
				// other key is dropped instead of reaching the dialog, while Android passes such
				// keys to the dialog's key handling.
				if (code == Keycode.Back && dialog.Cancelable) dialog.Cancel();
				return;
			}
			Keys(code);
		}

		void Keys(Keycode code)
		{
			if (_device.Stack.Count == 0) return;
			long t = SystemClock.UptimeMillis();
			var down = new KeyEvent(t, t, KeyEventActions.Down, code);
			_device.Stack.Last().DispatchKeyEvent(down);
			if (_device.Stack.Count > 0)
				_device.Stack.Last().DispatchKeyEvent(new KeyEvent(t, t + 50, KeyEventActions.Up, code) { IsTracking = down.IsTracking });
		}
		#endregion

		#region Screen
		internal static IEnumerable<View> Walk(View root)
		{
			yield return root;
			var group = root as ViewGroup;
			if (group != null)
				foreach (var child in group.Children)
					foreach (var v in Walk(child)) yield return v;
		}

		internal static bool Shown(View v, View root)
		{
			for (; v != null; v = v.ParentGroup)
			{
				if (v.Visibility != ViewStates.Visible) return false;
				if (v == root) return true;
			}
			return false;
		}

		static void Layout(View root)
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var dirty = Walk(root).OfType<ListView>().Where(l => l.Dirty).ToList();
				if (dirty.Count == 0) return;
				foreach (var list in dirty) list.Layout();
			}
		}

		internal static List<Dialog> ShownDialogs(Device device)
		{
			var top = device.Stack.LastOrDefault();
			var child = top is ActivityGroup ? ((ActivityGroup)top).LocalActivityManager.Current : null;
			lock (device.Dialogs)
				return device.Dialogs.Where(d => d.IsShowing && (d.Owner == null || d.Owner == top || d.Owner == child || (top != null && d.Owner.Parent == top))).ToList();
		}

		// The screen as text: the activity on top, its shown views with an id, lists, dialogs, toast, notifications, widget.
		internal static string Render(Device device, bool consume = true)
		{
			var sb = new StringBuilder();
			lock (device.Errors) { foreach (var e in device.Errors) sb.AppendLine(e); if (consume) device.Errors.Clear(); }
			var top = device.Stack.LastOrDefault();
			if (top == null) sb.AppendLine("screen: (none)");
			else
			{
				Layout(top.Window.Decor);
				var tabs = top as TabActivity;
				sb.Append("screen: ").Append(top.GetType().Name);
				if (tabs != null && tabs.LocalActivityManager.Current != null)
					sb.AppendFormat(" > {0} (tab {1})", tabs.LocalActivityManager.Current.GetType().Name, tabs.TabHost.CurrentTab);
				sb.AppendLine();
				RenderViews(device, top.Window.Decor, sb);
			}
			foreach (var d in ShownDialogs(device)) RenderDialog(d, sb);
			if (device.Toast != null) sb.AppendLine("toast: " + device.Toast);
			lock (device.Notifications)
				for (int i = 0; i < device.Notifications.Count; i++)
					sb.AppendFormat("notification {0}: {1}: {2}", i, device.Notifications[i].Value.Title, device.Notifications[i].Value.Text).AppendLine();
			if (device.Widget != null)
				sb.AppendLine("widget: " + string.Join(" | ", device.Widget.Texts.Select(kv => (device.Res.Name(kv.Key) ?? kv.Key.ToString()) + "=" + kv.Value)));
			lock (device.Vibrations)
			{
				foreach (var v in device.Vibrations.Skip(device.VibrationsShown)) sb.AppendLine("vibrate: " + string.Join(",", v));
				if (consume) device.VibrationsShown = device.Vibrations.Count;
			}
			return sb.ToString();
		}

		static void RenderViews(Device device, View v, StringBuilder sb)
		{
			if (v.Visibility != ViewStates.Visible) return;
			var widget = v as TabWidget;
			if (widget != null)
			{
				var host = widget.ParentGroup;
				while (host != null && !(host is TabHost)) host = host.ParentGroup;
				var parts = new List<string>();
				for (int i = 0; i < widget.ChildCount; i++)
					if (widget.GetChildAt(i).Visibility == ViewStates.Visible)
						parts.Add(i + ":" + string.Join(" ", Texts(widget.GetChildAt(i))) + (host != null && ((TabHost)host).CurrentTab == i ? "*" : ""));
				sb.AppendLine("  tabs: " + string.Join(" | ", parts));
				return;
			}
			string name = device.Res.Name(v.Id);
			if (name != null || v.GetType().Assembly == device.AppAssembly)
				sb.AppendLine("  " + (name ?? "-") + " " + v.GetType().Name + State(v));
			var list = v as ListView;
			if (list != null)
			{
				for (int i = 0; i < list.ChildCount; i++)
					sb.AppendFormat("    {0}: {1}", i, string.Join(" | ", Texts(list.GetChildAt(i)))).AppendLine();
				return;
			}
			var group = v as ViewGroup;
			if (group != null) foreach (var c in group.Children) RenderViews(device, c, sb);
		}

		static string Text(TextView tv)
		{
			// Only the text password variation is shown as stars. Android's TextView also hides a
			// number password or a web password.
			bool password = ((int)tv.InputType & 0xff0) == (int)InputTypes.TextVariationPassword;
			return password ? new string('*', tv.Text.Length) : tv.Text;
		}

		static string Box(CompoundButton cb) { return cb.Checked ? "[x]" : "[ ]"; }

		static string State(View v)
		{
			var sb = new StringBuilder();
			var cb = v as CompoundButton;
			if (cb != null) sb.Append(' ').Append(Box(cb));
			var tv = v as TextView;
			if (tv != null)
			{
				if (tv.Text.Length > 0 || string.IsNullOrEmpty(tv.Hint)) sb.Append(" \"").Append(Text(tv)).Append('"');
				else sb.Append(" hint \"").Append(tv.Hint).Append('"');
			}
			if (v.ImageName != null) sb.Append(" img:").Append(v.ImageName);
			var iv = v as ImageView;
			if (iv != null && iv.Filter != null) sb.Append(" filter ").Append(iv.Filter.Value.ToString());
			var web = v as WebView;
			if (web != null) sb.Append(" url ").Append(web.Url ?? "(none)");
			if (!v.Enabled) sb.Append(" disabled");
			return sb.ToString();
		}

		// What a row or indicator shows: its shown texts in order, then its images.
		static List<string> Texts(View root)
		{
			var shown = Walk(root).Where(x => Shown(x, root)).ToList();
			var parts = new List<string>();
			foreach (var tv in shown.OfType<TextView>())
				if (tv.Text.Length > 0 || tv is CompoundButton) parts.Add((tv is CompoundButton ? Box((CompoundButton)tv) + " " : "") + Text(tv));
			parts.AddRange(shown.Where(v => v.ImageName != null).Select(v => "img:" + v.ImageName));
			return parts;
		}

		static void RenderDialog(Dialog d, StringBuilder sb)
		{
			var alert = d as AlertDialog;
			// A ProgressDialog is shown here only by its message. Its title, spinner and progress
			// values are not rendered.
			if (d is ProgressDialog) { sb.AppendLine("progress: " + alert.Message); return; }
			var picker = d as TimePickerDialog;
			sb.Append("dialog: ").AppendLine(picker != null ? string.Format("time {0:00}:{1:00}", picker.Hour, picker.Minute) : d.TitleText);
			if (alert == null) return;
			if (alert.CustomTitle != null) sb.AppendLine("  title: " + string.Join(" | ", Texts(alert.CustomTitle)));
			if (alert.Message != null) sb.AppendLine("  message: " + alert.Message.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
			if (alert.View != null)
				foreach (var v in Walk(alert.View).OfType<TextView>())
					sb.AppendLine((v is EditText ? "  edit: \"" : "  text: \"") + Text(v) + "\"");
			if (alert.Items != null)
				for (int i = 0; i < alert.Items.Length; i++) sb.AppendFormat("  {0}: {1}", i, alert.Items[i]).AppendLine();
			var buttons = Enumerable.Range(0, alert.Buttons.Length).Where(i => alert.Buttons[i] != null).Select(i => string.Format("[{0}] {1}", i + 1, alert.Buttons[i].Text)).ToList();
			if (buttons.Count > 0) sb.AppendLine("  buttons: " + string.Join(" ", buttons));
		}
		#endregion
	}
}
