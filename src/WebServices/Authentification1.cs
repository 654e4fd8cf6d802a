/*
 * A SOAP client for the sign-in service, which signs in, signs out, reads server info and stores
 * user custom data. Each operation is a document/literal call with wrapped parameters in the
 * tempuri.org namespace. The data classes below are what XML serialization maps requests and
 * responses to, by public field name.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace talvevik.jalratix.mobile.android.WebServiceAuthentification
{
    /// SOAP client of the server's WebServices/Authentification1.asmx, with the operations the app calls.
    [WebServiceBinding(Name = "Authentification1Soap", Namespace = "http://tempuri.org/")]
    public class Authentification1 : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/Login", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LoginResult Login(string username, string password, bool isPersistent)
        {
            // Invoke returns the response's out values with the return value first, so [0] is cast
            // to the result type. The argument order must match the server operation's parameters.
            return (LoginResult)Invoke("Login", new object[] { username, password, isPersistent })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/Logout", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void Logout()
        {
            Invoke("Logout", new object[0]);
        }

        [SoapDocumentMethod("http://tempuri.org/GetServerInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ServerInfo GetServerInfo()
        {
            return (ServerInfo)Invoke("GetServerInfo", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/SetUserCustomData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void SetUserCustomData(CustomData customData)
        {
            Invoke("SetUserCustomData", new object[] { customData });
        }
    }

    public class LoginResult
    {
        /// <summary>
        /// Field names, case included, must match the response element names for the serializer to
        /// fill them.
        /// </summary>
        public bool isSuccess;
        public string[] UserRights;
        public CustomData CustomData;
        public string UniqueServerId;
    }

    public class ServerInfo
    {
    }

    [Serializable]
    public class CustomData
    {
        /// <summary>
        /// Name/value pairs, sent by SetUserCustomData and returned in LoginResult.CustomData.
        /// </summary>
        public StringProperty[] Strings;
        public bool fetchFromParent;
    }

    [Serializable]
    public class StringProperty
    {
        public string name;
        public string Value;
    }
}
