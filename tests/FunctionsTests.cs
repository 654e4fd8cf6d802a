/*
 * Checks the Functions tab: each menu entry opens its screen and Back returns to the functions
 * view, also after a rotation. A tapped notification leads a fresh start to the monitoring list
 * after sign-in. A guest sees a greyed timer entry and an empty tableau browser. Quick tableaus
 * can be appended, replaced and erased, with the tab strip and the server's custom data following.
 * Without AppQuick tableaus in the server's data, both the prompt and the set-up screen say so.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class FunctionsTests
    {
        // Job 10: each entry of the functions menu opens its screen.
        [Fact]
        public void FunctionsMenuOpensEachEntry()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                var screen = app.Expect("| 7:Functions*");
                Assert.Contains("textView_slide_menue_makros TextView \"Macros\"", screen);
                Assert.Contains("textView_slide_menue_lcnstatus TextView \"Server status\"", screen);
                // Each Open call starts and ends on the functions view, so the entries can be
                // checked one after another.
                Open(app, "slide_menue_makros", "screen: ViewControllerMacro");
                Open(app, "slide_menue_timers", "screen: ViewControllerTimer");
                Open(app, "slide_menue_monitoring", "screen: ViewControllerTalvevikInfo");
                Open(app, "slide_menue_lcnstatus", "screen: ViewControllerTalvevikStatus");
                Open(app, "slide_menue_quicktableaus", "tVsettingsTableauTitle TextView \"Quick tableaus\"");
                // Turned while shown, the monitoring hub's entries still open their screens.
                app.Run("tap slide_menue_monitoring");
                app.Run("rotate 90");
                // The trailing newline ends the match at the screen name, so a longer name
                // starting with ViewControllerMonitoring would not pass.
                Assert.Contains("screen: ViewControllerMonitoring\n", app.Run("tap imageview_icon_monitoring_settings"));
                // Two Backs: one leaves the settings screen, one leaves the monitoring hub.
                app.Run("back");
                app.Run("back");
                app.Run("tap slide_menue_logout");
                app.Expect("screen: ViewControllerLogout");
            }
        }

        /// <summary>
        /// Taps the entry, asserts the text it should show, goes back and waits for the functions
        /// view again.
        /// </summary>
        static void Open(TestApp app, string entry, string shows)
        {
            Assert.Contains(shows, app.Run("tap " + entry));
            app.Run("back");
            app.Expect("screen: TalvevikNavigationController > ViewTalvevikJalratixFunctions");
        }

        // Job 10: a tapped notification whose action opens a view reaches it through the functions tab's extras.
        [Fact]
        public void NotificationExtrasOpenTheirTargetView()
        {
            using (var app = new TestApp(imei: "490154203237518"))
            {
                app.SignIn();
                app.Run("tap slide_menue_monitoring");
                app.Run("tap imageview_icon_pushnotes_setup");
                // Switching push notifications on makes the server post one, seen as notification
                // 0.
                app.Run("tap ActionSettingsPushNotificationToggleButton");
                app.Expect("notification 0: Window open kitchen");
                app.Run("back");
                app.Run("back");
                app.Run("back");
                var screen = app.Run("back");
                // Presses Back up to three more times until no screen is left, so the check does
                // not depend on the exact stack depth.
                for (int i = 0; i < 3 && !screen.Contains("screen: (none)"); i++) screen = app.Run("back");
                // Tapping the notification starts the app anew; sign-in comes first, then the
                // notification's extras open the monitoring list.
                app.Run("notification 0");
                app.Expect("screen: ViewControllerLogin");
                app.Login("admin", "admin123");
                app.Expect("screen_monitoring_mainlist ListView");
            }
        }

        // Rights: the guest's timer entry is greyed and does nothing; without the visualisation right the browser says so and lists nothing.
        [Fact]
        public void GuestGetsGreyedEntriesAndNoTableaus()
        {
            using (var app = new TestApp())
            {
                app.SignIn("guest", "guest123");
                // For the guest only the Tableaus and Functions tabs exist, and the timer icon has
                // a grey filter.
                Assert.Contains("slide_menue_timers ImageView filter DimGray", app.Expect("tabs: 6:Tableaus | 7:Functions*"));
                Assert.Contains("screen: TalvevikNavigationController > ViewTalvevikJalratixFunctions", app.Run("tap slide_menue_timers"));
                var screen = app.Run("tab 6");
                Assert.Contains("toast: You are not allowed to view tableaus.", screen);
                // Carriage returns are dropped so the list's line can be matched as ending right
                // after its type, with no rows below.
                Assert.Contains("listView ListView\n", screen.Replace("\r", ""));
                Assert.DoesNotContain("    0: ", screen);
            }
        }

        // Job 9: the first-start prompt and the menu entry; only AppQuick tableaus; append, replace, erase all; the quick tabs follow.
        [Fact]
        public void QuickTableauSetUpPositionsAndErases()
        {
            using (var app = new TestApp())
            {
                app.SignIn("tech", "tech123");
                app.Expect("buttons: [1] OK [2] Edit");
                app.Run("button 2");
                // Row 0 opens a group; with no quick tableau yet, row 1's menu offers only
                // Position 1 and Cancel.
                app.Run("item listView 0");
                Assert.Contains("0: Position 1\n  1: Cancel", app.Run("item listView 1").Replace("\r", ""));
                app.Run("choose 0");
                // The custom data now holds two strings, and the Gate tableau appears as tab 0.
                app.ExpectServer("custom data saved: tech (2 strings)");
                Assert.Contains("tabs: 0:Gate | 6:Tableaus", app.Run("tap imageButton_back"));

                app.Run("tap slide_menue_quicktableaus");
                // Swiping on the set-up screen must not show an error.
                Assert.DoesNotContain("error", app.Run("swipe left"));
                var screen = app.Run("item listView 1");
                Assert.Contains("1: Heating |", screen);
                // Overview is not an AppQuick tableau, so the set-up list leaves it out.
                Assert.DoesNotContain("Overview", screen);
                screen = app.Run("item listView 1").Replace("\r", "");
                // With one quick tableau, positions run from 1 to one more than the count, so
                // appending is possible.
                Assert.Contains("0: Position 1\n  1: Position 2\n  2: Remove all quick tableaus\n  3: Cancel", screen);
                app.Run("choose 1");
                app.Run("item listView 2");
                // Heating went to position 2 (append), then row 2 replaced position 1, so Gate
                // gives way to Lights: tabs Lights, Heating.
                app.Run("choose 0");
                Assert.Contains("tabs: 0:Lights | 1:Heating | 6:Tableaus", app.Run("tap imageButton_back"));
                Assert.Contains("ui=Lights", app.Run("tab 0"));

                app.Run("tab 7");
                app.Run("tap slide_menue_quicktableaus");
                app.Run("item listView 0");
                app.Run("item listView 1");
                // Choice 2 removes all quick tableaus; the saved custom data drops to one string
                // and the quick tabs disappear.
                app.Run("choose 2");
                app.ExpectServer("custom data saved: tech (1 strings)");
                Assert.Contains("tabs: 6:Tableaus | 7:Functions*", app.Run("tap imageButton_back"));
            }
        }

        // Job 9 with no AppQuick tableau on the server: the first-start prompt and the set-up screen say so.
        [Fact]
        public void QuickTableauSetUpWithoutQuickTableausSaysSo()
        {
            string seed = Path.GetTempFileName();
            // A temporary copy of seed.xml with every AppQuick marker turned into Standard gives
            // the server no quick tableaus; it is deleted in finally.
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "seed.xml")).Replace(">AppQuick<", ">Standard<"));
            try
            {
                using (var app = new TestApp(serverArgs: "--data \"" + seed + "\""))
                {
                    app.SignIn("tech", "tech123");
                    app.Expect("message: The server has no tableaus for quick tabs.");
                    app.Run("button 1");
                    app.Run("tap slide_menue_quicktableaus");
                    app.Expect("dialog: No quick tableaus");
                    app.Run("button 1");
                    app.Expect("screen: TalvevikNavigationController > ViewTalvevikJalratixFunctions");
                }
            }
            finally { File.Delete(seed); }
        }
    }
}
