/*
 * Drives the app through the monitoring rules list and the push set-up of single events, and
 * checks both the screen text and the lines the server logs. The helpers build on each other. Hub
 * signs in and reaches the monitoring hub. Rules and PushSetup start from the hub, and PushSetup
 * ends in Open, which picks one event row of the push screen. Id takes an action id out of a
 * saved-action server line so that later expectations can name that action. Each test owns one
 * TestApp inside a using block, so the app is disposed of when the test ends.
 */
using System.Linq;
using talvevik.jalratix.mobile.android;
using Xunit;

namespace Tests
{
    // Jobs 16 (monitoring rules) and 18 (the push action of an event).
    public class MonitoringTests
    {
        // Signed in, Functions -> monitoring hub.
        static void Hub(TestApp app)
        {
            app.SignIn();
            app.Run("tab 7");
            app.Run("tap slide_menue_monitoring");
            app.Expect("screen: ViewControllerTalvevikInfo");
        }

        /// <summary>
        /// Opens the rules list from the hub and returns its screen text once the header reports
        /// three rules, so callers can assert on single rows of it.
        /// </summary>
        static string Rules(TestApp app)
        {
            Hub(app);
            app.Run("tap imageview_icon_monitoring_settings");
            return app.Expect("4: 3 monitoring rules");
        }

        // Push switched on, then the push set-up of the event in that row of the push screen.
        static string PushSetup(TestApp app, int row)
        {
            Hub(app);
            app.Run("tap imageview_icon_pushnotes_setup");
            app.Expect("screen: ViewControllerMonitoringPushNote");
            // Switching push on has to log a device registration on the server before the toggle
            // is expected to read ON. The empty suffix after "device registered: " accepts any
            // device string.
            app.Run("tap ActionSettingsPushNotificationToggleButton");
            app.ExpectServer("device registered: ");
            app.Expect("ToggleButton [x] \"ON\"");
            // Returns the push set-up screen text from Open, so callers can check its rows, such
            // as the alert row naming the event.
            return Open(app, row);
        }

        static string Open(TestApp app, int row)
        {
            // The row number is passed as text in the item command, so row 3 becomes "item
            // monitoringpushnotelist 3".
            app.Run("item monitoringpushnotelist " + row);
            return app.Expect("MonitoringForwardActionTitleText TextView \"Push set-up\"");
        }

        // The id in a server line "monitoring action saved: id=ID name=...".
        static string Id(string saved)
        {
            // For the line "monitoring action saved: id=7 name=X", start lands just after "id=",
            // and the substring runs up to the next space, giving "7". This relies on a space
            // following the id, which the "name=" field provides.
            int start = saved.IndexOf("id=") + 3;
            return saved.Substring(start, saved.IndexOf(' ', start) - start);
        }

        [Fact]
        public void RulesAreListedSwitchedShownAndRenamed()
        {
            using (var app = new TestApp())
            {
                string list = Rules(app);
                // The rows read number, name, description and toggle state. Row 1 is on and row 2
                // is off at the start.
                Assert.Contains("1: Boiler fault | Boiler fault | [x] ON", list);
                Assert.Contains("2: Garden gate open | Garden gate open | [ ] OFF", list);
                app.Run("tap cell_input_righttogglebutton:2");
                // Tapping the toggle of row 2 saves the event with id=3, while row 1 later saves
                // as id=2, so row numbers and event ids differ.
                app.ExpectServer("monitoring event saved: id=3 enabled=true Description=Garden gate open");
                app.Expect("2: Garden gate open | Garden gate open | [x] ON");

                app.Run("item screen_monitoring_mainlist 1");
                Assert.Contains("MonitoringListActiv TextView \"On\"", app.Expect("MonitoringListTag TextView \"Boiler fault\""));
                // A long tap on the name opens a text dialog. Button 1 accepts it, and the new
                // name is saved under the same id 2 with enabled unchanged.
                app.Run("longtap MonitoringListTag");
                app.Run("type dialog Boiler broken");
                app.Run("button 1");
                app.ExpectServer("monitoring event saved: id=2 enabled=true Description=Boiler broken");
                app.Expect("MonitoringListTag TextView \"Boiler broken\"");
                app.Run("back");
                // After back, the list shows the new name in row 1, so the rename reaches the list
                // as well as the details.
                app.Expect("1: Boiler broken | Boiler broken | [x] ON");
            }
        }

        [Fact]
        public void AFailedSwitchIsPutBackAndAnEmptyRuleNameChangesNothing()
        {
            using (var app = new TestApp())
            {
                Rules(app);
                // The server deletes event 3, the rule in row 2, while the app still lists it. The
                // next toggle tap therefore fails.
                app.Server("delete event 3");
                app.ExpectServer("event deleted: 3");
                app.Run("tap cell_input_righttogglebutton:2");
                // The failed save shows a Connection failed dialog, and the same screen already
                // shows row 2 back at OFF.
                Assert.Contains("2: Garden gate open | Garden gate open | [ ] OFF", app.Expect("dialog: Connection failed"));
                app.Run("button 1");
                // The data layer's next sync (here: another rule saved unchanged) drops the rule, still on the list:
                // its details close, and the list follows.
                var dsl = ((AppDelegate)app.Device.Application).DataServiceLayer;
                Assert.True(dsl.AddOrReplaceMonitoringEvent(dsl.GetMonitoringEvents().First(e => e.id == "2")));
                // After the sync, opening row 2 must not produce an error line, and the screen
                // must report only two rules.
                string list = app.Run("item screen_monitoring_mainlist 2");
                Assert.DoesNotContain("error:", list);
                Assert.Contains("3: 2 monitoring rules", list);

                app.Run("item screen_monitoring_mainlist 1");
                app.Expect("MonitoringListTag TextView \"Boiler fault\"");
                app.Run("longtap MonitoringListTag");
                // An empty name is typed and accepted with button 1.
                app.Run("type dialog ");
                app.Run("button 1");
                // The toggle is tapped only once no progress line remains on the screen. The save
                // that follows still carries Description=Boiler fault, which shows that the empty
                // name changed nothing.
                Assert.True(app.Device.WaitFor(s => !s.Contains("progress:"), TestApp.Timeout), app.Device.Show());
                app.Run("tap MonitoringListToggleButton");
                app.ExpectServer("monitoring event saved: id=2 enabled=false Description=Boiler fault");

                // Two rules of one name: each row opens its own rule.
                app.Run("longtap MonitoringListTag");
                // Renaming rule id 2 to Window open kitchen gives it the same name as event 1.
                app.Run("type dialog Window open kitchen");
                app.Run("button 1");
                app.ExpectServer("monitoring event saved: id=2 enabled=false Description=Window open kitchen");
                string rules = app.Run("back");
                foreach (int row in new[] { 1, 2 })
                {
                    // Whether a row is on is read from its toggle in the list that back returned.
                    // A row showing [x] ON must open details reading On, and any other row must
                    // read Off, so a mixed-up row shows the wrong state.
                    bool on = rules.Contains(row + ": Window open kitchen | Window open kitchen | [x] ON");
                    app.Run("item screen_monitoring_mainlist " + row);
                    app.Expect("MonitoringListActiv TextView \"" + (on ? "On" : "Off") + "\"");
                    app.Run("back");
                }
            }
        }

        [Fact]
        public void PushActionIsComposedSavedAndShownAgain()
        {
            using (var app = new TestApp())
            {
                // A new action starts from the event (Window open kitchen, id 1).
                Assert.Contains("AlertValueFirstRow TextView \"Window open kitchen\"", PushSetup(app, 3));
                app.Run("tap MonitoringPushSetupActionLayout");
                // Choice 0 starts a new action, whose name is typed into the dialog.
                app.Run("choose 0");
                app.Run("type dialog Kitchen push");
                app.Run("button 1");
                app.Run("tap MonitoringPushSetupPriorityLayout");
                app.Run("item ListViewMonitoringDetailsPriority 3");
                app.Run("type TextViewMonitoringDetailsOpenUrl 127.0.0.1/door");
                app.Run("enter TextViewMonitoringDetailsOpenUrl");
                app.Expect("3: Open a URL | http://127.0.0.1/door | img:icon_checked");
                app.Run("back");
                app.Run("tap MonitoringPushSetupAlertLayout");
                app.Run("type AlertView Kitchen window is open!");
                app.Run("back");
                app.Run("tap MonitoringPushSetupSoundLayout");
                // The vibration toggle is tapped once, and the saved action later carries
                // vibrate=false.
                app.Run("tap toggleButtonSoundVibration");
                app.Run("tap rl_pushNotificationRingtone");
                // Sound list item 2 is shown as Bell in the ringtone row.
                app.Run("item listViewSounds 2");
                app.Run("back");
                app.Expect("textViewRingtoneName TextView \"Bell\"");
                app.Run("back");
                string screen = app.Expect("ActionViewFirstRow TextView \"Kitchen push\"");
                Assert.Contains("PriorityValuesFistRow TextView \"Open URL: http://127.0.0.1/door\"", screen);
                Assert.Contains("AlertValueFirstRow TextView \"Kitchen window is open!\"", screen);
                app.Run("back");
                // Back from the set-up screen asks whether to save, and button 1 confirms.
                app.Run("button 1");
                string saved = app.ExpectServer("monitoring action saved: ");
                Assert.Contains("name=Kitchen push alertText=Kitchen window is open!", saved);
                Assert.Contains("vibrate=false", saved);
                // The server first logs the saved action and then links event 1 to that action's
                // id, which Id reads from the save line.
                app.ExpectServer("event 1 action " + Id(saved));

                // After saving, row 3 shows the switched-on icon.
                app.Expect("3: Window open kitchen | Window open kitchen | img:icon_monitoring_switchon");
                Assert.Contains("from the event Window open kitchen?", app.Run("longitem monitoringpushnotelist 3"));
                // Button 2 declines removing the action, so reopening row 3 still shows the saved
                // name and sound.
                app.Run("button 2");
                screen = Open(app, 3);
                Assert.Contains("ActionViewFirstRow TextView \"Kitchen push\"", screen);
                Assert.Contains("SoundValuesFistRow TextView \"Bell\"", screen);
            }
        }

        [Fact]
        public void ActionNamesMustBeNewNoActionClearsTheTargetAndAFailedSaveStays()
        {
            using (var app = new TestApp())
            {
                PushSetup(app, 3);
                app.Run("tap MonitoringPushSetupActionLayout");
                // Choice 2 lists saved actions. Item 1, Boiler alert, brings its name and its URL
                // target into the screen.
                app.Run("choose 2");
                app.Run("item MonitoringDetailsActionList 1");
                Assert.Contains("Open URL: http://127.0.0.1/boiler", app.Expect("ActionViewFirstRow TextView \"Boiler alert\""));
                app.Run("tap MonitoringPushSetupPriorityLayout");
                // Priority item 1 sets No action, which replaces the URL target shown before.
                app.Run("item ListViewMonitoringDetailsPriority 1");
                app.Run("back");
                app.Expect("PriorityValuesFistRow TextView \"No action\"");

                app.Run("tap MonitoringPushSetupActionLayout");
                app.Run("choose 0");
                // Both a name already in use and an empty name are refused, each bringing back the
                // Action name dialog instead of accepting.
                foreach (string refused in new[] { "Kitchen window alert", "" })
                {
                    app.Run("type dialog " + refused);
                    Assert.Contains("dialog: Action name", app.Run("button 1"));
                }
                app.Run("type dialog Boiler push");
                app.Run("button 1");
                app.Run("back");
                app.Run("button 1");
                // The save is checked by the action id 2 and the new name, and its line must end
                // with priority=No action.
                Assert.EndsWith("priority=No action", app.ExpectServer("monitoring action saved: id=2 name=Boiler push"));
                app.ExpectServer("event 1 action 2");

                // Saving for an event the server no longer has keeps the screen open.
                app.Expect("3: Window open kitchen | Window open kitchen | img:icon_monitoring_switchon");
                Open(app, 3);
                app.Run("tap MonitoringPushSetupAlertLayout");
                app.Run("type AlertView Boiler!");
                app.Run("back");
                // Event 1 is deleted on the server after the alert text was edited, so the save
                // that follows has no event to attach to.
                app.Server("delete event 1");
                app.ExpectServer("event deleted: 1");
                app.Run("back");
                app.Run("button 1");
                // The Not saved dialog appears over a screen that still holds the edited alert
                // text.
                Assert.Contains("AlertValueFirstRow TextView \"Boiler!\"", app.Expect("dialog: Not saved"));
                app.Run("button 1");
                app.Run("tap DevicesTableAddLayout");
                // Saving again through DevicesTableAddLayout gives the same dialog, and the edited
                // alert text is still kept.
                Assert.Contains("AlertValueFirstRow TextView \"Boiler!\"", app.Expect("dialog: Not saved"));
            }
        }

        [Fact]
        public void SavedActionsAreRenamedOnlyUnusedOnesDeletedAndOneNamedLikeTheEventOffered()
        {
            using (var app = new TestApp())
            {
                // The event's new action is saved, then replaced by Boiler alert: it is unused then.
                PushSetup(app, 3);
                // DevicesTableAddLayout saves straight away. The new action's id is kept as spare,
                // and event 1 is linked to it.
                app.Run("tap DevicesTableAddLayout");
                string spare = Id(app.ExpectServer("monitoring action saved: "));
                app.ExpectServer("event 1 action " + spare);
                app.Expect("3: Window open kitchen | Window open kitchen | img:icon_monitoring_switchon");
                Open(app, 3);
                app.Run("tap MonitoringPushSetupActionLayout");
                app.Run("choose 2");
                app.Run("item MonitoringDetailsActionList 1");
                // Linking event 1 to action 2 leaves the spare action attached to no event.
                app.Run("tap DevicesTableAddLayout");
                app.ExpectServer("event 1 action 2");
                app.Expect("screen: ViewControllerMonitoringPushNote");
                Open(app, 3);
                app.Run("tap MonitoringPushSetupActionLayout");
                app.Run("choose 2");
                // The saved-action list now holds three actions, which gives the row numbers used
                // below.
                app.Expect("4: 3 actions loaded.");

                // The event's own action can only be renamed, not to a name in use.
                Assert.DoesNotContain("Delete action", app.Run("longitem MonitoringDetailsActionList 1"));
                app.Run("choose 0");
                app.Run("type dialog Kitchen window alert");
                // Renaming to a name already in use brings the Rename action dialog back rather
                // than saving.
                Assert.Contains("dialog: Rename action", app.Run("button 1"));
                app.Run("type dialog Boiler fault alarm");
                app.Run("button 1");
                app.ExpectServer("monitoring action saved: id=2 name=Boiler fault alarm");
                app.Expect("1: Boiler fault alarm");

                // Kitchen window alert is used by the seed's phone.
                app.Run("longitem MonitoringDetailsActionList 2");
                app.Run("choose 1");
                app.Run("button 1");
                // Item 2 is still in use, so deleting it is refused with a message.
                app.Expect("The action could not be deleted.");
                app.Run("button 1");
                app.Run("longitem MonitoringDetailsActionList 3");
                app.Run("choose 1");
                app.Run("button 1");
                // Item 3 is the spare action. Its deletion is logged on the server by the spare
                // id, and the list drops to two actions.
                app.ExpectServer("monitoring action deleted: " + spare);
                app.Expect("3: 2 actions loaded.");

                // An event without this device's action offers the saved one starting with its name.
                app.Run("back");
                app.Run("back");
                app.Run("item monitoringpushnotelist 1");
                // Row 1 is Boiler fault, and the offered action Boiler fault alarm starts with
                // that name. Accepting it fills the action row.
                app.Expect("message: Boiler fault alarm");
                app.Run("button 1");
                app.Expect("ActionViewFirstRow TextView \"Boiler fault alarm\"");
            }
        }
    }
}
