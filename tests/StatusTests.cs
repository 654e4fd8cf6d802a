/*
 * Checks the server status screen and the monitoring hub. Refresh pulls the refresh time text out
 * of a screen, so the status test can wait for it to change and then leave while the server is
 * gone. The hub tests follow the unread badge after push is switched on. They also check how the
 * hub greys its entries when the server starts from a seed without the monitoring plugin. That
 * seed is written to a temp file, handed over by a --data argument, and deleted in a finally
 * block.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Jobs 14, 15: server status, monitoring hub.
    public class StatusTests
    {
        static string Refresh(string screen)
        {
            // The match takes the run of non-space characters after "Last refresh: ", so "Last
            // refresh: abc def" gives "abc". Without a match, Groups[1].Value is an empty string.
            return Regex.Match(screen, @"Last refresh: (\S+)").Groups[1].Value;
        }

        // Job 14: each bus (sorted by name) connected or not with its error text; the refresh time moves on while shown.
        [Fact]
        public void StatusShowsBusesAndRefreshesWhileShown()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                app.Run("tab 7");
                app.Run("tap slide_menue_lcnstatus");
                string screen = app.Expect("Last refresh: ");
                // Only the unreachable bus carries an error text and the not-active icon. The
                // connected buses show just the active icon.
                Assert.Contains("0: Bus connections\n"
                    + "    1: Garden gateway | Gateway not reachable (timeout) | img:talvevik_not_active\n"
                    + "    2: Line 1 lighting | img:talvevik_active\n"
                    + "    3: Line 2 heating | img:talvevik_active\n", screen);
                string first = Refresh(screen);
                // The screen is polled for up to 15000 ms until the refresh text differs from the
                // first one read.
                Assert.True(app.Device.WaitFor(s => Refresh(s) != first, 15000), "no refresh within 15 s");

                // Leaving while a poll waits for a server that is gone does not wait for it.
                app.StopServer();
                app.Run("wait 11");
                var watch = System.Diagnostics.Stopwatch.StartNew();
                Assert.Contains("screen: TalvevikNavigationController", app.Run("back"));
                // Leaving must come back in under 5000 ms even though the server was stopped
                // before.
                Assert.True(watch.ElapsedMilliseconds < 5000, "back waited " + watch.ElapsedMilliseconds + " ms");
            }
        }

        // Job 15: the push set-up brings the device's pending notification: the unread badge shows it; each entry opens.
        [Fact]
        public void HubShowsUnreadBadgeAndOpensItsEntries()
        {
            using (var app = new TestApp(imei: "490154203237518"))
            {
                app.SignIn();
                app.Run("tab 7");
                app.Run("tap slide_menue_monitoring");
                string screen = app.Expect("screen: ViewControllerTalvevikInfo");
                Assert.DoesNotContain("filter", screen);
                // Before push is switched on, the hub shows neither a grey filter nor an unread
                // badge.
                Assert.DoesNotContain("CustomBadgeView", screen);
                app.Run("tap imageview_icon_monitoring_settings");
                app.Expect("screen: ViewControllerMonitoring\n");
                app.Run("back");
                app.Run("tap imageview_icon_pushnotes_setup");
                app.Expect("screen: ViewControllerMonitoringPushNote");
                app.Run("tap ActionSettingsPushNotificationToggleButton");
                app.ExpectServer("device registered: ");
                app.Run("back");
                // After registration, the badge shows the one pending notification.
                app.Expect("- CustomBadgeView \"1\"");
                app.Run("tap imageview_icon_pushnotes");
                app.Expect("0: Window open kitchen | The kitchen window is open");
            }
        }

        // Job 15: on a server without the monitoring plugin, push set-up and rules are greyed and do nothing.
        [Fact]
        public void HubGreysEntriesTheServerDoesNotSupport()
        {
            string seed = Path.GetTempFileName();
            // The seed.xml next to the test binaries is copied with its MonitoringServer plugin
            // entry removed, so the server reports no monitoring plugin.
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "seed.xml")).Replace("<PluginInfo><name>MonitoringServer</name></PluginInfo>", ""));
            try
            {
                using (var app = new TestApp(serverArgs: "--data \"" + seed + "\""))
                {
                    app.SignIn();
                    app.Run("tab 7");
                    app.Run("tap slide_menue_monitoring");
                    string screen = app.Expect("screen: ViewControllerTalvevikInfo");
                    Assert.Contains("imageview_icon_pushnotes ImageView\n", screen);
                    // Push set-up and rules are drawn with a grey filter, while the
                    // received-notifications icon has none.
                    Assert.Contains("imageview_icon_pushnotes_setup ImageView filter DimGray", screen);
                    Assert.Contains("imageview_icon_monitoring_settings ImageView filter DimGray", screen);
                    Assert.Contains("screen: ViewControllerTalvevikInfo", app.Run("tap imageview_icon_pushnotes_setup"));
                    // Tapping either greyed entry leaves the hub screen in place.
                    Assert.Contains("screen: ViewControllerTalvevikInfo", app.Run("tap imageview_icon_monitoring_settings"));
                    app.Run("tap imageview_icon_pushnotes");
                    // The received-notifications list still opens on a server without the plugin.
                    app.Expect("screen: ViewTalvevikPushNotificationNotAck");
                }
            }
            finally { File.Delete(seed); }
        }
    }
}
