// The start: Android's part at launch (the app's AppDelegate, then its launcher activity Main) on the
// stand-in device, whose console then takes commands on stdin and prints the screen on stdout.
using System;
using Android.Runtime;
using StandIn;
using talvevik.jalratix.mobile.android;

static class Program
{
    // Arguments: the device's data folder, and the IMEI setting if not the default.
    static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: example.exe DATAFOLDER [IMEI]");
            Environment.Exit(2);
        }
        var device = args.Length > 1 ? new Device(args[0], args[1]) : new Device(args[0]);
        device.Boot(new AppDelegate(IntPtr.Zero, JniHandleOwnership.DoNotTransfer), typeof(Main));
        new DeviceConsole(device).Run(Console.In, Console.Out);
        device.Shutdown();
        // The app's own threads (its data layer) would keep the process alive.
        Environment.Exit(0);
    }
}
