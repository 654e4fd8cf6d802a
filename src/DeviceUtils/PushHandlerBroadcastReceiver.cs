using Android.App;
using Android.Content;
using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android
{
    /// <summary>
    /// Takes the cloud message that says a notification waits on the server and starts the
    /// pending-notification sync.
    /// </summary>
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class PushHandlerBroadcastReceiver : BroadcastReceiver
    {
        /// <summary>
        /// The device type sent to the server.
        /// </summary>
        public const string TAG = "android";

        /// <summary>
        /// A registration id stored and a registration time set (-1 when push is off).
        /// </summary>
        public static bool IsPushRegistered()
        {
            AndroidDeviceIdentifier.DeviceIdentifier deviceIdent =
                 !string.IsNullOrEmpty(GlobalSettings.PushDeviceIdentifier) ? Helpers.StringToAndroidDeviceIdentifier(GlobalSettings.PushDeviceIdentifier) : null;
            return deviceIdent != null && !string.IsNullOrEmpty(deviceIdent.DeviceToken) && GlobalSettings.PushDeviceGCMRegistrationTime != -1;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            context.StartService(new Intent(context, typeof(PendingPushNotes)));
        }
    }
}
