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
			public const int Icon = 16908294, TabContent = 16908305, TabHost = 16908306, Tabs = 16908307, Text1 = 16908308, Title = 16908310;
		}

		public sealed class Layout { public const int ActivityListItem = 17367040; }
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
			{ "White", 0xFFFFFFFF }, { "Gray", 0xFF808080 }, { "LightGray", 0xFFD3D3D3 }, { "DimGray", 0xFF696969 }, { "LightSlateGray", 0xFF778899 },
		};

		readonly uint _argb;
		public Color(int argb) { _argb = unchecked((uint)argb); }

		public static Color Rgb(int red, int green, int blue) { return Argb(255, red, green, blue); }
		public static Color Argb(int alpha, int red, int green, int blue) { return new Color(unchecked((int)((uint)alpha << 24 | (uint)red << 16 | (uint)green << 8 | (uint)blue))); }
		public int ToArgb() { return unchecked((int)_argb); }

		public static Color White { get { return Named("White"); } }
		public static Color Gray { get { return Named("Gray"); } }
		public static Color LightGray { get { return Named("LightGray"); } }
		public static Color DimGray { get { return Named("DimGray"); } }
		public static Color LightSlateGray { get { return Named("LightSlateGray"); } }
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
			public static readonly Mode Multiply = new Mode();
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
			// Any bytes give a Bitmap here, where Android's DecodeByteArray returns null for data
			// it cannot decode.
			var copy = new byte[length];
			Array.Copy(data, offset, copy, 0, length);
			return new Bitmap(copy);
		}
	}

	public enum TypefaceStyle { Italic = 2 }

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
		public enum Orientation { TopBottom = 0 }
		public GradientDrawable(Orientation orientation, int[] colors) { }
		public void SetCornerRadius(float radius) { }
		public void SetStroke(int width, Android.Graphics.Color color) { }
	}
}

namespace Android.OS
{
	public enum BuildVersionCodes { Honeycomb = 11, O = 26 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Always API level 26, whatever the host runs, so every version check takes its Oreo
			/// branch.
			/// </summary>
			public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.O; } }
		}
	}

	public interface IBinder { }
	public class Binder : Java.Lang.Object, IBinder { }

	public static class SystemClock
	{
		/// <summary>
		/// Starts on first use of SystemClock, not at boot, and both calls read the same clock;
		/// Android's UptimeMillis stops during deep sleep, this one does not.
		/// </summary>
		static readonly System.Diagnostics.Stopwatch Since = System.Diagnostics.Stopwatch.StartNew();
		public static long ElapsedRealtime() { return Since.ElapsedMilliseconds; }
		public static long UptimeMillis() { return Since.ElapsedMilliseconds; }
	}

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> _map = new Dictionary<string, object>();

		internal void Put(string key, object value) { _map[key] = value; }
		internal T Get<T>(string key, T defaultValue) { object v; return _map.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public void PutString(string key, string value) { Put(key, value); }
		public void PutInt(string key, int value) { Put(key, value); }
		public void PutBoolean(string key, bool value) { Put(key, value); }
		public void PutAll(Bundle bundle) { foreach (var kv in bundle._map) _map[kv.Key] = kv.Value; }
		public string GetString(string key) { return Get<string>(key, null); }
		public int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public bool GetBoolean(string key, bool defaultValue) { return Get(key, defaultValue); }
		public void Remove(string key) { _map.Remove(key); }
	}

	// Vibrates nothing: the device records each pattern.
	public class Vibrator : Java.Lang.Object
	{
		public void Cancel() { }

		public void Vibrate(long[] pattern, int repeat)
		{
			var list = StandIn.Device.Current.Vibrations;
			lock (list) list.Add(pattern);
		}
	}
}

namespace Android.Util
{
	public enum ComplexUnitType { Sp = 2 }

	// A portrait phone: 1080x1920 pixels at 440 dpi (about five inches).
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get { return 1080; } }
		public int HeightPixels { get { return 1920; } }
		public float Xdpi { get { return 440f; } }
		public float Ydpi { get { return 440f; } }
	}

	// The device's log: the file logcat.txt in its data folder.
	public static class Log
	{
		public static int Debug(string tag, string msg)
		{
			var d = StandIn.Device.Current;
			if (d != null) d.Log("D", tag, msg);
			return 0;
		}
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes { ClassText = 1, TextVariationPassword = 128, TextVariationVisiblePassword = 144 }
}

namespace Android.Text.Format
{
	public static class DateFormat
	{
		/// <summary>
		/// Always true here, where Android follows the user's clock setting.
		/// </summary>
		public static bool Is24HourFormat(Context context) { return true; }
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string _s;
		Uri(string s) { _s = s; }
		public static Uri Parse(string uriString) { return new Uri(uriString); }
		public override string ToString() { return _s; }
		public override bool Equals(object o) { return o is Uri && o.ToString() == _s; }
		public override int GetHashCode() { return _s.GetHashCode(); }
	}

	// The phone is online.
	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo { get { return new NetworkInfo(); } }
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get { return true; } }
	}
}

namespace Android.Telephony
{
	public class TelephonyManager : Java.Lang.Object
	{
		public string Imei { get { return StandIn.Device.Current.Imei; } }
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
		void Close();
	}
}

namespace Android.Media
{
	public enum RingtoneType { Notification = 2 }

	// The phone's notification sounds.
	public class RingtoneManager : Java.Lang.Object
	{
		static readonly string[] Titles = { "Chime", "Bell", "Ping", "Pop" };
		const string Media = "content://media/internal/audio/media/", Default = "content://settings/system/notification_sound";

		public RingtoneManager(Context context) { }
		public void SetType(RingtoneType type) { }
		public Android.Database.ICursor Cursor { get { return new ListCursor(); } }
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

		// Over the titles; it starts before the first row.
		class ListCursor : Android.Database.ICursor
		{
			public int Count { get { return Titles.Length; } }
			public int Position { get; private set; } = -1;
			public bool IsAfterLast { get { return Position >= Count; } }
			public bool MoveToFirst() { Position = 0; return true; }
			public bool MoveToNext() { if (Position < Count) Position++; return Position < Count; }
			public void Close() { }
		}
	}

	public class Ringtone : Java.Lang.Object
	{
		readonly string _title;
		internal Ringtone(string title) { _title = title; }
		public string GetTitle(Context context) { return _title; }
		/// <summary>
		/// Play and Stop make no sound and change no state.
		/// </summary>
		public void Play() { }
		public void Stop() { }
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
		/// <summary>
		/// The client is dropped, so it gets no page callbacks.
		/// </summary>
		public void SetWebViewClient(WebViewClient client) { }
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
	}

	public class WebViewClient : Java.Lang.Object { }

	// Nothing renders the page here, so nothing reads the cookies it is given.
	public class CookieManager : Java.Lang.Object
	{
		public static CookieManager Instance { get { return new CookieManager(); } }
		public void SetAcceptCookie(bool accept) { }
		public void SetCookie(string url, string value) { }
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
	public static class ConnectionResult { public const int Success = 0; }

	// Play services are on this phone.
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get { return new GoogleApiAvailability(); } }
		public int IsGooglePlayServicesAvailable(Context context) { return ConnectionResult.Success; }
		public bool IsUserResolvableError(int errorCode) { return false; }
		/// <summary>
		/// Every code other than success gives SERVICE_MISSING, where Android names each code by
		/// its own meaning.
		/// </summary>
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
		/// <summary>
		/// Never set here, so From is always null.
		/// </summary>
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
