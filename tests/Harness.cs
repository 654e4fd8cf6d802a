using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Runtime;
using StandIn;
using talvevik.jalratix.mobile.android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // The app as the start joins it (AppDelegate, Main, the stand-in device) against the server stand-in.
    public sealed class TestApp : IDisposable
    {
        public const int Timeout = 20000;
        public readonly Device Device;
        public readonly string Url;
        public readonly string DataFolder;
        readonly Process _server;
        readonly List<string> _serverLines = new List<string>();
        readonly bool _ownsData;

        public TestApp(string dataFolder = null, string serverArgs = "", string imei = null)
        {
            _ownsData = dataFolder == null;
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "talvevik-" + Guid.NewGuid().ToString("N"));
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TalvevikServer.exe");
            _server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --port 0 " + serverArgs)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            string first = _server.StandardOutput.ReadLine();
            Assert.StartsWith("listening on ", first);
            Url = first.Substring("listening on ".Length);
            new Thread(() =>
            {
                string line;
                while ((line = _server.StandardOutput.ReadLine()) != null)
                    lock (_serverLines) _serverLines.Add(line);
            }) { IsBackground = true }.Start();
            Device = Boot(DataFolder, imei);
        }

        public static Device Boot(string dataFolder, string imei = null)
        {
            var device = imei != null ? new Device(dataFolder, imei) : new Device(dataFolder);
            device.Boot(new AppDelegate(IntPtr.Zero, JniHandleOwnership.DoNotTransfer), typeof(Main));
            return device;
        }

        public string Run(string command) { return Device.Run(command); }

        // Waits until the screen shows the text; fails with the screen otherwise.
        public string Expect(string text)
        {
            if (!Device.WaitFor(text, Timeout)) Assert.Contains(text, Device.Show());
            return Device.Show();
        }

        // Waits for a line of the server stand-in that contains the text; returns the first such line.
        public string ExpectServer(string text)
        {
            var end = DateTime.UtcNow.AddMilliseconds(Timeout);
            while (DateTime.UtcNow < end)
            {
                lock (_serverLines) { string line = _serverLines.Find(l => l.Contains(text)); if (line != null) return line; }
                Thread.Sleep(100);
            }
            lock (_serverLines) Assert.Contains(text, string.Join("\n", _serverLines));
            return null;
        }

        public void Server(string command) { _server.StandardInput.WriteLine(command); }

        // The server goes away (the network is gone for the app).
        public void StopServer() { _server.Kill(); _server.WaitForExit(); }

        // Server setup on first start, then sign-in, up to the tab screen.
        public void SignIn(string user = "admin", string password = "admin123")
        {
            EnterServer(Url);
            Expect("screen: ViewControllerLogin");
            Login(user, password);
            Expect("screen: TalvevikNavigationController");
        }

        public void EnterServer(string url)
        {
            Expect("screen: ViewControllerUrl");
            Run("type textViewUrl " + url);
            Run("tap imageViewUrlOKButton");
        }

        public void Login(string user, string password)
        {
            Run("type EditTextFieldUsername " + user);
            Run("type EditTextFieldPassword " + password);
            Run("tap ImageviewLoginButton");
        }

        // Stops the app's data layer (its worker would outlive the device and its Application.Context), then the device.
        public static void Shutdown(Device device)
        {
            var dsl = ((AppDelegate)device.Application).DataServiceLayer;
            if (dsl != null) dsl.Stop(false);
            device.Shutdown();
        }

        public void Dispose()
        {
            Shutdown(Device);
            try { _server.Kill(); } catch (InvalidOperationException) { }
            if (_ownsData) try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
