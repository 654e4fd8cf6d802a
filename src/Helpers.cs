/*
 * Static helpers for the app's screens: deep copying, cookie conversion, culture and device
 * queries, network polling, Java time conversion, cache deletion, ringtone lookup, soft-keyboard
 * control, and XML round-tripping of notification and device-identifier objects. No member keeps
 * state. Each call works from its arguments or from Android system services, reached through
 * Application.Context or the context passed in. Several methods swallow exceptions and return a
 * fallback (false, null, an empty string or the default value) instead of throwing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Net;
using System.Threading;
using Android.Webkit;
using Java.Text;
using talvevik.jalratix.mobile.android.DataSource;
using static talvevik.jalratix.mobile.android.DataSource.AndroidDeviceIdentifier;
using talvevik.jalratix.mobile.android.Screensactions;
using Android.Net;
using Android.Content;
using Android.App;
using Android.Media;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Content.Res;


namespace talvevik.jalratix.mobile.android
{
	public class Helpers
	{
	    /// <summary>
	    /// Deep-copies obj by writing it with BinaryFormatter into a memory stream and reading it
	    /// back, so the whole object graph must be serializable by that formatter or the call
	    /// throws.
	    /// </summary>
	    public static T UniversalClone<T>(T obj)
	    {
	        using (var stream = new MemoryStream())
	        {
	            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
	            formatter.Serialize(stream, obj);
	            // Rewinding is required because Serialize leaves the position at the end, where
	            // Deserialize would find no data.
	            stream.Seek(0, SeekOrigin.Begin);
	            return (T) formatter.Deserialize(stream);
	        }
	    }


		/// <summary>
		/// The constructor receives the cookie's ToString text, but the initializer then replaces
		/// Value with cookie.Value and copies the domain, path, secure flag and version.
		/// </summary>
		public static Java.Net.HttpCookie ConvertCookie(Cookie cookie)
		{
			return new Java.Net.HttpCookie(cookie.Name, cookie.ToString())
			{
				Domain = cookie.Domain,
				Path = cookie.Path,
				Secure = cookie.Secure,
				Value = cookie.Value,
				Version = cookie.Version
			};
		}

		public static System.Globalization.CultureInfo GetCurrentCulture()
		{
			var culture = System.Globalization.CultureInfo.CurrentUICulture;

			// falls die Lokalisation für zB Chinesisch auf dem Gerät eingestellt ist, 
			// und als culture CurrentUICulture geliefert wird (wahrscheinlich in den Settings vergessen, ihre Sprache einzustellen)
			if (Java.Util.Locale.Default.Language.Length > 0)
			{
				try
				{
					culture = System.Globalization.CultureInfo.CreateSpecificCulture(Java.Util.Locale.Default.Language);
				}
				catch { }
			}
			return culture;
		}

		public static bool isTablet()
		{
			try
			{
				// The tablet test is a physical diagonal of at least 6 inches, from pixels divided
				// by dpi. For example, 1080 x 1920 at 420 dpi gives about 2.57 x 4.57 inches and a
				// diagonal near 5.24, so false; any exception also gives false.
				DisplayMetrics metrics = Resources.System.DisplayMetrics;
				float widthInches = metrics.WidthPixels / metrics.Xdpi;
				float heightInches = metrics.HeightPixels / metrics.Ydpi;
				double screenInches = System.Math.Sqrt(System.Math.Pow(widthInches, 2) + System.Math.Pow(heightInches, 2));
				return screenInches >= 6;
			}
			catch
			{
				return false;
			}
		}

		public static bool IsNetworkOnline()
		{
			try
			{
				// Online only when an active network exists and reports itself connected; a
				// missing service or any exception gives false.
				var activeConnection = ((ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
				if ((activeConnection != null) && activeConnection.IsConnected)
				{
					return true;
				}
			}
			catch { }
			return false;
		}

		/// <summary>
		/// Wartet bis das Netzwerk verfügbar ist.
		/// </summary>
		/// <param name="timeoutMSec">Timeout in Millisekunden. Default ist unendlich.</param>
		/// <returns>False wenn das Timeout überschritten wird.</returns>
		public static bool WaitNetworkOnline(int timeoutMSec = -1)
		{
			// Polls IsNetworkOnline every 500 ms, always at least once. With timeoutMSec 1200,
			// checks run near 0, 500 and 1000 ms and the loop ends at about 1500 ms with false. A
			// negative value other than -1 allows only the first check.
			var watch = new System.Diagnostics.Stopwatch();
			watch.Start();

			do
			{
				if (IsNetworkOnline())
				{
					return true;
				}

				System.Threading.Thread.Sleep(500);

			} while (timeoutMSec == -1 || watch.ElapsedMilliseconds < timeoutMSec);

			return false;
		}

        public static long GetCurrentTime()
        {
            return Java.Lang.JavaSystem.CurrentTimeMillis();
        }

		public static string GetDate(long milliSeconds, string dateFormat)
		{
			// Create a DateFormatter object for displaying date in specified format.
			SimpleDateFormat formatter = new SimpleDateFormat(dateFormat);    

			// Create a calendar object that will convert the date and time value in milliseconds to date.      
			Java.Util.Calendar calendar = Java.Util.Calendar.Instance;
			calendar.TimeInMillis = milliSeconds;
			return formatter.Format(calendar.Time);
		}

		public static long GetDateTimeToLong(System.DateTime dateTime)
		{
            // The DateTime's fields are read as local calendar values; its Kind and its own
            // milliseconds are ignored.
            Java.Util.Calendar calendar = Java.Util.Calendar.Instance;
            // The millisecond field is reset separately because the six-argument Set below leaves
            // it at the current instant's value.
            calendar.Set(Java.Util.CalendarField.Millisecond, 0);
            // Java Calendar months are zero-based, so January (Month 1) becomes 0.
            calendar.Set(dateTime.Year, dateTime.Month - 1, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
            return calendar.Time.Time;
		}

		public static void DeleteCache(Context context)
		{            
			// Removes the app's cache directory tree, ignoring any failure.
			try
			{
				Java.IO.File dir = context.CacheDir;
				if (dir != null && dir.IsDirectory)
				{
					DeleteDir(dir);
				}
			}
			catch {}
		}

		/// <summary>
		/// Deletes children depth-first and returns false at the first entry that cannot be
		/// deleted. A plain file skips the loop and is deleted directly.
		/// </summary>
		public static bool DeleteDir(Java.IO.File dir)
		{
			if (dir != null && dir.IsDirectory)
			{
				String[] children = dir.List();
				for (int i = 0; i < children.Length; i++)
				{
					bool success = DeleteDir(new Java.IO.File(dir, children[i]));
					if (!success)
					{
						return false;
					}
				}
			}
			
			// The directory is now empty so delete it
			return dir.Delete();
		}

		public static Orientation DeviceDefaultOrientation(Context context)
		{
			// Works out the natural orientation from the current rotation and configuration. For
			// example, rotation 90 while the configuration reports portrait means the unrotated
			// screen is landscape.
			var windowManager = (Android.Views.IWindowManager)context.GetSystemService(Context.WindowService);
			var config = Resources.System.Configuration;
			var rotation = windowManager.DefaultDisplay.Rotation;           

			if ( ((rotation == Android.Views.SurfaceOrientation.Rotation0 || rotation == Android.Views.SurfaceOrientation.Rotation180) && config.Orientation == Orientation.Landscape)
					|| ((rotation == Android.Views.SurfaceOrientation.Rotation90 || rotation == Android.Views.SurfaceOrientation.Rotation270) && config.Orientation == Orientation.Portrait))
			{
				return Orientation.Landscape;
			}
			return Orientation.Portrait;
		}

		public static Android.Net.Uri[] GetRingtones()
		{
			// Lists notification sound URIs, each stored at its cursor position, or returns null
			// when there are none.
			var ringtoneManager = new RingtoneManager(Android.App.Application.Context);
			ringtoneManager.SetType(RingtoneType.Notification);
			var cursor = ringtoneManager.Cursor;
			var count = cursor.Count;
			// With a count of zero, MoveToFirst also fails and null is returned. With entries,
			// short-circuiting skips MoveToFirst, so the cursor stays before the first row and
			// MoveToNext below starts at position 0.
			if(count == 0 && !cursor.MoveToFirst())
			{ 
				return null;
			}
			var ringtoneUri = new Android.Net.Uri[count];
			while(!cursor.IsAfterLast && cursor.MoveToNext())
			{
				var position = cursor.Position;
				ringtoneUri[position] = ringtoneManager.GetRingtoneUri(position);
			}
			cursor.Close();
			return ringtoneUri;
		}

		public static string GetRingtoneTitle(Android.Net.Uri ringuri)
		{
			// Returns an empty string when the URI is null or no ringtone is found for it.
			string ret = string.Empty;
			if (ringuri == null)
			{
				return ret;
			}
			Ringtone ringtone = RingtoneManager.GetRingtone(Android.App.Application.Context, ringuri);
            if (ringtone == null)
            {
                return ret;
            }
			return ringtone.GetTitle (Android.App.Application.Context);
		}

        public static void HideSoftKeyboard(Activity activity)
        {
            var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
            // Uses the window token of the view that currently has focus in the activity.
            inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        public static void ShowSoftKeyboard(Activity activity, Android.Views.View view)
        {
            var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
            // Forced asks the input method to stay open until it is explicitly closed.
            inputMethodManager.ShowSoftInput(view, Android.Views.InputMethods.ShowFlags.Forced);
        }

		/// <summary>
		/// Both deserializers below use this reader. Prohibiting DTDs makes a document containing
		/// one raise an exception, and the null resolver means no external resources are fetched.
		/// </summary>
		private static XmlReader CreateSafeXmlReader(TextReader textReader)
		{
			var settings = new XmlReaderSettings
			{
				DtdProcessing = DtdProcessing.Prohibit,
				XmlResolver = null
			};
			return XmlReader.Create(textReader, settings);
		}

		public static AndroidNotification StringToAndroidNotification(string stringNotification)
		{
			// On any parse or format error, the exception is swallowed and this default value is
			// returned.
			var notification = default(AndroidNotification);
			try
			{
				var serializer = new XmlSerializer(typeof(AndroidNotification));
				var stringReader = new StringReader(stringNotification);
				notification = (AndroidNotification)serializer.Deserialize(CreateSafeXmlReader(stringReader));
			}
			catch { }
			return notification;
		}

		public static string AndroidNotificationToString(AndroidNotification notification)
		{
			// An empty string is returned if serialization throws.
			var stringNotification = string.Empty;
			var serializer = new XmlSerializer(typeof(AndroidNotification));
			var stringWriter = new StringWriter();
			try
			{
				serializer.Serialize(stringWriter, notification);
				stringNotification = stringWriter.ToString();
			}
			catch { }
			return stringNotification;
		}

		public static DeviceIdentifier StringToAndroidDeviceIdentifier(string stringAndroidDeviceIdentifier)
		{
			// Unlike the notification variant, a failure writes the exception to the console and
			// returns null.
			DeviceIdentifier androidDeviceIdentifier = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DeviceIdentifier));
				StringReader stringReader = new StringReader(stringAndroidDeviceIdentifier);
				androidDeviceIdentifier = (DeviceIdentifier)serializer.Deserialize(CreateSafeXmlReader(stringReader));
			}
			catch(System.Exception e)
			{
				System.Console.WriteLine("Schreib Errors zu IDIOT: " + e);
			}
			return androidDeviceIdentifier;
		}

		public static string AndroidDeviceIdentifierToString(DeviceIdentifier androidDeviceIdentifier)
		{
			// An empty string is returned if serialization throws.
			string stringAndroidDeviceIdentifier = string.Empty;
			XmlSerializer serializer = new XmlSerializer(typeof(DeviceIdentifier));
			StringWriter stringWriter = new StringWriter();
			try
			{
				serializer.Serialize(stringWriter, androidDeviceIdentifier);
				stringAndroidDeviceIdentifier = stringWriter.ToString();
			}
			catch{}
			return stringAndroidDeviceIdentifier;
		}

		public static string GetDeviceId()
		{
            // Reads the IMEI from the telephony service and writes it to the console before
            // returning it.
            var deviceId = ((TelephonyManager)Application.Context.GetSystemService(Android.Content.Context.TelephonyService)).Imei;
            System.Console.WriteLine("DAS IST DIE ID!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!: " + deviceId);
			return deviceId;
		}
	}
}
