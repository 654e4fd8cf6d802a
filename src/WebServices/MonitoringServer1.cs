/*
 * Manages the server's monitoring setup over SOAP: events, the push actions tied to them, device
 * registrations with their per-event listeners, and the notifications queued for a device. Every
 * operation blocks the calling thread until the reply or an exception arrives. GetMonitoringEvents
 * and GetMonitoringActions also have Async forms that report through the two completion events.
 * The device-related calls name the device by deviceType and deviceId. The bool-returning calls
 * pass the service's answer through unchanged, so the caller decides what false means. Records
 * travel as public fields mapped by XmlSerializer.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace talvevik.jalratix.mobile.android.WebServiceMonitoringServer
{
    /// SOAP client of the server's WebServices/MonitoringServer1.asmx, with the operations the app calls.
    [WebServiceBinding(Name = "MonitoringServer1Soap", Namespace = "http://tempuri.org/")]
    public class MonitoringServer1 : SoapHttpClientProtocol
    {
        /// <summary>
        /// Raised once per GetMonitoringEventsAsync call, through the SynchronizationContext that
        /// was current when that call was made, so a call started on the UI thread reports there.
        /// With no subscriber, the result is dropped.
        /// </summary>
        public event EventHandler<GetMonitoringEventsCompletedEventArgs> GetMonitoringEventsCompleted;
        public event EventHandler<GetMonitoringActionsCompletedEventArgs> GetMonitoringActionsCompleted;

        [SoapDocumentMethod("http://tempuri.org/GetRegisteredServer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetRegisteredServer(string deviceType, string deviceId)
        {
            // With the wrapped literal style, each parameter becomes a child element named exactly
            // after it. Renaming deviceType or deviceId in C# therefore changes what the service
            // receives.
            return (string)Invoke("GetRegisteredServer", new object[] { deviceType, deviceId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetMonitoringEvents", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public MonitoringEvent[] GetMonitoringEvents()
        {
            // Element 0 holds the deserialized array. An error reply throws from Invoke rather
            // than giving null.
            return (MonitoringEvent[])Invoke("GetMonitoringEvents", new object[0])[0];
        }

        public void GetMonitoringEventsAsync(object userState)
        {
            InvokeAsync("GetMonitoringEvents", new object[0], new SendOrPostCallback(arg =>
            {
                InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                // Results are passed along uncast. The cast to MonitoringEvent[] happens only when
                // a handler reads Result, after the error check.
                if (GetMonitoringEventsCompleted != null) GetMonitoringEventsCompleted(this, new GetMonitoringEventsCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }), userState);
        }

        [SoapDocumentMethod("http://tempuri.org/AddOrReplaceMonitoringEvent", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool AddOrReplaceMonitoringEvent(MonitoringEvent monitoringEvent)
        {
            // The whole record is serialized from its public fields, and a string field left null
            // is omitted from the request.
            return (bool)Invoke("AddOrReplaceMonitoringEvent", new object[] { monitoringEvent })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteMonitoringEvent", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteMonitoringEvent(string id)
        {
            return (bool)Invoke("DeleteMonitoringEvent", new object[] { id })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetMonitoringActions", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AMonitoringAction[] GetMonitoringActions()
        {
            return (AMonitoringAction[])Invoke("GetMonitoringActions", new object[0])[0];
        }

        public void GetMonitoringActionsAsync(object userState)
        {
            InvokeAsync("GetMonitoringActions", new object[0], new SendOrPostCallback(arg =>
            {
                InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                if (GetMonitoringActionsCompleted != null) GetMonitoringActionsCompleted(this, new GetMonitoringActionsCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }), userState);
        }

        [SoapDocumentMethod("http://tempuri.org/AddOrReplaceMonitoringAction", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool AddOrReplaceMonitoringAction(AMonitoringAction action)
        {
            return (bool)Invoke("AddOrReplaceMonitoringAction", new object[] { action })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeleteMonitoringAction", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteMonitoringAction(string id, bool forceDeletion)
        {
            // forceDeletion is sent as a boolean element after the id. What either value does is
            // decided by the service, not here.
            return (bool)Invoke("DeleteMonitoringAction", new object[] { id, forceDeletion })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RegisterOrReplaceDevice", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool RegisterOrReplaceDevice(string deviceType, string deviceId, string deviceToken, bool autoRegisterEvents, DateTime lastRegisterOnCloudServer, int startIdCounter)
        {
            // The six values go out in parameter order. lastRegisterOnCloudServer is written as
            // xs:dateTime with a zone suffix that follows the DateTime's Kind: Utc gives Z, Local
            // an offset, Unspecified none. The same clock reading can therefore arrive as
            // different instants.
            return (bool)Invoke("RegisterOrReplaceDevice", new object[] { deviceType, deviceId, deviceToken, autoRegisterEvents, lastRegisterOnCloudServer, startIdCounter })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeregisterDevice", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeregisterDevice(string deviceType, string deviceId)
        {
            return (bool)Invoke("DeregisterDevice", new object[] { deviceType, deviceId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetRegisteredDevice", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RegisteredDevice GetRegisteredDevice(string deviceType, string deviceId)
        {
            // Listeners stays null, not empty, when the reply carries no Listeners element, so
            // callers test it before iterating.
            return (RegisteredDevice)Invoke("GetRegisteredDevice", new object[] { deviceType, deviceId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RegisterForMonitoringEventPushNotifications", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool RegisterForMonitoringEventPushNotifications(string deviceType, string deviceId, string eventId, string actionId)
        {
            // Sends four strings, device pair first. The eventId and actionId pair has the same
            // shape as a MonitoringEventPushListener entry.
            return (bool)Invoke("RegisterForMonitoringEventPushNotifications", new object[] { deviceType, deviceId, eventId, actionId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DeregisterFromMonitoringEventPushNotifications", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeregisterFromMonitoringEventPushNotifications(string deviceType, string deviceId, string eventId)
        {
            // Unlike the register call, this one takes no actionId, so the listener is named by
            // device and event alone.
            return (bool)Invoke("DeregisterFromMonitoringEventPushNotifications", new object[] { deviceType, deviceId, eventId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetPendingNotifications", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public PendingNotification[] GetPendingNotifications(string deviceType, string deviceId)
        {
            return (PendingNotification[])Invoke("GetPendingNotifications", new object[] { deviceType, deviceId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RemovePendingNotifications", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool RemovePendingNotifications(string deviceType, string deviceId, int[] pendingNotificationIds)
        {
            // The ids are sent as a list of int elements, the same type as PendingNotification.id.
            return (bool)Invoke("RemovePendingNotifications", new object[] { deviceType, deviceId, pendingNotificationIds })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/IsReadPendingNotifications", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool IsReadPendingNotifications(string deviceType, string deviceId, int[] pendingNotificationIds, bool isRead)
        {
            // isRead is one value applied to every id in the list; there is no per-id flag.
            return (bool)Invoke("IsReadPendingNotifications", new object[] { deviceType, deviceId, pendingNotificationIds, isRead })[0];
        }
    }

    public class GetMonitoringEventsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetMonitoringEventsCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _results = results;
        }

        public MonitoringEvent[] Result
        {
            // Throws before _results is touched: TargetInvocationException wrapping Error if the
            // call failed, or InvalidOperationException if it was cancelled.
            get { RaiseExceptionIfNecessary(); return (MonitoringEvent[])_results[0]; }
        }
    }

    public class GetMonitoringActionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetMonitoringActionsCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _results = results;
        }

        public AMonitoringAction[] Result
        {
            get { RaiseExceptionIfNecessary(); return (AMonitoringAction[])_results[0]; }
        }
    }

    [Serializable]
    public class MonitoringEvent
    {
        /// <summary>
        /// XmlSerializer matches element names case-sensitively, so the lower-case id and enabled
        /// and the capitalized Description must stay as the service spells them. A mismatched
        /// element is skipped, and the field keeps its default.
        /// </summary>
        public string id;
        public bool enabled;
        public string Description;
    }

    /// Push action of an event: what the device shows, plays and opens.
    [Serializable]
    public class AMonitoringAction
    {
        public string id;
        public string name;
        public string alertText;
        public string sound;
        /// <summary>
        /// volume is an int with no range check, so any value the service sends arrives as is.
        /// </summary>
        public int volume;
        public bool vibrate;
        /// <summary>
        /// priority is free text rather than an enum, so an unexpected value passes through without
        /// validation.
        /// </summary>
        public string priority;
        public string openViewName;
        public string openUrl;
        public string openTableau;
    }

    [Serializable]
    public class MonitoringEventPushListener
    {
        public string eventId;
        public string actionId;
    }

    public class RegisteredDevice
    {
        public MonitoringEventPushListener[] Listeners;
    }

    public class PendingNotification
    {
        /// <summary>
        /// The ids sent to RemovePendingNotifications and IsReadPendingNotifications have this int
        /// type.
        /// </summary>
        public int id;
        public string eventId;
        public string actionId;
        public string message;
        public DateTime time;
        public bool isRead;
    }
}
