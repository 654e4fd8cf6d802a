/*
 * Lists the server's macros and runs one by name over SOAP. Each call goes through the inherited
 * SoapHttpClientProtocol, which sends a document/literal request to the inherited Url. This class
 * never sets that Url, so a caller must set it before the first call. GetMacros blocks until the
 * reply arrives. GetMacrosAsync returns at once and later raises GetMacrosCompleted.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace talvevik.jalratix.mobile.android.WebServiceMacroServer
{
    /// SOAP client of the server's WebServices/MacroServer1.asmx, with the operations the app calls.
    [WebServiceBinding(Name = "MacroServer1Soap", Namespace = "http://tempuri.org/")]
    public class MacroServer1 : SoapHttpClientProtocol
    {
        public event EventHandler<GetMacrosCompletedEventArgs> GetMacrosCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetMacros", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Macro[] GetMacros()
        {
            // Invoke finds this method's SOAP attributes by the name string, so the string must
            // stay equal to the method's name. Element 0 of its result array is the return value.
            // A SOAP fault or network failure throws instead of returning.
            return (Macro[])Invoke("GetMacros", new object[0])[0];
        }

        public void GetMacrosAsync(object userState)
        {
            InvokeAsync("GetMacros", new object[0], new SendOrPostCallback(arg =>
            {
                InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                if (GetMacrosCompleted != null) GetMacrosCompleted(this, new GetMacrosCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }), userState);
        }

        [SoapDocumentMethod("http://tempuri.org/ExecuteMacro", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ExecuteMacro(string macroName)
        {
            return (bool)Invoke("ExecuteMacro", new object[] { macroName })[0];
        }
    }

    public class GetMacrosCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetMacrosCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _results = results;
        }

        public Macro[] Result
        {
            // Throws if the call failed or was cancelled, so handlers check Error and Cancelled
            // before reading Result.
            get { RaiseExceptionIfNecessary(); return (Macro[])_results[0]; }
        }
    }

    [Serializable]
    public class Macro
    {
        public string name;
    }
}
