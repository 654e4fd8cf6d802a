/*
 * Covers first start, server setup and sign-in. A local HttpListener answers every request with a
 * SOAP fault lacking the detail element, to test how such a fault is shown. The tests check the
 * setup screen's refusals and its list of stored addresses. They also cover a wrong password, the
 * show-password box, and remember-me, shown by a second device booted on the same data folder. A
 * last test moves old quick-tableau preferences into the server's custom data.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.App;
using Android.Preferences;
using talvevik.jalratix.mobile.android.DataSource;
using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        // A server whose every answer is a SOAP fault without the optional detail element.
        static HttpListener PlainFaultServer(out string url)
        {
            // Binding to port 0 lets the system pick a free port; it is read and released, then
            // the HttpListener takes it.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
            tcp.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The faultstring is the text the app is expected to show in its error label.
            byte[] fault = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
                + "<faultcode>soap:Server</faultcode><faultstring>The server is busy.</faultstring></soap:Fault></soap:Body></soap:Envelope>");
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // GetContext blocks until a request arrives; once the listener is disposed
                        // it throws, and the catch ends the thread.
                        var context = listener.GetContext();
                        // Status 500 is the usual HTTP status for a SOAP fault.
                        context.Response.StatusCode = 500;
                        context.Response.ContentType = "text/xml; charset=utf-8";
                        context.Response.OutputStream.Write(fault, 0, fault.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }   // the listener was closed
            }) { IsBackground = true }.Start();
            return listener;
        }

        // Job 1: first start shows server setup (WidgetServices started), sign-in leads to tabs; launching a running app just closes Main.
        [Fact]
        public void FirstStartShowsServerSetupAndSignInLeadsToTabs()
        {
            using (var app = new TestApp())
            {
                var screen = app.Expect("screen: ViewControllerUrl");
                Assert.Contains("textViewUrl EditText", screen);
                // A widget badge on the first screen shows the widget services were started at
                // launch.
                Assert.Contains("widget: textview_badge=", screen);
                app.SignIn();
                app.ExpectServer("login: admin");
                // Starting Main while the app runs leaves the tab screen in front.
                Assert.Contains("screen: TalvevikNavigationController", app.Run("start Main"));
            }
        }

        // Job 2: an empty field, a wrong address and a server's fault without detail are refused; an address without scheme
        // and slash is stored normalised and offered in the stored-address list of server setup (reached by the sign-in's
        // change-server link).
        [Fact]
        public void ServerSetupRefusesBadAddressesAndOffersTheStoredOne()
        {
            using (var app = new TestApp())
            {
                app.EnterServer("");
                Assert.Contains("labelError TextView \"Please enter a server address.\"", app.Expect("labelError"));
                // Nothing listens on port 1, so the attempt fails and the change-server layout is
                // offered.
                app.EnterServer("http://127.0.0.1:1/");
                var screen = app.Expect("labelError TextView \"Cannot connect to the server.\"");
                Assert.Contains("relativeLayout_imageviewChangeUrl RelativeLayout", screen);
                // Disposing the listener at the end of the block stops its answering thread.
                using (PlainFaultServer(out string busy))
                {
                    app.EnterServer(busy);
                    app.Expect("labelError TextView \"The server is busy.\"");
                }
                app.EnterServer(app.Url.Substring("http://".Length).TrimEnd('/'));
                app.Expect("screen: ViewControllerLogin");

                app.Run("tap LayoutLoginChangeUrl");
                app.Run("type textViewUrl 127.0.0.1:1");
                // Tapping the field lists stored addresses; entry 0 is the full normalised URL,
                // not the typed text.
                Assert.Contains("0: " + app.Url + " |", app.Run("tap textViewUrl"));
                // Picking the entry replaces the wrong address typed before.
                Assert.Contains("textViewUrl EditText \"" + app.Url + "\"", app.Run("item list 0"));
                app.Run("tap imageViewUrlOKButton");
                app.Expect("labelError TextView \"Connection succeeded.\"");
                // From the change-server screen, Back returns to sign-in.
                Assert.Contains("screen: ViewControllerLogin", app.Run("back"));
            }
        }

        // Job 3: the captions; wrong password, show password, remember-me: the next start signs in by itself.
        [Fact]
        public void SignInRejectsWrongPasswordAndRemembersCredentials()
        {
            using (var app = new TestApp())
            {
                app.EnterServer(app.Url);
                var screen = app.Expect("screen: ViewControllerLogin");
                Assert.Contains("LabelLoginRememberMe TextView \"Remember me\"", screen);
                Assert.Contains("TextviewLoginButton TextView \"Sign in\"", screen);
                Assert.Contains("TextviewLoginChangeUrl TextView \"Change server\"", screen);
                app.Login("admin", "wrong");
                app.Expect("label_loginError TextView \"Sign-in failed. Check user name and password.\"");
                app.ExpectServer("login failed: admin");
                app.Run("type EditTextFieldPassword admin123");
                Assert.Contains("EditTextFieldPassword EditText \"admin123\"", app.Run("tap CheckboxShowPassword"));
                // The second tap hides the password again, so its text no longer appears on
                // screen.
                Assert.DoesNotContain("admin123", app.Run("tap CheckboxShowPassword"));
                app.Run("tap SwitchRememberMe");
                app.Run("tap ImageviewLoginButton");
                app.Expect("screen: TalvevikNavigationController");

                // A second device on the same data folder signs in without input, since
                // remember-me was set.
                var phone = TestApp.Boot(app.DataFolder);
                try
                {
                    Assert.True(phone.WaitFor("screen: TalvevikNavigationController", TestApp.Timeout), phone.Show());
                }
                finally { TestApp.Shutdown(phone); }
            }
        }

        // Job 3: the first sign-in of a user without custom data moves the old quick-tableau prefs to the server and drops them.
        [Fact]
        public void FirstSignInMovesOldQuickTableauPrefsToCustomData()
        {
            using (var app = new TestApp())
            {
                var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
                // Old-style preferences: a first tableau by group and id plus one recent entry,
                // which together make the two saved strings checked below.
                prefs.Edit().PutString(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUGROUPNAME, "Garden").PutString(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUID, "Gate")
                    .PutString("RecentTableaus", "Ground floor\\Overview").Commit();
                app.SignIn("tech", "tech123");
                app.ExpectServer("custom data saved: tech (2 strings)");
                // The migrated first tableau becomes quick tab 0.
                app.Expect("tabs: 0:Gate");
                Assert.False(prefs.Contains(Prefs.STANDARDUSERDEFAULTS_FIRSTTABLEAUID));
                Assert.False(prefs.Contains("RecentTableaus"));
            }
        }
    }
}
