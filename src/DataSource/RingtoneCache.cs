using System.Collections.Generic;
using Android.App;
using Android.Media;

namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// The device's notification sounds by title, read once, and the one sound playing.
    /// </summary>
    public class RingtoneCache
    {
        public static readonly RingtoneCache Instance = new RingtoneCache();

        private List<KeyValuePair<string, Android.Net.Uri>> _ringtones;
        private Ringtone _playing;

        /// <summary>
        /// Title and URI of each notification sound, in the device's order.
        /// </summary>
        public List<KeyValuePair<string, Android.Net.Uri>> Ringtones
        {
            get
            {
                if (_ringtones == null)
                {
                    var ringtones = new List<KeyValuePair<string, Android.Net.Uri>>();
                    foreach (Android.Net.Uri uri in Helpers.GetRingtones() ?? new Android.Net.Uri[0])
                    {
                        if (uri != null)
                            ringtones.Add(new KeyValuePair<string, Android.Net.Uri>(Helpers.GetRingtoneTitle(uri), uri));
                    }
                    _ringtones = ringtones;
                }
                return _ringtones;
            }
        }

        /// <summary>
        /// Stops the sound playing and plays this one; null plays the default notification sound.
        /// </summary>
        public void PlayRingtone(Android.Net.Uri uri)
        {
            if (_playing != null)
                _playing.Stop();
            _playing = RingtoneManager.GetRingtone(Application.Context, uri ?? RingtoneManager.GetDefaultUri(RingtoneType.Notification));
            if (_playing != null)
                _playing.Play();
        }
    }
}
