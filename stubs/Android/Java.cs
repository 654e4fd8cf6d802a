// Stand-in for the Android platform: the Java runtime types (java.lang, java.io, java.util, java.text, java.net) the app uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Runtime;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) { }

		public IntPtr Handle { get { return IntPtr.Zero; } }
		public void Dispose() { }

		public static implicit operator Object(string value) { return value == null ? null : new String(value); }
		public static implicit operator Object(int value) { return new Boxed(value); }
		public static implicit operator Object(long value) { return new Boxed(value); }
		public static implicit operator Object(bool value) { return new Boxed(value); }
		public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }
	}

	// java.lang.Integer, Long, Boolean ... behind the implicit conversions
	class Boxed : Object
	{
		internal readonly object Value;
		public Boxed(object value) { Value = value; }
		public override string ToString() { return Convert.ToString(Value, CultureInfo.InvariantCulture); }
		public override bool Equals(object o) { var b = o as Boxed; return b != null ? Value.Equals(b.Value) : Value.Equals(o); }
		public override int GetHashCode() { return Value.GetHashCode(); }
	}

	public sealed class String : Object
	{
		readonly string _value;
		public String(string value) { _value = value ?? ""; }
		public override string ToString() { return _value; }
		// java.lang.String equals another string of the same characters, wrapped or not
		public override bool Equals(object o) { return o != null && (o is String || o is string) && o.ToString() == _value; }
		public override int GetHashCode() { return _value.GetHashCode(); }
	}

	public sealed class Class : Object
	{
		internal readonly Type Type;
		Class(Type type) { Type = type; }
		public static Class FromType(Type type) { return new Class(type); }
		public string Name { get { return Type.FullName; } }
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		public static void Gc() { GC.Collect(); }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string _path;
		public File(string path) { _path = path; }
		public File(File dir, string name) { _path = System.IO.Path.Combine(dir._path, name); }

		public string Path { get { return _path; } }
		public string AbsolutePath { get { return System.IO.Path.GetFullPath(_path); } }
		public string Name { get { return System.IO.Path.GetFileName(_path); } }
		public bool IsDirectory { get { return System.IO.Directory.Exists(_path); } }
		public bool IsFile { get { return System.IO.File.Exists(_path); } }
		public bool Exists() { return IsDirectory || IsFile; }
		public bool Mkdirs() { if (Exists()) return false; System.IO.Directory.CreateDirectory(_path); return true; }

		public string[] List()
		{
			if (!IsDirectory) return null;
			return System.IO.Directory.GetFileSystemEntries(_path).Select(System.IO.Path.GetFileName).ToArray();
		}

		// like java.io.File.delete: a directory only when empty
		public bool Delete()
		{
			try
			{
				if (IsDirectory) System.IO.Directory.Delete(_path, false);
				else if (IsFile) System.IO.File.Delete(_path);
				else return false;
				return true;
			}
			catch (Exception) { return false; }
		}

		public override string ToString() { return _path; }
	}
}

namespace Java.Util
{
	public class Vector : Java.Lang.Object, System.Collections.IEnumerable
	{
		readonly List<Java.Lang.Object> _items = new List<Java.Lang.Object>();
		public bool Add(Java.Lang.Object item) { _items.Add(item); return true; }
		public void Add(int index, Java.Lang.Object item) { _items.Insert(index, item); }
		public Java.Lang.Object ElementAt(int index) { return _items[index]; }
		public Java.Lang.Object Get(int index) { return _items[index]; }
		public int Size() { return _items.Count; }
		public bool IsEmpty { get { return _items.Count == 0; } }
		public bool Contains(Java.Lang.Object item) { return IndexOf(item) >= 0; }
		public int IndexOf(Java.Lang.Object item) { return _items.FindIndex(x => Equals(x, item)); }
		public bool Remove(Java.Lang.Object item) { int i = IndexOf(item); if (i < 0) return false; _items.RemoveAt(i); return true; }
		public Java.Lang.Object Remove(int index) { var x = _items[index]; _items.RemoveAt(index); return x; }
		public void Clear() { _items.Clear(); }
		public System.Collections.IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
	}

	public class Locale : Java.Lang.Object
	{
		readonly CultureInfo _culture;
		Locale(CultureInfo culture) { _culture = culture; }
		public static Locale Default { get { return new Locale(CultureInfo.CurrentCulture); } }
		public string Language { get { return _culture.TwoLetterISOLanguageName == "iv" ? "en" : _culture.TwoLetterISOLanguageName; } }
		public string Country { get { try { return new RegionInfo(_culture.Name).TwoLetterISORegionName; } catch (Exception) { return ""; } } }
		public override string ToString() { return Country == "" ? Language : Language + "_" + Country; }
	}

	public class Date : Java.Lang.Object
	{
		public Date() : this(Java.Lang.JavaSystem.CurrentTimeMillis()) { }
		public Date(long time) { Time = time; }
		public long Time { get; set; }
		internal DateTime Local { get { return DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime; } }
	}

	public enum CalendarField { Year = 1, Month = 2, DayOfMonth = 5, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14 }

	// java.util.Calendar in the device's default time zone
	public class Calendar : Java.Lang.Object
	{
		DateTime _local = DateTime.Now;

		public static Calendar Instance { get { return new Calendar(); } }

		public long TimeInMillis
		{
			get { return new DateTimeOffset(_local).ToUnixTimeMilliseconds(); }
			set { _local = DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime; }
		}

		public Date Time { get { return new Date(TimeInMillis); } set { TimeInMillis = value.Time; } }

		public int Get(CalendarField field)
		{
			switch (field)
			{
				case CalendarField.Year: return _local.Year;
				case CalendarField.Month: return _local.Month - 1;
				case CalendarField.DayOfMonth: return _local.Day;
				case CalendarField.HourOfDay: return _local.Hour;
				case CalendarField.Minute: return _local.Minute;
				case CalendarField.Second: return _local.Second;
				default: return _local.Millisecond;
			}
		}

		public void Set(CalendarField field, int value)
		{
			var d = _local;
			switch (field)
			{
				case CalendarField.Year: d = d.AddYears(value - d.Year); break;
				case CalendarField.Month: d = d.AddMonths(value - (d.Month - 1)); break;
				case CalendarField.DayOfMonth: d = d.AddDays(value - d.Day); break;
				case CalendarField.HourOfDay: d = d.AddHours(value - d.Hour); break;
				case CalendarField.Minute: d = d.AddMinutes(value - d.Minute); break;
				case CalendarField.Second: d = d.AddSeconds(value - d.Second); break;
				default: d = d.AddMilliseconds(value - d.Millisecond); break;
			}
			_local = d;
		}

		// month is 0-based as in Java; the milliseconds are kept
		public void Set(int year, int month, int day, int hourOfDay, int minute, int second)
		{
			_local = new DateTime(year, 1, 1, 0, 0, 0, _local.Millisecond, DateTimeKind.Local)
				.AddMonths(month).AddDays(day - 1).AddHours(hourOfDay).AddMinutes(minute).AddSeconds(second);
		}
	}
}

namespace Java.Text
{
	public class SimpleDateFormat : Java.Lang.Object
	{
		readonly string _pattern;
		public SimpleDateFormat(string pattern) { _pattern = pattern; }

		public string Format(Java.Util.Date date)
		{
			return date.Local.ToString(NetPattern(_pattern), CultureInfo.CurrentCulture);
		}

		// Java letters that .NET spells differently; quoted text is kept as it is
		static string NetPattern(string p)
		{
			var sb = new System.Text.StringBuilder();
			bool quoted = false;
			for (int i = 0; i < p.Length; i++)
			{
				char c = p[i];
				if (c == '\'') { quoted = !quoted; sb.Append(c); continue; }
				if (quoted) { sb.Append(c); continue; }
				int n = 1;
				while (i + n < p.Length && p[i + n] == c) n++;
				string run = p.Substring(i, n);
				switch (c)
				{
					case 'a': sb.Append("tt"); break;
					case 'E': sb.Append(n >= 4 ? "dddd" : "ddd"); break;
					case 'S': sb.Append(new string('f', Math.Min(n, 7))); break;
					case 'Z': sb.Append("zzz"); break;
					default: sb.Append(run); break;
				}
				i += n - 1;
			}
			return sb.ToString();
		}
	}
}

namespace Java.Net
{
	public class URI : Java.Lang.Object
	{
		readonly string _uri;
		public URI(string uri) { _uri = uri; }
		public string Host { get { return new Uri(_uri).Host; } }
		public override string ToString() { return _uri; }
	}

	public class HttpCookie : Java.Lang.Object
	{
		public HttpCookie(string name, string value) { Name = name; Value = value; }
		public string Name { get; private set; }
		public string Value { get; set; }
		public string Domain { get; set; }
		public string Path { get; set; }
		public bool Secure { get; set; }
		public int Version { get; set; }
		public override string ToString() { return Name + "=" + Value; }
	}

	public interface ICookieStore
	{
		void Add(URI uri, HttpCookie cookie);
		IList<HttpCookie> Cookies { get; }
		IList<HttpCookie> Get(URI uri);
		bool RemoveAll();
	}

	public class CookieManager : Java.Lang.Object
	{
		readonly Store _store = new Store();
		public ICookieStore CookieStore { get { return _store; } }

		class Store : ICookieStore
		{
			readonly List<KeyValuePair<string, HttpCookie>> _cookies = new List<KeyValuePair<string, HttpCookie>>();

			public void Add(URI uri, HttpCookie cookie)
			{
				lock (_cookies)
				{
					_cookies.RemoveAll(c => c.Value.Name == cookie.Name && c.Value.Domain == cookie.Domain && c.Value.Path == cookie.Path);
					_cookies.Add(new KeyValuePair<string, HttpCookie>(uri == null ? null : uri.Host, cookie));
				}
			}

			public IList<HttpCookie> Cookies { get { lock (_cookies) return _cookies.Select(c => c.Value).ToList(); } }

			public IList<HttpCookie> Get(URI uri)
			{
				lock (_cookies) return _cookies.Where(c => c.Key == null || c.Key == uri.Host).Select(c => c.Value).ToList();
			}

			public bool RemoveAll() { lock (_cookies) { bool any = _cookies.Count > 0; _cookies.Clear(); return any; } }
		}
	}
}
