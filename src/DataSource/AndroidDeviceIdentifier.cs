using System;
using System.Security.Cryptography;
using System.Text;

namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// The identity this device registers with for push notifications.
    /// </summary>
    public class AndroidDeviceIdentifier
    {
        /// <summary>
        /// The device id, its cloud messaging token and when the token was registered. Public
        /// settable members and a parameterless constructor for the XmlSerializer.
        /// </summary>
        public class DeviceIdentifier
        {
            public DeviceId DeviceId { get; set; }

            public string DeviceToken { get; set; }

            public DateTime LastGCMRegistered { get; set; }

            public DeviceIdentifier()
            {
            }

            public DeviceIdentifier(DeviceId deviceId, string deviceToken, DateTime lastGCMRegistered)
            {
                DeviceId = deviceId;
                DeviceToken = deviceToken;
                LastGCMRegistered = lastGCMRegistered;
            }
        }

        /// <summary>
        /// The device's own id (the IMEI). The server gets only its fingerprint.
        /// </summary>
        public class DeviceId
        {
            public string Id { get; set; }

            public DeviceId()
            {
            }

            public DeviceId(string id)
            {
                Id = id;
            }

            /// <summary>
            /// Hex SHA-1 of the id; the same id always gives the same fingerprint.
            /// </summary>
            public string DeviceFingerprint
            {
                get
                {
                    using (var sha1 = SHA1.Create())
                    {
                        byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(Id ?? string.Empty));
                        return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
                    }
                }
            }
        }
    }
}
