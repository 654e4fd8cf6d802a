/*
 * Keeps the app's settings as string, boolean and long entries, and each write commits at once.
 * Collections are packed into single values: server addresses as one newline-joined string, push
 * identifiers as one XML array, and each notification under its own prefixed key. The tableau
 * helpers at the end touch no preferences. They read and rewrite the name-value strings of a
 * custom data object the caller holds, so saving that object is up to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using static talvevik.jalratix.mobile.android.DataSource.AndroidDeviceIdentifier;

namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// App settings in the device's shared preferences, read through Application.Context on every
    /// access. Clear() empties "settings"; the server addresses and their credentials live in
    /// "servers" and survive it. Username and Password are kept in memory only.
    /// </summary>
    public static class GlobalSettings
    {
        /// <summary>
        /// Prefix of each stored notification's key, followed by its amonitoringid; e.g. id 17 is
        /// kept under "PushNotification.17". The store's getter and setter find notifications by
        /// this prefix alone.
        /// </summary>
        private const string PUSHNOTEPREFIX = "PushNotification.";

        private static ISharedPreferences Settings
        {
            // Fetched anew on each access, not cached, and each Edit() call below opens its own
            // editor that its Commit() writes.
            get { return Application.Context.GetSharedPreferences("settings", FileCreationMode.Private); }
        }

        private static ISharedPreferences Servers
        {
            get { return Application.Context.GetSharedPreferences("servers", FileCreationMode.Private); }
        }

        /// <summary>
        /// Null removes the key instead of storing it, so getters that default to null give null
        /// back; an empty string is stored as it is.
        /// </summary>
        private static void PutString(string key, string value)
        {
            if (value == null)
                Settings.Edit().Remove(key).Commit();
            else
                Settings.Edit().PutString(key, value).Commit();
        }

        public static string Username { get; set; }

        public static string Password { get; set; }

        /// <summary>
        /// Setting a non-empty address also adds it to the address list (getUrls).
        /// </summary>
        public static string ServerUrl
        {
            get { return Settings.GetString("ServerUrl", null); }
            set
            {
                PutString("ServerUrl", value);
                // The address list only grows here: setting null or an empty address leaves the
                // list as it was, and nothing in this class removes an entry.
                List<string> urls = StoredUrls();
                if (!string.IsNullOrEmpty(value) && !urls.Contains(value))
                {
                    urls.Add(value);
                    // Addresses are joined by newlines; StoredUrls splits on the same character
                    // and drops empty pieces.
                    Servers.Edit().PutString("Urls", string.Join("\n", urls)).Commit();
                }
            }
        }

        private static List<string> StoredUrls()
        {
            // An absent key gives the empty string, which splits to an empty list.
            return Servers.GetString("Urls", string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public static Java.Util.Vector getUrls()
        {
            // Wraps each address as a Java string in a Java Vector, in stored order.
            var urls = new Java.Util.Vector();
            foreach (string url in StoredUrls())
            {
                urls.Add(new Java.Lang.String(url));
            }
            return urls;
        }

        /// <summary>
        /// Element 0 is the user name, element 1 the password; empty strings when none are stored.
        /// </summary>
        public static string[] getCredentials(string url)
        {
            // Keys are the address prefixed with "User " or "Password ", so each server has its
            // own pair, kept in "servers", where Clear() does not reach.
            return new[] { Servers.GetString("User " + url, string.Empty), Servers.GetString("Password " + url, string.Empty) };
        }

        /// <summary>
        /// An empty user name deletes the server's credentials.
        /// </summary>
        public static void setCredentials(string username, string password, string url)
        {
            // With a user name, a null password is stored as an empty string.
            if (string.IsNullOrEmpty(username))
                Servers.Edit().Remove("User " + url).Remove("Password " + url).Commit();
            else
                Servers.Edit().PutString("User " + url, username).PutString("Password " + url, password ?? string.Empty).Commit();
        }

        public static void Clear()
        {
            // Only the "settings" file is emptied: the sign-in flag, push state and stored
            // notifications go, while the server list and credentials stay.
            Settings.Edit().Clear().Commit();
            Username = null;
            Password = null;
        }

        public static bool StaySignedIn
        {
            get { return Settings.GetBoolean("StaySignedIn", false); }
            set { Settings.Edit().PutBoolean("StaySignedIn", value).Commit(); }
        }

        public static string DeviceId
        {
            get { return Settings.GetString("DeviceId", null); }
            set { PutString("DeviceId", value); }
        }

        /// <summary>
        /// A DeviceIdentifier as Helpers.AndroidDeviceIdentifierToString writes it.
        /// </summary>
        public static string PushDeviceIdentifier
        {
            get { return Settings.GetString("PushDeviceIdentifier", null); }
            set { PutString("PushDeviceIdentifier", value); }
        }

        /// <summary>
        /// The history of push identifiers, oldest first; never null. Setting null clears it.
        /// </summary>
        public static DeviceIdentifier[] PushDeviceIdentifierStore
        {
            get
            {
                string xml = Settings.GetString("PushDeviceIdentifierStore", null);
                if (string.IsNullOrEmpty(xml))
                    return new DeviceIdentifier[0];
                // A missing, empty or unreadable XML value all give an empty array, so callers can
                // iterate without checks.
                try
                {
                    return (DeviceIdentifier[])new XmlSerializer(typeof(DeviceIdentifier[])).Deserialize(new StringReader(xml));
                }
                catch
                {
                    return new DeviceIdentifier[0];
                }
            }
            set
            {
                if (value == null)
                {
                    PutString("PushDeviceIdentifierStore", null);
                    return;
                }
                var writer = new StringWriter();
                // The whole array is written out each time; there is no partial append.
                new XmlSerializer(typeof(DeviceIdentifier[])).Serialize(writer, value);
                PutString("PushDeviceIdentifierStore", writer.ToString());
            }
        }

        /// <summary>
        /// Adds the identifier unless one with the same token is stored already.
        /// </summary>
        public static void AddPushDeviceIdentifierToStore(DeviceIdentifier identifier)
        {
            // Reads, appends and writes the whole store. Tokens compare with ==, so an identifier
            // with a null token is not added when another null-token identifier is stored.
            DeviceIdentifier[] store = PushDeviceIdentifierStore;
            if (!store.Any(i => i.DeviceToken == identifier.DeviceToken))
            {
                PushDeviceIdentifierStore = store.Concat(new[] { identifier }).ToArray();
            }
        }

        /// <summary>
        /// The server's unique id the device is registered with; null when not registered.
        /// </summary>
        public static string PushNotificationOnTalvevikJalratixRegistered
        {
            get { return Settings.GetString("PushNotificationOnTalvevikJalratixRegistered", null); }
            set { PutString("PushNotificationOnTalvevikJalratixRegistered", value); }
        }

        /// <summary>
        /// Milliseconds of the last registration; -1 when none.
        /// </summary>
        public static long PushDeviceGCMRegistrationTime
        {
            // The default of -1 marks that no registration time has been stored.
            get { return Settings.GetLong("PushDeviceGCMRegistrationTime", -1); }
            set { Settings.Edit().PutLong("PushDeviceGCMRegistrationTime", value).Commit(); }
        }

        public static bool PushNotificationEnable
        {
            get { return Settings.GetBoolean("PushNotificationEnable", false); }
            set { Settings.Edit().PutBoolean("PushNotificationEnable", value).Commit(); }
        }

        /// <summary>
        /// This class only reads these two flags; until the keys are written they are false.
        /// </summary>
        public static bool PushNotificationAutoUpdateEvents
        {
            get { return Settings.GetBoolean("PushNotificationAutoUpdateEvents", false); }
        }

        public static bool RemovePushNotificationAfterRead
        {
            get { return Settings.GetBoolean("RemovePushNotificationAfterRead", false); }
        }

        /// <summary>
        /// The device type sent to the server.
        /// </summary>
        public static string PushTag
        {
            get { return PushHandlerBroadcastReceiver.TAG; }
        }

        /// <summary>
        /// Vibration pattern of a notification: pause, vibrate, pause, vibrate (ms).
        /// </summary>
        public static long[] PushVibrate
        {
            get { return new long[] { 0, 400, 200, 400 }; }
        }

        /// <summary>
        /// The received notifications by amonitoringid. Get gives a copy; set writes it back whole.
        /// </summary>
        public static Dictionary<int, AndroidNotification> PushNotificationStore
        {
            get
            {
                var store = new Dictionary<int, AndroidNotification>();
                // Scans every key of the settings file. Values that Helpers turns into no
                // notification are skipped, and two keys holding the same amonitoringid leave the
                // one met last.
                foreach (KeyValuePair<string, object> entry in Settings.All)
                {
                    if (entry.Key.StartsWith(PUSHNOTEPREFIX, StringComparison.Ordinal))
                    {
                        AndroidNotification note = Helpers.StringToAndroidNotification(entry.Value as string);
                        if (note != null)
                            store[note.amonitoringid] = note;
                    }
                }
                return store;
            }
            set
            {
                ISharedPreferencesEditor editor = Settings.Edit();
                // Every prefixed key is removed and all notes are put through one editor with one
                // commit, so notifications absent from value are deleted; each key comes from the
                // note's amonitoringid, not from the dictionary key.
                foreach (string key in Settings.All.Keys)
                {
                    if (key.StartsWith(PUSHNOTEPREFIX, StringComparison.Ordinal))
                        editor.Remove(key);
                }
                foreach (AndroidNotification note in value.Values)
                {
                    editor.PutString(PUSHNOTEPREFIX + note.amonitoringid, Helpers.AndroidNotificationToString(note));
                }
                editor.Commit();
            }
        }

        public static int NumPushNotificationsInStore
        {
            // Each count reads and parses every stored notification again.
            get { return PushNotificationStore.Count; }
        }

        public static int ReadPushNotificationInStore()
        {
            return PushNotificationStore.Values.Count(n => n.isread);
        }

        #region Tableaus in the user's custom data

        private const string QUICKTABLEAUURI = "QuickTableauUri";
        private const string RECENTTABLEAUURI = "RecentTableauUri";
        private const string LASTTABLEAUURI = "LastTableauUri";

        private static List<TableauUri> GetTableauUris(WebServiceAuthentification.CustomData customData, string name)
        {
            var uris = new List<TableauUri>();
            // Collects, in stored order, every string property with that name whose value
            // TableauUri.Parse accepts; a null custom data or null Strings gives an empty list.
            if (customData != null && customData.Strings != null)
            {
                foreach (var property in customData.Strings)
                {
                    TableauUri uri = property.name == name ? TableauUri.Parse(property.Value) : null;
                    if (uri != null)
                        uris.Add(uri);
                }
            }
            return uris;
        }

        /// <summary>
        /// Replaces the entries of that name, keeping the others; the new ones go last, in order.
        /// </summary>
        private static void SetTableauUris(WebServiceAuthentification.CustomData customData, string name, IEnumerable<TableauUri> uris)
        {
            if (customData == null)
                return;
            // Example: strings [Quick a, Recent b, Quick c] with new quick URIs x and y become
            // [Recent b, Quick x, Quick y].
            var strings = (customData.Strings ?? new WebServiceAuthentification.StringProperty[0]).Where(p => p.name != name).ToList();
            strings.AddRange(uris.Select(u => new WebServiceAuthentification.StringProperty { name = name, Value = u.ToString() }));
            customData.Strings = strings.ToArray();
        }

        public static List<TableauUri> GetQuickTableauUris(WebServiceAuthentification.CustomData customData)
        {
            return GetTableauUris(customData, QUICKTABLEAUURI);
        }

        public static void SetQuickTableauUris(WebServiceAuthentification.CustomData customData, List<TableauUri> uris)
        {
            SetTableauUris(customData, QUICKTABLEAUURI, uris);
        }

        public static List<TableauUri> GetRecentTableauUris(WebServiceAuthentification.CustomData customData)
        {
            return GetTableauUris(customData, RECENTTABLEAUURI);
        }

        public static void SetRecentTableauUris(WebServiceAuthentification.CustomData customData, List<TableauUri> uris)
        {
            SetTableauUris(customData, RECENTTABLEAUURI, uris);
        }

        /// <summary>
        /// Null when the custom data holds no last tableau.
        /// </summary>
        public static TableauUri GetLastTableau(WebServiceAuthentification.CustomData customData)
        {
            // Only the first matching entry counts; further entries of that name are ignored.
            return GetTableauUris(customData, LASTTABLEAUURI).FirstOrDefault();
        }

        public static void SetLastTableau(WebServiceAuthentification.CustomData customData, TableauUri uri)
        {
            // Writes exactly one entry, which replaces any earlier last tableau.
            SetTableauUris(customData, LASTTABLEAUURI, new[] { uri });
        }

        #endregion
    }
}
