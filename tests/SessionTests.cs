using System.Threading;
using talvevik.jalratix.mobile.android;
using talvevik.jalratix.mobile.android.WebServiceTimer;
using Xunit;

namespace Tests
{
    public class SessionTests
    {
        static void SignInRemembered(TestApp app)
        {
            app.EnterServer(app.Url);
            app.Expect("screen: ViewControllerLogin");
            app.Run("tap SwitchRememberMe");
            app.Login("admin", "admin123");
            app.Expect("screen: TalvevikNavigationController");
            app.Run("tab 7");
        }

        // Job 5: the server ends the session; the next call's fault shows a toast, returns to sign-in, which signs in again.
        [Fact]
        public void LostSessionShowsToastAndSignsInAgain()
        {
            using (var app = new TestApp())
            {
                SignInRemembered(app);
                app.Run("tap slide_menue_timers");
                app.Expect("screen: ViewControllerTimer");
                app.Server("expire");
                app.ExpectServer("sessions expired: 1");
                app.Run("tap View_TALVEVIK_Timer_ToggleButton:1");
                app.Expect("toast: The session has timed out.");
                app.Expect("screen: TalvevikNavigationController");
            }
        }

        // Job 5, server gone: calls are retried for 30 s, then the app returns to sign-in and says why; a full queue
        // of failing calls does not end the data layer on the way.
        [Fact]
        public void ServerGoneReturnsToSignInEvenWithAFullQueue()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                app.StopServer();
                var dsl = ((AppDelegate)app.Device.Application).DataServiceLayer;
                var timer = new TimerEvent { id = "1", Description = "Morning lights", Times = new Time[0] };
                for (int i = 0; i < 40; i++) dsl.AddOrReplaceTimer(timer, 0);
                Assert.True(app.Device.WaitFor(s => s.StartsWith("screen: ViewControllerLogin") && s.Contains("toast: Cannot connect to the server."), 60000), app.Device.Show());
            }
        }

        // Job 5: a call queued while a sign-in is pending is dropped by that sign-in, and its caller is let go.
        [Fact]
        public void CallQueuedBeforeAPendingSignInIsLetGo()
        {
            using (var app = new TestApp())
            {
                app.SignIn();
                var dsl = ((AppDelegate)app.Device.Application).DataServiceLayer;
                var finished = new ManualResetEvent(false);
                dsl.LoginAsync("admin", "admin123");
                dsl.GetServerInfo(TestApp.Timeout, finished);
                Assert.True(finished.WaitOne(0));
            }
        }

        // Job 23: logout (after No keeps the session) signs out and returns to sign-in without signing in by itself;
        // signing in again with remember-me off keeps the tab screen and forgets the credentials for the next start.
        [Fact]
        public void LogoutReturnsToSignInWithoutSigningInAgain()
        {
            using (var app = new TestApp())
            {
                SignInRemembered(app);
                Assert.Contains("Do you want to sign out?", app.Run("tap slide_menue_logout"));
                Assert.Contains("screen: TalvevikNavigationController", app.Run("button 2"));
                app.Run("tap slide_menue_logout");
                app.Run("button 1");
                app.ExpectServer("logout: admin");
                app.Expect("screen: ViewControllerLogin");
                var screen = app.Run("show");
                Assert.Contains("screen: ViewControllerLogin", screen);
                Assert.Contains("SwitchRememberMe ToggleButton [x]", screen);
                Assert.DoesNotContain("progress:", screen);

                app.Run("tap SwitchRememberMe");
                app.Run("tap ImageviewLoginButton");
                app.Expect("screen: TalvevikNavigationController");
                // Signed in again in the same run: the launcher leaves the app as it is.
                Assert.Contains("screen: TalvevikNavigationController", app.Run("start Main"));
                var phone = TestApp.Boot(app.DataFolder);
                try
                {
                    Assert.True(phone.WaitFor("screen: ViewControllerLogin", TestApp.Timeout), phone.Show());
                    Assert.Contains("EditTextFieldUsername EditText hint", phone.Show());
                }
                finally { TestApp.Shutdown(phone); }
            }
        }
    }
}
