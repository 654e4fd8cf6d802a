/*
 * Builds self-signed certificates with openssl in a temporary folder and starts the test server
 * over https with one of them, then checks the app's certificate prompt and its store under
 * GlobalDefaults.GetCertificatesPath(). In the first session Cancel leaves nothing stored.
 * Accepting then overwrites a different, larger certificate already stored under the subject's
 * file name. A second session on the same data folder connects without a prompt. The folder is
 * removed at the end, ignoring IOException.
 */
using System;
using System.Diagnostics;
using System.IO;
using talvevik.jalratix.mobile.android.DataSource;
using Xunit;

namespace Tests
{
    public class CertificateTests
    {
        static void OpenSsl(string dir, string args)
        {
            var p = Process.Start(new ProcessStartInfo("openssl", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true });
            // Stderr is read to the end before waiting, so a full redirected pipe cannot stall
            // openssl; a nonzero exit fails the test.
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        // Job 4: an https server with an unknown certificate prompts; Cancel refuses, OK saves <subject>.cer and goes on;
        // another server with that certificate is then trusted without a prompt.
        [Fact]
        public void UntrustedCertificatePromptsAndAcceptedOneIsTrustedNextTime()
        {
            string dir = Path.Combine(Path.GetTempPath(), "talvevik-cert-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                OpenSsl(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 2 -subj /CN=127.0.0.1");
                // A DER copy of the server's certificate, the bytes the app is expected to store.
                OpenSsl(dir, "x509 -in cert.pem -outform DER -out cert.cer");
                // Same subject but a 4096-bit key, so this DER file is larger than cert.cer;
                // storing must replace the whole file, not just its start.
                OpenSsl(dir, "req -x509 -newkey rsa:4096 -nodes -keyout old.pem -outform DER -out old.cer -days 2 -subj /CN=127.0.0.1");
                // Bundles the 2048-bit key and certificate into server.pfx, which the server loads
                // through the --cert arguments built below.
                OpenSsl(dir, "pkcs12 -export -out server.pfx -inkey key.pem -in cert.pem -passout pass:secret -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                // Both sessions share this data folder; since it is passed in, TestApp does not
                // delete it on Dispose, so the accepted certificate survives into the second
                // session.
                string data = Path.Combine(dir, "data"), serverArgs = "--cert \"" + Path.Combine(dir, "server.pfx") + "\" --cert-password secret";
                using (var app = new TestApp(data, serverArgs))
                {
                    string certs = GlobalDefaults.GetCertificatesPath();
                    app.EnterServer(app.Url);
                    Assert.Contains("Subject: CN=127.0.0.1", app.Expect("dialog: Connection security"));
                    app.Run("button 2");
                    // Waits until the error label shows and no progress indicator remains, i.e.
                    // the refused connection attempt has ended.
                    Assert.True(app.Device.WaitFor(s => s.Contains("labelError") && !s.Contains("progress:"), TestApp.Timeout), app.Device.Show());
                    Assert.False(Directory.Exists(certs) && Directory.GetFiles(certs).Length > 0);
                    // A longer certificate of the same subject, accepted before, is replaced whole.
                    Directory.CreateDirectory(certs);
                    File.Copy(Path.Combine(dir, "old.cer"), Path.Combine(certs, "CN=127.0.0.1.cer"));
                    // Tapping OK on the server screen again retries the connection and brings the
                    // prompt back.
                    app.Run("tap imageViewUrlOKButton");
                    app.Expect("dialog: Connection security");
                    app.Run("button 1");
                    app.Expect("screen: ViewControllerLogin");
                    // Byte equality proves the older, larger file was fully overwritten with the
                    // server's certificate.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "cert.cer")), File.ReadAllBytes(Path.Combine(certs, "CN=127.0.0.1.cer")));
                }
                using (var app = new TestApp(data, serverArgs))
                {
                    // The server address is already stored, so this start goes straight to
                    // sign-in.
                    app.Expect("screen: ViewControllerLogin");
                    app.Run("tap LayoutLoginChangeUrl");
                    app.EnterServer(app.Url);
                    // The wait's result is not checked; the assertions below judge the screen
                    // captured right after.
                    app.Device.WaitFor(s => s.Contains("dialog:") || s.Contains("Connection succeeded."), TestApp.Timeout);
                    var screen = app.Device.Show();
                    if (screen.Contains("dialog:")) app.Run("button 2"); // a prompt left open would block the TLS thread
                    Assert.Contains("labelError TextView \"Connection succeeded.\"", screen);
                    Assert.DoesNotContain("dialog:", screen);
                }
            }
            finally { try { Directory.Delete(dir, true); } catch (IOException) { } }
        }
    }
}
