/*
 * A SOAP client for the log service. Six operations each take a start and end time and return one
 * log type holding a LogEntries array. The calls are document/literal with wrapped parameters in
 * the tempuri.org namespace, and XML serialization fills the log classes by public field name. The
 * entry classes declare no fields, so each returned entry becomes an empty object and only the
 * number of entries is carried.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace talvevik.jalratix.mobile.android.WebServiceLogs
{
    /// SOAP client of the server's WebServices/Logs1.asmx, with the operations the app calls.
    [WebServiceBinding(Name = "Logs1Soap", Namespace = "http://tempuri.org/")]
    public class Logs1 : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/GetLogTalvevikJalratix", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LogTalvevikJalratix GetLogTalvevikJalratix(DateTime start, DateTime end)
        {
            // start and end are serialized as xsd:dateTime, so each one's DateTimeKind decides
            // whether a time-zone offset is written.
            return (LogTalvevikJalratix)Invoke("GetLogTalvevikJalratix", new object[] { start, end })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetLogTalvevikServer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LogTalvevikServer GetLogTalvevikServer(DateTime start, DateTime end)
        {
            return (LogTalvevikServer)Invoke("GetLogTalvevikServer", new object[] { start, end })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetLogAccessControl", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LogAccessControl GetLogAccessControl(DateTime start, DateTime end)
        {
            return (LogAccessControl)Invoke("GetLogAccessControl", new object[] { start, end })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetLogMonitoringServer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LogMonitoringServer GetLogMonitoringServer(DateTime start, DateTime end)
        {
            return (LogMonitoringServer)Invoke("GetLogMonitoringServer", new object[] { start, end })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetLogTimer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LogTimer GetLogTimer(DateTime start, DateTime end)
        {
            return (LogTimer)Invoke("GetLogTimer", new object[] { start, end })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetLogMacroServer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LogMacroServer GetLogMacroServer(DateTime start, DateTime end)
        {
            return (LogMacroServer)Invoke("GetLogMacroServer", new object[] { start, end })[0];
        }
    }

    /// <summary>
    /// Each wrapper's field must stay named LogEntries to match the element in the response.
    /// </summary>
    public class LogTalvevikJalratix { public TalvevikJalratixLogEntry[] LogEntries; }
    public class LogTalvevikServer { public TalvevikServerLogEntry[] LogEntries; }
    public class LogAccessControl { public AccessLogEntry[] LogEntries; }
    public class LogMonitoringServer { public MonitoringLogEntry[] LogEntries; }
    public class LogTimer { public TimerLogEntry[] LogEntries; }
    /// <summary>
    /// The six wrappers match the six operations one to one.
    /// </summary>
    public class LogMacroServer { public MacroLogEntry[] LogEntries; }

    /// <summary>
    /// With no members, these read nothing from an entry's child elements, but each entry still
    /// adds one item to its LogEntries array, so the array's length is the entry count.
    /// </summary>
    public class TalvevikJalratixLogEntry { }
    public class TalvevikServerLogEntry { }
    public class AccessLogEntry { }
    public class MonitoringLogEntry { }
    public class TimerLogEntry { }
    public class MacroLogEntry { }
}
