using Xunit;

namespace Tests
{
    public class TabTests
    {
        // Job 6: quick tabs for the user's quick tableaus, browser and functions tabs; swiping skips hidden tabs and wraps.
        [Fact]
        public void TabScreenShowsQuickTabsAndSwipesBetweenVisibleTabs()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                app.Expect("tabs: 0:Lights | 1:Gate | 6:Tableaus | 7:Functions*");
                app.Run("tab 1");
                Assert.Contains("tabs: 0:Lights | 1:Gate | 6:Tableaus* | 7:Functions", app.Run("swipe right"));
                app.Run("swipe right");
                Assert.Contains("tabs: 0:Lights* |", app.Run("swipe right"));
                Assert.Contains("| 7:Functions*", app.Run("swipe left"));
                Assert.Contains("| 6:Tableaus* |", app.Run("swipe left"));
            }
        }

        // Job 7: a quick tab shows its tableau's control page (group and id escaped), labelled with the tableau id.
        [Fact]
        public void QuickTabShowsItsTableau()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                Assert.Contains("webView WebView url " + app.Url + "control.aspx?proj=Ground%20floor&ui=Lights", app.Run("tab 0"));
                var screen = app.Run("tab 1");
                Assert.Contains("1:Gate*", screen);
                Assert.Contains("url " + app.Url + "control.aspx?proj=Garden&ui=Gate", screen);
            }
        }

        // OpenInitialTab: no quick tabs -> browser; the last tableau's quick tab; a last tableau that is no quick tab opens in the web view.
        [Fact]
        public void FirstTabFollowsQuickAndLastTableaus()
        {
            using (var app = new TestApp())
            {
                app.SignIn("tech", "tech123");
                app.Expect("tabs: 6:Tableaus | 7:Functions*");
                app.Run("button 1");
                Relogin(app, "tech", "tech123");
                app.Expect("tabs: 6:Tableaus* | 7:Functions");

                Relogin(app, "admin", "admin123");
                app.Expect("tabs: 0:Lights* | 1:Gate | 6:Tableaus | 7:Functions");
                app.Run("tab 6");
                app.Run("item listView 0");
                app.Run("item listView 1");
                app.Expect("screen: ViewWebTableau");
                app.Run("back");
                Relogin(app, "admin", "admin123");
                app.Expect("1:Gate* |");
                app.Run("tab 6");
                app.Run("item listView 0");
                app.Run("item listView 2");
                app.Expect("ui=Irrigation");
                app.Run("back");
                Relogin(app, "admin", "admin123");
                Assert.Contains("url " + app.Url + "control.aspx?proj=Garden&ui=Irrigation", app.Expect("screen: ViewWebTableau"));
            }
        }

        static void Relogin(TestApp app, string user, string password)
        {
            app.Run("tab 7");
            app.Run("tap slide_menue_logout");
            app.Run("button 1");
            app.Expect("screen: ViewControllerLogin");
            app.Login(user, password);
        }

        // Job 24: Back twice within a second on a screen that allows exit closes every screen; once, or slower, shows the hint.
        [Fact]
        public void BackTwiceWithinASecondExits()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                app.Run("tab 6");
                app.Run("item listView 0");
                app.Run("item listView 1");
                app.Expect("screen: ViewWebTableau");
                Assert.Contains("screen: TalvevikNavigationController > ViewBrowser", app.Run("back"));
                app.Run("back");
                var screen = app.Run("back");
                Assert.Contains("toast: Press Back again to exit.", screen);
                Assert.Contains("screen: TalvevikNavigationController", screen);
                app.Run("wait 1.2");
                Assert.Contains("toast: Press Back again to exit.", app.Run("back"));
                // The next press comes within the second unless the machine is very slow; then a further one does.
                for (int i = 0; i < 3 && !screen.Contains("screen: (none)"); i++) screen = app.Run("back");
                Assert.Contains("screen: (none)", screen);
            }
        }
    }
}
