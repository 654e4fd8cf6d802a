using System;
using Xunit;

namespace Tests
{
    // Jobs 11-13: macros, timers, timer details.
    public class MacroTimerTests
    {
        static TestApp Open(string entry, string screen)
        {
            var app = new TestApp();
            app.SignIn();
            app.Run("tab 7");
            app.Run("tap " + entry);
            app.Expect("screen: " + screen);
            return app;
        }

        // A time row as the details screen writes it (the device's short time format).
        static string Row(int n, string time, string name)
        {
            return string.Format("{0}: {1} h | {2}\n", n, DateTime.Parse(time).ToShortTimeString(), name);
        }

        // Job 11: the macros listed; a tap runs one and says it worked, or (deleted on the server meanwhile) that it did not.
        [Fact]
        public void MacroTapRunsItAndSaysWhetherItWorked()
        {
            using (var app = Open("slide_menue_makros", "ViewControllerMacro"))
            {
                Assert.Contains("0: Lights off\n    1: All blinds up\n    2: Leaving home", app.Expect("2: Leaving home"));
                app.Run("item ListView_Macro 1");
                app.ExpectServer("macro executed: All blinds up");
                app.Expect("toast: Macro All blinds up executed.");

                app.Server("delete macro Leaving home");
                app.ExpectServer("macro deleted: Leaving home");
                app.Run("item ListView_Macro 2");
                app.Expect("toast: Macro Leaving home could not be executed.");
            }
        }

        // Job 12: timers sorted by name with their switching times; the toggle switches one on the server.
        [Fact]
        public void TimerListShowsTimesAndToggleSwitchesOnServer()
        {
            using (var app = Open("slide_menue_timers", "ViewControllerTimer"))
            {
                string screen = app.Expect("4: 3 timers");
                Assert.Contains("1: Garden irrigation | 21:00 | [ ] OFF\n    2: Holiday | No switching times | [x] ON\n    3: Morning lights | 06:30,08:00 | [x] ON", screen);
                app.Run("tap View_TALVEVIK_Timer_ToggleButton:1");
                app.ExpectServer("timer saved: id=2 enabled=true Description=Garden irrigation");
                app.Expect("1: Garden irrigation | 21:00 | [x] ON");
                // Header and footer rows take the tap themselves: no details open.
                Assert.Contains("screen: ViewControllerTimer\n", app.Run("item listView 0"));
                Assert.Contains("screen: ViewControllerTimer\n", app.Run("item listView 4"));
            }
        }

        // Job 13: a picked time replaces the tapped row's time (rows re-sorted), long-press renames, the toggle saves.
        [Fact]
        public void TimerDetailsSaveTimeNameAndToggle()
        {
            using (var app = Open("slide_menue_timers", "ViewControllerTimer"))
            {
                app.Run("item listView 3");
                string screen = app.Expect("screen: ViewControllerTimerDetails");
                Assert.Contains(Row(1, "06:30", "On") + "    " + Row(2, "08:00", "Off"), screen);
                Assert.Contains("dialog: time 08:00", app.Run("item listView2 2"));
                app.Run("time 05:10");
                app.ExpectServer("timer saved: id=1 enabled=true Description=Morning lights Times=06:30:00,05:10:00");
                app.Expect(Row(1, "05:10", "Off") + "    " + Row(2, "06:30", "On"));

                // Each rename rebuilds the list once: the two times and the footer, nothing doubled.
                for (int i = 0; i < 10; i++)
                {
                    string name = i % 2 == 0 ? "Dawn" : "Morning lamps";
                    Assert.Contains("buttons: [1] OK [2] Cancel", app.Run("longtap textViewTimer"));
                    app.Run("type dialog " + name);
                    app.Run("button 1");
                    app.Expect("textViewTimer TextView \"" + name + "\"");
                    app.Expect("3: 2 switching times");
                    Assert.Contains(Row(1, "05:10", "Off") + "    " + Row(2, "06:30", "On") + "    3: 2 switching times\n", app.Run("wait 0.3"));
                }
                app.ExpectServer("Description=Dawn Times=05:10:00,06:30:00");

                app.Run("tap toggleButtonTimer");
                app.ExpectServer("timer saved: id=1 enabled=false Description=Morning lamps");
                app.Expect("textViewTimerStatus TextView \"Off\"");

                // With the server gone the picked time is posted off the UI thread, which answers at once.
                app.Run("item listView2 1");
                app.StopServer();
                Assert.Contains("progress: Please wait...", app.Run("time 19:45"));
            }
        }

        // A timer deleted on the server meanwhile: list and details toggles, a time and a rename go back and say so; an unknown id shows the note.
        [Fact]
        public void FailedTogglesGoBackAndSaySo()
        {
            using (var app = Open("slide_menue_timers", "ViewControllerTimer"))
            {
                app.Expect("4: 3 timers");
                app.Server("delete timer 3");
                app.ExpectServer("timer deleted: 3");
                app.Run("tap View_TALVEVIK_Timer_ToggleButton:2");
                Assert.Contains("2: Holiday | No switching times | [x] ON", app.Expect("dialog: Error"));
                app.Run("button 1");

                app.Run("item listView 1");
                app.Expect("textViewTimer TextView \"Garden irrigation\"");
                app.Server("delete timer 2");
                app.ExpectServer("timer deleted: 2");
                app.Run("tap toggleButtonTimer");
                string screen = app.Expect("dialog: Timer not updated");
                Assert.Contains("toggleButtonTimer ToggleButton [ ] \"OFF\"", screen);
                Assert.Contains("textViewTimerStatus TextView \"Off\"", screen);
                app.Run("button 1");

                // A refused time and a refused rename show the old time and name again, also once the rows are rebuilt.
                app.Run("item listView2 1");
                app.Run("time 19:45");
                app.Expect("message: The change to the timer could not be saved.");
                app.Run("button 1");
                app.Run("longtap textViewTimer");
                app.Run("type dialog Lawn");
                app.Run("button 1");
                screen = app.Expect("message: The change to the timer could not be saved.");
                Assert.Contains("textViewTimer TextView \"Garden irrigation\"", screen);
                Assert.Contains(Row(1, "21:00", "Start"), screen);
                app.Run("button 1");

                screen = app.Run("start ViewControllerTimerDetails");
                Assert.Contains("message: This timer does not exist.", screen);
                Assert.DoesNotContain("error:", screen);
            }
        }
    }
}
