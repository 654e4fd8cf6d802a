// Stand-in for the Android platform: Android.Content (Context, Intent, Bundle, shared preferences, receivers) and Android.Content.Res/PM.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using StandIn;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x04000000, ClearTask = 0x00008000 }

	public class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm", ConnectivityService = "connectivity", InputMethodService = "input_method",
			NotificationService = "notification", TelephonyService = "phone",
			VibratorService = "vibrator", WindowService = "window";

		internal static Device Device { get { return StandIn.Device.Current; } }

		public Context() { }

		public virtual Context ApplicationContext { get { return Device.Application; } }
		public virtual string PackageName { get { return Device.Res.PackageName; } }
		public virtual Resources Resources { get { return new Resources(Device.Res); } }
		public string GetString(int resId) { return Device.Res.GetString(resId); }
		/// <summary>
		/// No lookup happens here, so an id with no drawable still gives a Drawable, where
		/// Android's getDrawable throws Resources.NotFoundException.
		/// </summary>
		public Drawable GetDrawable(int id) { return new Drawable(id); }

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case AlarmService: return new AlarmManager();
				case ConnectivityService: return new Android.Net.ConnectivityManager();
				case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
				case NotificationService: return new NotificationManager();
				case TelephonyService: return new Android.Telephony.TelephonyManager();
				case VibratorService: return new Vibrator();
				case WindowService: return new Android.Views.WindowManager();
				default: return null;
			}
		}

		public virtual void StartActivity(Intent intent) { var d = Device; d.Ui.Post(() => d.Launch(intent, null, -1)); }
		public void StartService(Intent service) { Device.StartService(service); }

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
		/// <summary>
		/// Keeps neither argument, unlike Android's ComponentName, which records the package name
		/// and the class name.
		/// </summary>
		public ComponentName(Context context, Java.Lang.Class cls) { }
	}

	public class Intent : Java.Lang.Object
	{
		Bundle _extras;

		public Intent(string action) { Action = action; }
		public Intent(Context packageContext, Type type) { ComponentType = type; }

		internal Type ComponentType;
		public string Action { get; set; }
		public ActivityFlags Flags { get; set; }

		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

		Bundle E { get { return _extras ?? (_extras = new Bundle()); } }
		public Intent PutExtra(string name, string value) { E.Put(name, value); return this; }
		public Intent PutExtra(string name, bool value) { E.Put(name, value); return this; }
		public Intent PutExtra(string name, int value) { E.Put(name, value); return this; }
		public Intent PutExtras(Bundle extras) { E.PutAll(extras); return this; }
		public void RemoveExtra(string name) { if (_extras != null) _extras.Remove(name); }

		public string GetStringExtra(string name) { return _extras == null ? null : _extras.GetString(name); }
		public bool GetBooleanExtra(string name, bool defaultValue) { return _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue); }
		public int GetIntExtra(string name, int defaultValue) { return _extras == null ? defaultValue : _extras.GetInt(name, defaultValue); }

		// Intent.filterEquals: action and component, not the extras
		public bool FilterEquals(Intent other)
		{
			// Android's filterEquals also compares data, MIME type, package and categories, which
			// this Intent does not carry, so here two intents match on action and component alone.
			return other != null && Action == other.Action && ComponentType == other.ComponentType;
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Permission { get; set; }
	}

	public interface ISharedPreferences
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		bool GetBoolean(string key, bool defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		string GetString(string key, string defValue);
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor Clear();
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor Remove(string key);
		bool Commit();
	}
}

namespace StandIn
{
	using Android.Content;

	// One preferences file, kept in memory and written in Android's XML form on Commit.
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
					// Elements of other types, such as float or set, are skipped, so those keys
					// are missing here where Android would load them.
					case "boolean": _values[key] = v == "true"; break;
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
		public int GetInt(string key, int defValue) { return Get(key, defValue); }
		public long GetLong(string key, long defValue) { return Get(key, defValue); }
		public string GetString(string key, string defValue) { return Get(key, defValue); }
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
					else map.Add(new XElement(v is int ? "int" : v is long ? "long" : "boolean", name,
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
			public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
			public ISharedPreferencesEditor PutLong(string key, long value) { return Put(key, value); }
			public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
			public ISharedPreferencesEditor Remove(string key) { return Put(key, null); }

			public bool Commit()
			{
				lock (_prefs._values)
				{
					if (_clear) _prefs._values.Clear();
					foreach (var kv in _changes)
						if (kv.Value == null) _prefs._values.Remove(kv.Key); else _prefs._values[kv.Key] = kv.Value;
				}
				// A failed write throws out of Commit here, where Android's commit returns false;
				// otherwise this always returns true.
				_prefs.Write();
				return true;
			}
		}
	}
}

namespace Android.Content.Res
{
	public enum Orientation { Portrait = 1, Landscape = 2 }

	public class Configuration : Java.Lang.Object
	{
		public Orientation Orientation { get; set; }
	}

	public class Resources : Java.Lang.Object
	{
		readonly ResourceTable _table;
		internal Resources(ResourceTable table) { _table = table; }

		// The system's resources: the display of a portrait phone (landscape when turned).
		public static Resources System { get { return new Resources(null); } }
		public Android.Util.DisplayMetrics DisplayMetrics { get { return new Android.Util.DisplayMetrics(); } }
		public Configuration Configuration { get { return new Configuration { Orientation = Device.Current.Orientation }; } }

		public string GetString(int id) { return _table.GetString(id); }
		/// <summary>
		/// defPackage is ignored and the name is looked up only in the app's own table, where
		/// Android searches the given package.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage) { return _table.GetIdentifier(name, defType); }
	}

	public class ColorStateList : Java.Lang.Object
	{
		internal readonly Android.Graphics.Color Color;
		internal ColorStateList(Android.Graphics.Color color) { Color = color; }
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Portrait = 1, User = 2 }

	[Flags]
	public enum ConfigChanges { KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024 }
}
