/*
 * Firebase messaging hooks that only log. Incoming messages are written to the console before the
 * base handler runs. A token refresh reads the current instance token, logs it and keeps it in the
 * public ptoken field.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using Firebase.Iid;
using Firebase.Messaging;
using FCMClient;

namespace FCMClient
{ 

    class FirebaseMessaging : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            Console.Write("OnMessageReceived: " + remoteMessage.From);
            base.OnMessageReceived(remoteMessage);
        }
    }


	 [Service]
	[IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
	public class MyFirebaseIIDService : FirebaseInstanceIdService
	{
        // Holds the last token that this service instance received.
        public string ptoken = "";
		const string TAG = "MyFirebaseIIDService";
		public override void OnTokenRefresh()
		{
			var refreshedToken = FirebaseInstanceId.Instance.Token;
			Android.Util.Log.Debug(TAG, "Refreshed token: " + refreshedToken);
            SendRegistrationToServer(refreshedToken);
		}
	    void SendRegistrationToServer(string token)
		{
            ptoken = token;
            Console.WriteLine("SendRegistrationToServer: " + token);
        }
    }
}
