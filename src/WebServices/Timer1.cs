/*
 * Keeps the server's timer events in step over SOAP: list them, add or replace one, or delete one
 * by id. Each TimerEvent carries its switching Times as plain text, which the client neither
 * parses nor checks. GetTimerEvents also has an Async form reported through
 * GetTimerEventsCompleted. Each synchronous call blocks and throws on a fault or network failure.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace talvevik.jalratix.mobile.android.WebServiceTimer
{
    /// SOAP client of the server's WebServices/Timer1.asmx, with the operations the app calls.
    [WebServiceBinding(Name = "Timer1Soap", Namespace = "http://tempuri.org/")]
    public class Timer1 : SoapHttpClientProtocol
    {
        public event EventHandler<GetTimerEventsCompletedEventArgs> GetTimerEventsCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetTimerEvents", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TimerEvent[] GetTimerEvents()
        {
            return (TimerEvent[])Invoke("GetTimerEvents", new object[0])[0];
        }

        public void GetTimerEventsAsync(object userState)
        {
            InvokeAsync("GetTimerEvents", new object[0], new SendOrPostCallback(arg =>
            {
                InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                if (GetTimerEventsCompleted != null) GetTimerEventsCompleted(this, new GetTimerEventsCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }), userState);
        }

        [SoapDocumentMethod("http://tempuri.org/AddOrReplaceTimer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool AddOrReplaceTimer(TimerEvent timerEvent)
        {
            // The whole TimerEvent goes out as one element, including its Times array. String
            // fields left null are omitted.
            return (bool)Invoke("AddOrReplaceTimer", new object[] { timerEvent })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteTimer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteTimer(string id)
        {
            // Only the id string is sent; the service decides what an unknown id gives.
            return (bool)Invoke("DeleteTimer", new object[] { id })[0];
        }
    }

    public class GetTimerEventsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetTimerEventsCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _results = results;
        }

        public TimerEvent[] Result
        {
            // Throws before the cast if the call failed or was cancelled.
            get { RaiseExceptionIfNecessary(); return (TimerEvent[])_results[0]; }
        }
    }

    [Serializable]
    public class TimerEvent
    {
        public string id;
        public bool enabled;
        public string Description;
        /// <summary>
        /// Times is null rather than empty when the reply has no Times element.
        /// </summary>
        public Time[] Times;
    }

    /// A switching time; time is "HH:mm:ss".
    [Serializable]
    public class Time
    {
        /// <summary>
        /// Kept as the raw string. A value outside the stated format reaches callers unchanged, so
        /// parse it with care.
        /// </summary>
        public string time;
        public string Description;
    }
}
