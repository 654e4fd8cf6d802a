/*
 * Fetches one snapshot of the server's state over SOAP: a connection flag, the loaded plugins, and
 * each bus connection with any error text. GetStatus blocks until the reply arrives and throws on
 * a fault or network failure.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace talvevik.jalratix.mobile.android.WebServiceStatus
{
    /// SOAP client of the server's WebServices/Status1.asmx, with the operations the app calls.
    [WebServiceBinding(Name = "Status1Soap", Namespace = "http://tempuri.org/")]
    public class Status1 : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/GetStatus", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Status GetStatus()
        {
            return (Status)Invoke("GetStatus", new object[0])[0];
        }
    }

    [Serializable]
    public class Status
    {
        public bool IsTalvevikServerConnected;
        /// <summary>
        /// Plugins and the bus state array stay null when the reply omits them, so check before
        /// iterating.
        /// </summary>
        public PluginInfo[] Plugins;
        public TalvevikBusConnectionState[] TalvevikBusConnectionStates;
    }

    [Serializable]
    public class PluginInfo
    {
        public string name;
    }

    [Serializable]
    public class TalvevikBusConnectionState
    {
        public bool isConnected;
        public string BusName;
        public string ErrorMessage;
    }
}
