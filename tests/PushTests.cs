/*
 * Exercises push on and off, notification delivery, the received list, opening a tapped
 * notification, and the token history, each test in its own TestApp. Most tests begin with PushOn.
 * It walks from sign-in to the push set-up screen, switches push on, and waits for the server to
 * log the device's registration, so later steps run against a registered device. Server commands
 * such as fire and delete are mixed with screen checks, so each app reaction can be tied to a
 * change in the server's state.
 */
using talvevik.jalratix.mobile.android.DataSource;
using Xunit;

namespace Tests
{
    // Jobs 17, 19-22: push on/off, notifications, the received list, a tapped notification, the token history.
    public class PushTests
    {
        // The phone the seed's device stands for: it listens to event 1 (action 1, opens the
        // monitoring rules) and event 2 (action 2, opens a URL) and has pending notification 1.
        const string SeedImei = "490154203237518";
        /// <summary>
        /// The device string is "android/" followed by the fingerprint derived from SeedImei. The
        /// token test, whose TestApp gets no imei, expects only the "android/" part.
        /// </summary>
        static readonly string SeedDevice = "android/" + new AndroidDeviceIdentifier.DeviceId(SeedImei).DeviceFingerprint;
        /// <summary>
        /// Matched as a substring of the screen text, so any line holding it counts as notification
        /// 0 being shown.
        /// </summary>
        const string Kitchen = "notification 0: Window open kitchen: The kitchen window is open";

        // Signed in, Functions -> monitoring hub -> push set-up, switched on.
        static string PushOn(TestApp app, string device)
        {
            app.SignIn();
            app.Run("tab 7");
            app.Run("tap slide_menue_monitoring");
            app.Expect("screen: ViewControllerTalvevikInfo");
            app.Run("tap imageview_icon_pushnotes_setup");
            app.Expect("screen: ViewControllerMonitoringPushNote");
            app.Run("tap ActionSettingsPushNotificationToggleButton");
            // The registration must appear in the server log for the given device before the
            // toggle is expected to read ON.
            app.ExpectServer("device registered: " + device);
            return app.Expect("ToggleButton [x] \"ON\"");
        }

        [Fact]
        public void PushOnMarksTheDevicesEventsLongPressRemovesOneAndOffStopsIt()
        {
            using (var app = new TestApp(imei: SeedImei))
            {
                string screen = PushOn(app, SeedDevice);
                // Only row 1 carries the switched-on icon. The row 2 line ends straight after its
                // description, which marks it as having no push action.
                Assert.Contains("1: Boiler fault | Boiler fault | img:icon_monitoring_switchon", screen);
                Assert.Contains("2: Garden gate open | Garden gate open\n", screen);
                Assert.Contains("2 events send push notifications", screen);

                // An event without a push action offers no removal.
                Assert.DoesNotContain("dialog:", app.Run("longitem monitoringpushnotelist 2"));
                Assert.Contains("Remove the push action Boiler alert from the event Boiler fault?", app.Run("longitem monitoringpushnotelist 1"));
                app.Run("button 1");
                // Removing the action from row 1 deregisters the device from event 2, so row 1
                // stands for event 2.
                app.ExpectServer("push deregistered: " + SeedDevice + " event 2");
                // The counter drops from 2 to 1, and the row 1 line now ends after its
                // description.
                Assert.Contains("1: Boiler fault | Boiler fault\n", app.Expect("1 events send push notifications"));

                app.Run("tap ActionSettingsPushNotificationToggleButton");
                app.Expect("ToggleButton [ ] \"OFF\"");
                app.Run("back");
                app.Run("tap imageview_icon_pushnotes_setup");
                // Off: the device's actions are not asked for, and an event cannot be set up.
                Assert.Contains("0 events send push notifications", app.Expect("ToggleButton [ ] \"OFF\""));
                // While push is off, tapping an event row only brings a hint to switch push on
                // first.
                Assert.Contains("Switch on push notifications first.", app.Run("item monitoringpushnotelist 3"));
            }
        }

        [Fact]
        public void SyncAndCloudMessagePostNewNotificationsWithBadgesAndWidget()
        {
            using (var app = new TestApp(imei: SeedImei))
            {
                PushOn(app, SeedDevice);
                // The sync after registration fetches the server's pending notification.
                Assert.Contains(Kitchen, app.Expect("vibrate: 0,400,200,400"));
                app.Expect("widget: textview_badge=1");

                app.Server("fire 2");
                app.ExpectServer("for " + SeedDevice + ": Boiler reports a fault");
                // The Run output and the following Expect output are joined, so the check for
                // vibration covers both.
                string shown = app.Run("push message=waiting");
                shown += app.Expect("notification 1: Boiler fault: Boiler reports a fault");
                // Action 2 does not vibrate, and the stored notification is not posted (vibrating) again.
                Assert.DoesNotContain("vibrate:", shown);
                app.Expect("widget: textview_badge=2");
                app.Run("back");
                app.Run("back");
                // The Functions tab label carries the unread count, 2.
                app.Expect("7:Functions 2*");
            }
        }

        [Fact]
        public void ReceivedListRemovesOneAndOpensAnotherAtItsTarget()
        {
            using (var app = new TestApp(imei: SeedImei))
            {
                PushOn(app, SeedDevice);
                app.Expect(Kitchen);
                app.Server("fire 2");
                app.ExpectServer("for " + SeedDevice + ": Boiler reports a fault");
                app.Run("push message=waiting");
                app.Expect("notification 1: Boiler fault");
                app.Run("back");
                app.Run("tap imageview_icon_pushnotes");
                // Newest first, unread marked.
                string list = app.Expect("screen: ViewTalvevikPushNotificationNotAck");
                // Row 0 holds the notification that came later, and both rows show the unread
                // message icon.
                Assert.Contains("0: Boiler fault | Boiler reports a fault | img:message", list);
                Assert.Contains("1: Window open kitchen | The kitchen window is open | img:message", list);

                app.Run("longitem listView_TalvevikPushNotificationNotAck 0");
                // The long press removes the notification on the server, logged with the id list
                // [2]. The kitchen notification then moves up to row 0, and the badge drops to 1.
                app.ExpectServer("notifications removed: " + SeedDevice + " [2]");
                Assert.Contains("0: Window open kitchen | The kitchen window is open | img:message", app.Expect("widget: textview_badge=1"));

                app.Run("item listView_TalvevikPushNotificationNotAck 0");
                // Tapping the row marks it read on the server, and the badge then reaches 0.
                app.ExpectServer("notifications read true: " + SeedDevice + " [1]");
                // Action 1 opens the monitoring rules.
                app.Expect("screen_monitoring_mainlist ListView");
                app.Expect("widget: textview_badge=0");
            }
        }

        [Fact]
        public void TappedNotificationSignsInAfterAFailureMarksItReadAndOpensItsUrl()
        {
            using (var app = new TestApp(imei: SeedImei))
            {
                PushOn(app, SeedDevice);
                app.Expect(Kitchen);
                app.Server("fire 2");
                app.ExpectServer("for " + SeedDevice + ": Boiler reports a fault");
                app.Run("push message=waiting");
                app.Expect("notification 1: Boiler fault");
                app.Run("back");
                app.Run("back");
                app.Run("back");
                app.Run("back");
                // Four backs close every screen, so the tapped notification below starts the app
                // from nothing.
                app.Expect("screen: (none)");

                app.Run("notification 1");
                app.Expect("screen: ViewControllerLogin");
                // The notification's extras outlast a failed sign-in.
                app.Login("admin", "wrong");
                app.ExpectServer("login failed: admin");
                app.Expect("label_loginError");
                app.Login("admin", "admin123");
                // Only the successful sign-in marks notification 2 read and opens the URL of its
                // action in a web view.
                app.ExpectServer("notifications read true: " + SeedDevice + " [2]");
                app.Expect("screen: ViewWebTableau");
                app.Expect("webView WebView url http://127.0.0.1/boiler");
            }
        }

        [Fact]
        public void TokenHistoryListedOncePerTokenAndTrashClearsIt()
        {
            using (var app = new TestApp())
            {
                PushOn(app, "android/");
                // Off and on again with the same token adds no second entry.
                app.Run("tap ActionSettingsPushNotificationToggleButton");
                app.Expect("ToggleButton [ ] \"OFF\"");
                app.Run("tap ActionSettingsPushNotificationToggleButton");

                // The token history screen is started directly rather than through the menus.
                app.Run("start ViewTalvevikPushIdentifierInStore");
                string screen = app.Expect("screen: ViewTalvevikPushIdentifierInStore");
                Assert.Contains("1: " + Firebase.Iid.FirebaseInstanceId.Instance.Token + " | ", screen);
                // Row 2 summarises the registrations. Switching off and on with the same token
                // leaves the count at 1.
                Assert.Contains("2: Registered on GCM 1", screen);
                Assert.DoesNotContain("imageView_menue_trash", screen);

                // The trash icon appears only after a long press on row 1.
                Assert.Contains("imageView_menue_trash ImageView", app.Run("longitem ListView_Main 1"));
                app.Run("tap RelativeLayout_Menue");
                // Tapping the menu clears the history, so the token disappears and the count reads
                // 0.
                Assert.DoesNotContain(Firebase.Iid.FirebaseInstanceId.Instance.Token, app.Expect("1: Registered on GCM 0"));
            }
        }
    }
}
