// Stand-in for the Android platform: graphics, OS, util, text, network, telephony, media, web view, preferences, framework resources.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android
{
	// Framework resources the app names, with Android's public values.
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Content = 16908290, Empty = 16908292, Icon = 16908294, List = 16908298, TabContent = 16908305,
				TabHost = 16908306, Tabs = 16908307, Text1 = 16908308, Text2 = 16908309, Title = 16908310;
		}

		public sealed class Layout { public const int ActivityListItem = 17367040, SimpleListItem1 = 17367043; }
		public sealed class Color { public const int Transparent = 17170445; }
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager { public static void UpdateIdValues() { } }
}

namespace Android.Graphics
{
	public struct Color
	{
		static readonly Dictionary<string, uint> Names = new Dictionary<string, uint>
		{
			{ "Black", 0xFF000000 }, { "White", 0xFFFFFFFF }, { "Gray", 0xFF808080 }, { "DarkGray", 0xFFA9A9A9 }, { "LightGray", 0xFFD3D3D3 },
			{ "DimGray", 0xFF696969 }, { "LightSlateGray", 0xFF778899 }, { "Red", 0xFFFF0000 }, { "Transparent", 0x00000000 },
		};

		readonly uint _argb;
		public Color(int argb) { _argb = unchecked((uint)argb); }

		public static Color Rgb(int red, int green, int blue) { return Argb(255, red, green, blue); }
		public static Color Argb(int alpha, int red, int green, int blue) { return new Color(unchecked((int)((uint)alpha << 24 | (uint)red << 16 | (uint)green << 8 | (uint)blue))); }
		public int ToArgb() { return unchecked((int)_argb); }
		public static implicit operator int(Color c) { return c.ToArgb(); }

		public static Color Black { get { return Named("Black"); } }
		public static Color White { get { return Named("White"); } }
		public static Color Gray { get { return Named("Gray"); } }
		public static Color DarkGray { get { return Named("DarkGray"); } }
		public static Color LightGray { get { return Named("LightGray"); } }
		public static Color DimGray { get { return Named("DimGray"); } }
		public static Color LightSlateGray { get { return Named("LightSlateGray"); } }
		public static Color Red { get { return Named("Red"); } }
		public static Color Transparent { get { return Named("Transparent"); } }
		static Color Named(string name) { return new Color(unchecked((int)Names[name])); }

		public override string ToString()
		{
			var argb = _argb;
			var name = Names.FirstOrDefault(kv => kv.Value == argb).Key;
			return name ?? "#" + _argb.ToString("X8");
		}
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode : Java.Lang.Object
		{
			Mode() { }
			public static readonly Mode Multiply = new Mode(), SrcAtop = new Mode(), SrcIn = new Mode();
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		internal readonly byte[] Data;
		internal Bitmap(byte[] data) { Data = data; }
	}

	public static class BitmapFactory
	{
		// Keeps the encoded image; nothing draws it.
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			var copy = new byte[length];
			Array.Copy(data, offset, copy, 0, length);
			return new Bitmap(copy);
		}
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		public static Typeface Default { get { return new Typeface(); } }
	}
}

namespace Android.Graphics.Drawables
{
	// A drawable resource, known by its Resource.Drawable name.
	public class Drawable : Java.Lang.Object
	{
		internal readonly string Name;
		protected Drawable() { }
		internal Drawable(int resId) { var d = StandIn.Device.Current; Name = d == null ? null : d.Res.Name(resId, "drawable"); }
	}

	public class GradientDrawable : Drawable
	{
		public enum Orientation { TopBottom = 0, BottomTop = 1, LeftRight = 2, RightLeft = 3 }
		public GradientDrawable(Orientation orientation, int[] colors) { }
		public void SetCornerRadius(float radius) { }
		public void SetStroke(int width, Android.Graphics.Color color) { }
	}
}

namespace Android.OS
{
	public enum BuildVersionCodes { Base = 1, Honeycomb = 11, IceCreamSandwich = 14, JellyBean = 16, Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26 }

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.O; } }
			public static string Release { get { return "8.0.0"; } }
		}
	}

	public interface IBinder { }
	public class Binder : Java.Lang.Object, IBinder { }

	public static class SystemClock
	{
		static readonly System.Diagnostics.Stopwatch Since = System.Diagnostics.Stopwatch.StartNew();
		public static long ElapsedRealtime() { return Since.ElapsedMilliseconds; }
		public static long UptimeMillis() { return Since.ElapsedMilliseconds; }
	}

	// Posts to the UI thread's looper.
	public class Handler : Java.Lang.Object
	{
		public bool Post(Action action) { StandIn.Device.Current.Ui.Post(action, 0, action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { StandIn.Device.Current.Ui.Post(action, delayMillis, action); return true; }
		public void RemoveCallbacks(Action action) { StandIn.Device.Current.Ui.RemoveCallbacks(action); }
	}

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> _map = new Dictionary<string, object>();

		internal void Put(string key, object value) { _map[key] = value; }
		internal T Get<T>(string key, T defaultValue) { object v; return _map.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public void PutString(string key, string value) { Put(key, value); }
		public void PutInt(string key, int value) { Put(key, value); }
		public void PutLong(string key, long value) { Put(key, value); }
		public void PutBoolean(string key, bool value) { Put(key, value); }
		public void PutAll(Bundle bundle) { foreach (var kv in bundle._map) _map[kv.Key] = kv.Value; }
		public string GetString(string key) { return Get<string>(key, null); }
		public string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public int GetInt(string key) { return Get(key, 0); }
		public int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public long GetLong(string key, long defaultValue) { return Get(key, defaultValue); }
		public bool GetBoolean(string key) { return Get(key, false); }
		public bool GetBoolean(string key, bool defaultValue) { return Get(key, defaultValue); }
		public bool ContainsKey(string key) { return _map.ContainsKey(key); }
		public void Remove(string key) { _map.Remove(key); }
		public ICollection<string> KeySet() { return _map.Keys.ToList(); }
		public int Size() { return _map.Count; }
		public bool IsEmpty { get { return _map.Count == 0; } }
	}

	// Vibrates nothing: the device records each pattern.
	public class Vibrator : Java.Lang.Object
	{
		public bool HasVibrator { get { return true; } }
		public void Vibrate(long milliseconds) { Record(new[] { 0, milliseconds }); }
		public void Vibrate(long[] pattern, int repeat) { Record(pattern); }
		public void Cancel() { }

		static void Record(long[] pattern)
		{
			var list = StandIn.Device.Current.Vibrations;
			lock (list) list.Add(pattern);
		}
	}
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	// A portrait phone: 1080x1920 pixels at 440 dpi (about five inches).
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get { return 1080; } }
		public int HeightPixels { get { return 1920; } }
		public float Xdpi { get { return 440f; } }
		public float Ydpi { get { return 440f; } }
		public float Density { get { return 2.75f; } }
	}

	// The device's log: the file logcat.txt in its data folder.
	public static class Log
	{
		static int Write(string level, string tag, string msg)
		{
			var d = StandIn.Device.Current;
			if (d != null) d.Log(level, tag, msg);
			return 0;
		}

		public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }
		public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
		public static int Info(string tag, string msg) { return Write("I", tag, msg); }
		public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, TextVariationUri = 16, TextVariationEmailAddress = 32,
		TextVariationPassword = 128, TextVariationVisiblePassword = 144, TextFlagMultiLine = 131072,
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; private set; }
		public int Start { get; private set; }
		public int BeforeCount { get; private set; }
		public int AfterCount { get; private set; }
	}

	public class AfterTextChangedEventArgs : EventArgs { }
}

namespace Android.Text.Format
{
	public static class DateFormat
	{
		public static bool Is24HourFormat(Context context) { return true; }
	}
}

namespace Android.Net
{
	public abstract class Uri : Java.Lang.Object
	{
		public static Uri Parse(string uriString) { return new StringUri(uriString); }

		class StringUri : Uri
		{
			readonly string _s;
			public StringUri(string s) { _s = s; }
			public override string ToString() { return _s; }
		}

		public override bool Equals(object o) { return o is Uri && o.ToString() == ToString(); }
		public override int GetHashCode() { return ToString().GetHashCode(); }
	}

	public enum ConnectivityType { Mobile = 0, Wifi = 1 }

	// The phone is online over wifi.
	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo { get { return new NetworkInfo(); } }
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get { return true; } }
		public bool IsConnectedOrConnecting { get { return true; } }
		public ConnectivityType Type { get { return ConnectivityType.Wifi; } }
	}
}

namespace Android.Telephony
{
	public class TelephonyManager : Java.Lang.Object
	{
		public string Imei { get { return StandIn.Device.Current.Imei; } }
		public string DeviceId { get { return StandIn.Device.Current.Imei; } }
	}
}

namespace Android.Database
{
	public interface ICursor
	{
		int Count { get; }
		int Position { get; }
		bool IsAfterLast { get; }
		bool MoveToFirst();
		bool MoveToNext();
		bool MoveToPosition(int position);
		void Close();
	}
}

namespace Android.Media
{
	public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

	// The phone's notification sounds.
	public class RingtoneManager : Java.Lang.Object
	{
		static readonly string[] Titles = { "Chime", "Bell", "Ping", "Pop" };
		const string Media = "content://media/internal/audio/media/", Default = "content://settings/system/notification_sound";

		public RingtoneManager(Context context) { }
		public void SetType(RingtoneType type) { }
		public Android.Database.ICursor Cursor { get { return new ListCursor(Titles.Length); } }
		public Android.Net.Uri GetRingtoneUri(int position) { return Android.Net.Uri.Parse(Media + (position + 1)); }
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) { return Android.Net.Uri.Parse(Default); }

		public static Ringtone GetRingtone(Context context, Android.Net.Uri ringtoneUri)
		{
			string s = ringtoneUri.ToString();
			int n;
			if (s == Default) return new Ringtone("Default (" + Titles[0] + ")");
			if (s.StartsWith(Media) && int.TryParse(s.Substring(Media.Length), out n) && n >= 1 && n <= Titles.Length) return new Ringtone(Titles[n - 1]);
			return null;
		}

		class ListCursor : Android.Database.ICursor
		{
			public ListCursor(int count) { Count = count; Position = -1; }
			public int Count { get; private set; }
			public int Position { get; private set; }
			public bool IsAfterLast { get { return Count == 0 || Position >= Count; } }
			public bool MoveToFirst() { return MoveToPosition(0); }
			public bool MoveToNext() { return MoveToPosition(Position + 1); }
			public bool MoveToPosition(int position) { Position = Math.Max(-1, Math.Min(position, Count)); return Position >= 0 && Position < Count; }
			public void Close() { }
		}
	}

	public class Ringtone : Java.Lang.Object
	{
		readonly string _title;
		internal Ringtone(string title) { _title = title; }
		public string GetTitle(Context context) { return _title; }
		public bool IsPlaying { get; private set; }
		public void Play() { IsPlaying = true; }
		public void Stop() { IsPlaying = false; }
	}
}

namespace Android.Webkit
{
	// Not a renderer: it keeps the address it was asked to load.
	public class WebView : View
	{
		public WebView(Context context) : base(context) { Settings = new WebSettings(); }
		public string Url { get; private set; }
		public WebSettings Settings { get; private set; }
		public void LoadUrl(string url) { Url = url; }
		public void SetWebViewClient(WebViewClient client) { }
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
	}

	public class WebViewClient : Java.Lang.Object { }

	public class CookieManager : Java.Lang.Object
	{
		public static CookieManager Instance { get { return new CookieManager(); } }
		static Dictionary<string, Dictionary<string, string>> Jar { get { return StandIn.Device.Current.WebCookies; } }

		public void SetAcceptCookie(bool accept) { }

		public void SetCookie(string url, string value)
		{
			string pair = value.Split(';')[0];
			int eq = pair.IndexOf('=');
			if (eq <= 0) return;
			lock (Jar)
			{
				Dictionary<string, string> cookies;
				string host = new System.Uri(url).Host;
				if (!Jar.TryGetValue(host, out cookies)) Jar[host] = cookies = new Dictionary<string, string>();
				cookies[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
			}
		}

		public string GetCookie(string url)
		{
			lock (Jar)
			{
				Dictionary<string, string> cookies;
				return Jar.TryGetValue(new System.Uri(url).Host, out cookies) && cookies.Count > 0 ? string.Join("; ", cookies.Select(kv => kv.Key + "=" + kv.Value)) : null;
			}
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences(Context context)
		{
			var d = StandIn.Device.Current;
			return d.GetPrefs(d.Res.PackageName + "_preferences");
		}
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult { public const int Success = 0, ServiceMissing = 1; }

	// Play services are on this phone.
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get { return new GoogleApiAvailability(); } }
		public int IsGooglePlayServicesAvailable(Context context) { return ConnectionResult.Success; }
		public bool IsUserResolvableError(int errorCode) { return false; }
		public string GetErrorString(int errorCode) { return errorCode == ConnectionResult.Success ? "SUCCESS" : "SERVICE_MISSING"; }
	}
}

namespace Firebase.Iid
{
	public class FirebaseInstanceId : Java.Lang.Object
	{
		public static FirebaseInstanceId Instance { get { return new FirebaseInstanceId(); } }
		// Made once by the device and kept in its data folder.
		public string Token { get { return StandIn.Device.Current.FirebaseToken(); } }
	}

	public class FirebaseInstanceIdService : Service
	{
		public virtual void OnTokenRefresh() { }
		public override Android.OS.IBinder OnBind(Intent intent) { return null; }
	}
}

namespace Firebase.Messaging
{
	public class RemoteMessage : Java.Lang.Object
	{
		internal RemoteMessage(IDictionary<string, string> data)
		{
			Data = new Dictionary<string, string>(data);
			string from;
			From = data.TryGetValue("from", out from) ? from : "stand-in";
		}

		public IDictionary<string, string> Data { get; private set; }
		public string From { get; private set; }
	}

	public class FirebaseMessagingService : Service
	{
		public virtual void OnMessageReceived(RemoteMessage message) { }
		public override Android.OS.IBinder OnBind(Intent intent) { return null; }
	}
}

namespace Org.Json
{
	// Only imported by the app (ViewControllerLogin names the namespace); nothing of it is used.
	public class JSONObject : Java.Lang.Object { }
}
