/*
 * Drives the app through a TestApp session to check the tableau browser and its strip of recently
 * used tableaus. The first test opens a tableau from a group, checks the web view's address and
 * the server's custom-data save, then checks the recent strip's order and that its slots reopen by
 * id. The second seeds the recent list in the preferences before sign-in and checks the sixth slot
 * of the upright layout.
 */
using Android.App;
using Android.Preferences;
using Xunit;

namespace Tests
{
    public class BrowserTests
    {
        // Job 8: groups, a group's tableaus (back entry at 0), the web view, the recent strip (shown by name, reopened by id), the custom data saved.
        [Fact]
        public void OpenedTableauShowsAndComesFirstAmongRecent()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                var screen = app.Run("tab 6");
                Assert.Contains("0: Garden |", screen);
                Assert.Contains("1: Ground floor |", screen);
                Assert.Contains("textView_lastusedNo1 TextView \"Overview\"", screen);
                screen = app.Run("item listView 0");
                Assert.Contains("0: Back to groups", screen);
                Assert.Contains("2: Irrigation |", screen);
                // Row 2 of the Garden group opens the web view on control.aspx with the group as
                // proj and the tableau id as ui.
                Assert.Contains("url " + app.Url + "control.aspx?proj=Garden&ui=Irrigation", app.Run("item listView 2"));
                app.ExpectServer("custom data saved: admin");
                screen = app.Run("back");
                // The first slot reads "Sprinklers" although the id opened was Irrigation: the
                // strip shows the tableau's name, not its id.
                Assert.Contains("textView_lastusedNo1 TextView \"Sprinklers\"", screen);
                Assert.Contains("textView_lastusedNo2 TextView \"Overview\"", screen);
                Assert.Contains("0: Garden |", app.Run("item listView 0"));
                Assert.Contains("ui=Overview", app.Run("tap button_lastusedNo2"));
                app.Run("back");
                // Reopening Overview through slot 2 moved it to slot 1 and pushed Irrigation down,
                // so slot 2 now opens ui=Irrigation.
                Assert.Contains("url " + app.Url + "control.aspx?proj=Garden&ui=Irrigation", app.Run("tap button_lastusedNo2"));
            }
        }

        // Job 8: an upright phone gets the portrait layout with its six recent slots.
        [Fact]
        public void UprightPhoneShowsSixRecentTableaus()
        {
            using (var app = new TestApp())
            {
                // Six entries, each group and id joined by a backslash and separated by colons;
                // Garden\Pond is sixth, so it lands in the sixth slot.
                PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit().PutString("RecentTableaus",
                    "Garden\\Gate:Garden\\Irrigation:Ground floor\\Lights:Ground floor\\Heating:Ground floor\\Overview:Garden\\Pond").Commit();
                app.SignIn("tech", "tech123");
                // The tech user gets the first-start quick-tableau prompt; OK dismisses it before
                // the tabs are checked.
                app.Expect("buttons: [1] OK [2] Edit");
                app.Run("button 1");
                Assert.Contains("textView_lastusedNo6 TextView \"Pond\"", app.Run("tab 6"));
            }
        }
    }
}
