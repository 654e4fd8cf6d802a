/*
 * Drives tableau screens over SOAP. GetTableaus lists groups of tableaus, and OpenTableau opens
 * one by group name and id. CloseTableau, PollUpdates, SubmitButton and SubmitDimmer each take an
 * int session id. GetImages fetches images by name, and they come back as Base64 text. Only
 * GetTableaus has an Async form, reported through GetTableausCompleted. Every call needs the
 * inherited Url set first.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace talvevik.jalratix.mobile.android.WebServiceTableau
{
    /// SOAP client of the server's WebServices/Tableau1.asmx, with the operations the app calls.
    [WebServiceBinding(Name = "Tableau1Soap", Namespace = "http://tempuri.org/")]
    public class Tableau1 : SoapHttpClientProtocol
    {
        public event EventHandler<GetTableausCompletedEventArgs> GetTableausCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetTableaus", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TableauGroupInfo[] GetTableaus()
        {
            return (TableauGroupInfo[])Invoke("GetTableaus", new object[0])[0];
        }

        public void GetTableausAsync(object userState)
        {
            // The callback runs through the SynchronizationContext current when this method was
            // called. The event is skipped entirely when no handler is subscribed.
            InvokeAsync("GetTableaus", new object[0], new SendOrPostCallback(arg =>
            {
                InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                if (GetTableausCompleted != null) GetTableausCompleted(this, new GetTableausCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }), userState);
        }

        [SoapDocumentMethod("http://tempuri.org/OpenTableau", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Tableau OpenTableau(string tableauGroupName, string tableauId)
        {
            // Both strings become child elements named tableauGroupName and tableauId. The service
            // matches them; they are not checked here.
            return (Tableau)Invoke("OpenTableau", new object[] { tableauGroupName, tableauId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/CloseTableau", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CloseTableau(int tableauSessionId)
        {
            return (bool)Invoke("CloseTableau", new object[] { tableauSessionId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetImages", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Image[] GetImages(string[] imageNames)
        {
            // Names go out as a string array. Results are best paired to requested names by
            // Image.name, since the client sets no rule on the reply's order or count.
            return (Image[])Invoke("GetImages", new object[] { imageNames })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/PollUpdates", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Control[] PollUpdates(int tableauSessionId, int[] updatedControlIds, string[] updatedControlStringIds)
        {
            // The int id array and the string id array are sent side by side in this order. The
            // client does not compare their lengths.
            return (Control[])Invoke("PollUpdates", new object[] { tableauSessionId, updatedControlIds, updatedControlStringIds })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/SubmitButton", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SubmitResult SubmitButton(int tableauSessionId, string controlId)
        {
            // Here controlId is a string, like the second PollUpdates array, not an int.
            return (SubmitResult)Invoke("SubmitButton", new object[] { tableauSessionId, controlId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/SubmitDimmer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SubmitResult SubmitDimmer(int tableauSessionId, string controlId, int value)
        {
            // value is sent exactly as given; the client sets no range for the dimmer level.
            return (SubmitResult)Invoke("SubmitDimmer", new object[] { tableauSessionId, controlId, value })[0];
        }
    }

    public class GetTableausCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetTableausCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _results = results;
        }

        public TableauGroupInfo[] Result
        {
            // Throws for a failed or cancelled call before the cast, so check Error and Cancelled
            // first.
            get { RaiseExceptionIfNecessary(); return (TableauGroupInfo[])_results[0]; }
        }
    }

    [Serializable]
    public class TableauGroupInfo
    {
        public string name;
        /// <summary>
        /// Each group nests its own TableauInfo array, which is null when the reply has no Tableaus
        /// element for that group.
        /// </summary>
        public TableauInfo[] Tableaus;
    }

    [Serializable]
    public class TableauInfo
    {
        public string tableauId;
        /// <summary>
        /// Name is capitalized while tableauId and type are not. The serializer matches these
        /// spellings exactly.
        /// </summary>
        public string Name;
        public string type;
    }

    public class Tableau
    {
    }

    public class Image
    {
        public string name;
        /// <summary>
        /// This holds Base64 text, not bytes. Convert.FromBase64String turns it into image bytes
        /// and throws FormatException on malformed text.
        /// </summary>
        public string DataBase64;
    }

    public class Control
    {
    }

    public class SubmitResult
    {
    }
}
