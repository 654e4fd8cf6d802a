// Stand-in for the Android platform: Android.Content (Context, Intent, Bundle, shared preferences, receivers) and Android.Content.Res/PM.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using StandIn;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768 }

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000,
		ReorderToFront = 0x00020000, ClearTask = 0x00008000,
	}

	public class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm", ConnectivityService = "connectivity", InputMethodService = "input_method",
			LayoutInflaterService = "layout_inflater", NotificationService = "notification", TelephonyService = "phone",
			VibratorService = "vibrator", WindowService = "window";

		internal static Device Device { get { return StandIn.Device.Current; } }

		public Context() { }
		public Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

		public virtual Context ApplicationContext { get { return Device.Application; } }
		public virtual string PackageName { get { return Device.Res.PackageName; } }
		public virtual Resources Resources { get { return new Resources(Device.Res); } }
		public string GetString(int resId) { return Device.Res.GetString(resId); }
		public Drawable GetDrawable(int id) { return new Drawable(id); }

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case AlarmService: return new AlarmManager();
				case ConnectivityService: return new Android.Net.ConnectivityManager();
				case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
				case LayoutInflaterService: return new Android.Views.LayoutInflater(this);
				case NotificationService: return new NotificationManager();
				case TelephonyService: return new Android.Telephony.TelephonyManager();
				case VibratorService: return new Vibrator();
				case WindowService: return new Android.Views.WindowManager();
				default: return null;
			}
		}

		public virtual void StartActivity(Intent intent) { var d = Device; d.Ui.Post(() => d.Launch(intent, null, -1)); }
		public virtual ComponentName StartService(Intent service) { Device.StartService(service); return new ComponentName(this, Java.Lang.Class.FromType(service.ComponentType)); }
		public virtual bool StopService(Intent service) { Device.StopService(service.ComponentType); return true; }
		public virtual void SendBroadcast(Intent intent) { Device.SendBroadcast(intent); }

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) { return Device.GetPrefs(name); }
		public Java.IO.File CacheDir { get { return new Java.IO.File(Device.Folder("cache")); } }
		public Java.IO.File FilesDir { get { return new Java.IO.File(Device.Folder("files")); } }
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }
		public ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(Context context, Java.Lang.Class cls) { ClassName = cls.Name; PackageName = context.PackageName; }
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public string PackageName { get; private set; }
		public string ClassName { get; private set; }
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN", CategoryLauncher = "android.intent.category.LAUNCHER";
		Bundle _extras;
		readonly List<string> _categories = new List<string>();

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(Context packageContext, Type type) { ComponentType = type; }

		internal Type ComponentType;
		public string Action { get; set; }
		public ActivityFlags Flags { get; set; }
		public ICollection<string> Categories { get { return _categories; } }

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent AddCategory(string category) { _categories.Add(category); return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

		Bundle E { get { return _extras ?? (_extras = new Bundle()); } }
		public Intent PutExtra(string name, string value) { E.Put(name, value); return this; }
		public Intent PutExtra(string name, bool value) { E.Put(name, value); return this; }
		public Intent PutExtra(string name, int value) { E.Put(name, value); return this; }
		public Intent PutExtra(string name, long value) { E.Put(name, value); return this; }
		public Intent PutExtra(string name, double value) { E.Put(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { E.Put(name, value); return this; }
		public Intent PutExtras(Bundle extras) { E.PutAll(extras); return this; }
		public void RemoveExtra(string name) { if (_extras != null) _extras.Remove(name); }
		public bool HasExtra(string name) { return _extras != null && _extras.ContainsKey(name); }
		public Bundle Extras { get { if (_extras == null) return null; var b = new Bundle(); b.PutAll(_extras); return b; } }

		public string GetStringExtra(string name) { return _extras == null ? null : _extras.GetString(name); }
		public string[] GetStringArrayExtra(string name) { return _extras == null ? null : _extras.Get<string[]>(name, null); }
		public bool GetBooleanExtra(string name, bool defaultValue) { return _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue); }
		public int GetIntExtra(string name, int defaultValue) { return _extras == null ? defaultValue : _extras.GetInt(name, defaultValue); }
		public long GetLongExtra(string name, long defaultValue) { return _extras == null ? defaultValue : _extras.GetLong(name, defaultValue); }
		public double GetDoubleExtra(string name, double defaultValue) { return _extras == null ? defaultValue : _extras.Get(name, defaultValue); }

		// Intent.filterEquals: action, component and categories, not the extras
		public bool FilterEquals(Intent other)
		{
			return other != null && Action == other.Action && ComponentType == other.ComponentType && _categories.SequenceEqual(other._categories);
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
	}

	public interface ISharedPreferences
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		bool GetBoolean(string key, bool defValue);
		float GetFloat(string key, float defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		string GetString(string key, string defValue);
		ICollection<string> GetStringSet(string key, ICollection<string> defValues);
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor Clear();
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
		ISharedPreferencesEditor Remove(string key);
		bool Commit();
		void Apply();
	}
}

namespace StandIn
{
	using Android.Content;

	// One preferences file, kept in memory and written in Android's XML form on Commit/Apply.
	class Preferences : Java.Lang.Object, ISharedPreferences
	{
		readonly string _file;
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public Preferences(string file)
		{
			_file = file;
			if (!File.Exists(file)) return;
			foreach (var e in XDocument.Load(file).Root.Elements())
			{
				string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
				switch (e.Name.LocalName)
				{
					case "string": _values[key] = e.Value; break;
					case "int": _values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
					case "long": _values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
					case "float": _values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
					case "boolean": _values[key] = v == "true"; break;
					case "set": _values[key] = e.Elements().Select(x => x.Value).ToList(); break;
				}
			}
		}

		T Get<T>(string key, T defValue)
		{
			lock (_values)
			{
				object v;
				if (!_values.TryGetValue(key, out v)) return defValue;
				if (v is T) return (T)v;
				throw new InvalidCastException(string.Format("ClassCastException: {0} cannot be cast to {1} (key {2})", v.GetType().Name, typeof(T).Name, key));
			}
		}

		public IDictionary<string, object> All { get { lock (_values) return new Dictionary<string, object>(_values); } }
		public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }
		public bool GetBoolean(string key, bool defValue) { return Get(key, defValue); }
		public float GetFloat(string key, float defValue) { return Get(key, defValue); }
		public int GetInt(string key, int defValue) { return Get(key, defValue); }
		public long GetLong(string key, long defValue) { return Get(key, defValue); }
		public string GetString(string key, string defValue) { return Get(key, defValue); }
		public ICollection<string> GetStringSet(string key, ICollection<string> defValues) { var l = Get<List<string>>(key, null); return l != null ? new List<string>(l) : defValues; }
		public ISharedPreferencesEditor Edit() { return new Editor(this); }

		void Write()
		{
			var map = new XElement("map");
			lock (_values)
				foreach (var kv in _values)
				{
					var name = new XAttribute("name", kv.Key);
					var v = kv.Value;
					if (v is string) map.Add(new XElement("string", name, v));
					else if (v is List<string>) map.Add(new XElement("set", name, ((List<string>)v).Select(s => new XElement("string", s))));
					else map.Add(new XElement(v is int ? "int" : v is long ? "long" : v is float ? "float" : "boolean", name,
						new XAttribute("value", v is bool ? ((bool)v ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture))));
				}
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			lock (this) new XDocument(map).Save(_file);
		}

		class Editor : ISharedPreferencesEditor
		{
			readonly Preferences _prefs;
			readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
			bool _clear;
			public Editor(Preferences prefs) { _prefs = prefs; }

			ISharedPreferencesEditor Put(string key, object value) { _changes[key] = value; return this; }
			public ISharedPreferencesEditor Clear() { _clear = true; return this; }
			public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }
			public ISharedPreferencesEditor PutFloat(string key, float value) { return Put(key, value); }
			public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
			public ISharedPreferencesEditor PutLong(string key, long value) { return Put(key, value); }
			public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
			public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) { return Put(key, values == null ? null : new List<string>(values)); }
			public ISharedPreferencesEditor Remove(string key) { return Put(key, null); }

			public bool Commit()
			{
				lock (_prefs._values)
				{
					if (_clear) _prefs._values.Clear();
					foreach (var kv in _changes)
						if (kv.Value == null) _prefs._values.Remove(kv.Key); else _prefs._values[kv.Key] = kv.Value;
				}
				_prefs.Write();
				return true;
			}

			public void Apply() { Commit(); }
		}
	}
}

namespace Android.Content.Res
{
	public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2, Square = 3 }

	public class Configuration : Java.Lang.Object
	{
		public Orientation Orientation { get; set; }
	}

	public class Resources : Java.Lang.Object
	{
		readonly ResourceTable _table;
		internal Resources(ResourceTable table) { _table = table; }

		// The system's resources: the display of a portrait phone.
		public static Resources System { get { return new Resources(null); } }
		public Android.Util.DisplayMetrics DisplayMetrics { get { return new Android.Util.DisplayMetrics(); } }
		public Configuration Configuration { get { return new Configuration { Orientation = Orientation.Portrait }; } }

		public string GetString(int id) { return _table.GetString(id); }
		public int GetIdentifier(string name, string defType, string defPackage) { return _table.GetIdentifier(name, defType); }
		public Drawable GetDrawable(int id) { return new Drawable(id); }
	}

	public class ColorStateList : Java.Lang.Object
	{
		internal readonly Android.Graphics.Color Color;
		internal ColorStateList(Android.Graphics.Color color) { Color = color; }
		public int DefaultColor { get { return Color.ToArgb(); } }
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5 }

	[Flags]
	public enum ConfigChanges { Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenLayout = 256, ScreenSize = 1024 }
}
