using System.Globalization;
using System.IO;
using Android.App;

namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// Fixed defaults of the app: where accepted certificates are kept, the demo server's account.
    /// </summary>
    public class GlobalDefaults
    {
        public static readonly GlobalDefaults Instance = new GlobalDefaults();

        public class DemoDefaults
        {
            public Credentials Credentials { get; set; }
        }

        /// <summary>
        /// The folder of the certificates the user accepted, in the app's files.
        /// </summary>
        public static string GetCertificatesPath()
        {
            return Path.Combine(Application.Context.FilesDir.AbsolutePath, "certificates");
        }

        /// <summary>
        /// The demo server has one guest account for every language.
        /// </summary>
        public DemoDefaults GetDemoDefaults(CultureInfo culture)
        {
            return new DemoDefaults { Credentials = new Credentials("demo", "demo") };
        }
    }
}
