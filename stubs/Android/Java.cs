// Stand-in for the Android platform: the Java runtime types (java.lang, java.io, java.util, java.text, java.net) the app uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Runtime;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0 }
}

namespace Java.Lang
{
	public class Object
	{
		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) { }

		public static implicit operator Object(string value) { return value == null ? null : new String(value); }
		public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }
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
		/// <summary>
		/// The type is ignored, so every Class made here is alike, unlike Java.Lang.Class.FromType,
		/// which gives the class of that type.
		/// </summary>
		public static Class FromType(Type type) { return new Class(); }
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

		public string AbsolutePath { get { return System.IO.Path.GetFullPath(_path); } }
		public bool IsDirectory { get { return System.IO.Directory.Exists(_path); } }
		public bool IsFile { get { return System.IO.File.Exists(_path); } }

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
	}
}

namespace Java.Util
{
	public class Vector : Java.Lang.Object, System.Collections.IEnumerable
	{
		readonly List<Java.Lang.Object> _items = new List<Java.Lang.Object>();
		public bool Add(Java.Lang.Object item) { _items.Add(item); return true; }
		/// <summary>
		/// An index out of range throws .NET's ArgumentOutOfRangeException, not Java's
		/// ArrayIndexOutOfBoundsException.
		/// </summary>
		public Java.Lang.Object ElementAt(int index) { return _items[index]; }
		public int Size() { return _items.Count; }
		public System.Collections.IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
	}

	public class Locale : Java.Lang.Object
	{
		readonly CultureInfo _culture;
		Locale(CultureInfo culture) { _culture = culture; }
		public static Locale Default { get { return new Locale(CultureInfo.CurrentCulture); } }
		/// <summary>
		/// The invariant culture reports "iv", a language code Java's default locale never gives,
		/// so it is read as English.
		/// </summary>
		public string Language { get { return _culture.TwoLetterISOLanguageName == "iv" ? "en" : _culture.TwoLetterISOLanguageName; } }
	}

	public class Date : Java.Lang.Object
	{
		public Date(long time) { Time = time; }
		public long Time { get; set; }
		internal DateTime Local { get { return DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime; } }
	}

	public enum CalendarField { Millisecond = 14 }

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

		public Date Time { get { return new Date(TimeInMillis); } }

		// The app sets only the milliseconds this way.
		public void Set(CalendarField field, int value) { _local = _local.AddMilliseconds(value - _local.Millisecond); }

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

		// The letters y, M, d, H, m and s mean the same in .NET's patterns.
		public string Format(Java.Util.Date date) { return date.Local.ToString(_pattern, CultureInfo.CurrentCulture); }
	}
}

namespace Java.Net
{
	public class URI : Java.Lang.Object
	{
		/// <summary>
		/// Neither keeps nor checks the string, unlike java.net.URI, which throws
		/// URISyntaxException for a malformed one.
		/// </summary>
		public URI(string uri) { }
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
	}

	public interface ICookieStore
	{
		void Add(URI uri, HttpCookie cookie);
		IList<HttpCookie> Cookies { get; }
	}

	public class CookieManager : Java.Lang.Object
	{
		readonly Store _store = new Store();
		public ICookieStore CookieStore { get { return _store; } }

		// A cookie replaces the one of the same name, domain and path.
		class Store : ICookieStore
		{
			readonly List<HttpCookie> _cookies = new List<HttpCookie>();

			public void Add(URI uri, HttpCookie cookie)
			{
				lock (_cookies)
				{
					_cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
					_cookies.Add(cookie);
				}
			}

			public IList<HttpCookie> Cookies { get { lock (_cookies) return _cookies.ToList(); } }
		}
	}
}
