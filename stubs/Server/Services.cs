// Stand-in for the building-automation server: the SOAP 1.1 operations the app's web-service
// proxies call (document/literal, namespace http://tempuri.org/), on in-memory state loaded from
// the seed file. The state keeps the XML shape of the SOAP data types, so lists go out as stored.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace TalvevikServer
{
    class Services
    {
        static readonly XNamespace Ns = "http://tempuri.org/";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        readonly XElement _data;
        readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
        int _nextNotificationId = 1;

        class Fault : Exception
        {
            public readonly string ClassName;
            public Fault(string className, string message) : base(message) { ClassName = className; }
        }

        public Services(XElement data)
        {
            foreach (XElement e in data.DescendantsAndSelf()) e.Name = Ns + e.Name.LocalName;
            _data = data;
            foreach (XElement id in data.Descendants(Ns + "PendingNotification").Elements(Ns + "id"))
            {
                _nextNotificationId = Math.Max(_nextNotificationId, (int)id + 1);
            }
        }

        // The web services of plugins; one answers only when the server's status lists its plugin.
        static readonly string[] PluginServices = { "Timer", "MacroServer", "MonitoringServer" };

        /// Answers one SOAP request envelope to a service; fault tells whether the answer is a SOAP fault.
        public string Handle(string service, string request, string session, out string newSession, out bool fault)
        {
            newSession = null;
            fault = false;
            XElement body;
            try
            {
                XElement call = XElement.Parse(request).Element(Soap + "Body").Elements().First();
                string op = call.Name.LocalName;
                lock (this)
                {
                    if (PluginServices.Contains(service) && !_data.Element(Ns + "Status").Descendants(Ns + "name").Any(n => n.Value == service))
                    {
                        throw new Fault("NotSupportedException", "The server has no " + service + " plugin.");
                    }
                    object result = Call(op, call, session, ref newSession);
                    body = new XElement(Ns + (op + "Response"), result == null ? null : new XElement(Ns + (op + "Result"), result));
                }
            }
            catch (Exception ex)
            {
                fault = true;
                Fault f = ex as Fault;
                body = new XElement(Soap + "Fault",
                    new XElement("faultcode", f != null ? "soap:Server" : "soap:Client"),
                    new XElement("faultstring", ex.Message),
                    new XElement("detail", new XElement("ConcreteException", new XAttribute("className", f != null ? f.ClassName : ex.GetType().Name))));
            }
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body)).ToString(SaveOptions.DisableFormatting);
        }

        object Call(string op, XElement p, string session, ref string newSession)
        {
            Func<string, string> arg = name => (string)p.Element(Ns + name);
            if (op == "GetServerInfo") return new XElement[0];
            if (op == "Login")
            {
                XElement u = Find("Users", arg("username"));
                bool ok = u != null && (string)u.Attribute("password") == arg("password");
                Console.WriteLine("{0}: {1}", ok ? "login" : "login failed", arg("username"));
                if (!ok) return new XElement(Ns + "isSuccess", false);
                newSession = Guid.NewGuid().ToString("N");
                _sessions[newSession] = arg("username");
                return new object[] { new XElement(Ns + "isSuccess", true), u.Elements(), new XElement(Ns + "UniqueServerId", (string)_data.Attribute("uniqueServerId")) };
            }
            string user;
            if (session == null || !_sessions.TryGetValue(session, out user))
            {
                throw new Fault("SessionTimeoutException", "The session has timed out.");
            }
            if (op.StartsWith("GetLog")) return new XElement(Ns + "LogEntries");
            XElement device = Find("Devices", arg("deviceType") + "/" + arg("deviceId"));
            XElement[] ids = p.Descendants(Ns + "int").ToArray();
            switch (op)
            {
                case "Logout":
                    _sessions.Remove(session);
                    Console.WriteLine("logout: " + user);
                    return null;
                case "SetUserCustomData":
                    XElement me = Find("Users", user);
                    me.Elements(Ns + "CustomData").Remove();
                    if (p.Element(Ns + "customData") != null) me.Add(new XElement(Ns + "CustomData", p.Element(Ns + "customData").Elements()));
                    Console.WriteLine("custom data saved: {0} ({1} strings)", user, me.Descendants(Ns + "StringProperty").Count());
                    return null;
                case "GetStatus":
                    return _data.Element(Ns + "Status").Elements();
                case "GetTableaus":
                    return List("TableauGroups");
                case "OpenTableau":
                    XElement group = Find("TableauGroups", arg("tableauGroupName"));
                    if (group == null || !group.Descendants(Ns + "tableauId").Any(t => t.Value == arg("tableauId")))
                    {
                        throw new Fault("TableauNotFoundException", string.Format("Tableau {0}\\{1} not found.", arg("tableauGroupName"), arg("tableauId")));
                    }
                    Console.WriteLine("tableau opened: {0}\\{1}", arg("tableauGroupName"), arg("tableauId"));
                    return new XElement[0];
                case "CloseTableau":
                    Console.WriteLine("tableau closed: " + arg("tableauSessionId"));
                    return true;
                case "GetImages":
                    return List("Images").Where(i => p.Descendants(Ns + "string").Any(n => n.Value == (string)i.Element(Ns + "name")));
                case "PollUpdates":
                    return new XElement[0];
                case "SubmitButton":
                case "SubmitDimmer":
                    Console.WriteLine((op + ": " + arg("controlId") + " " + arg("value")).TrimEnd());
                    return new XElement[0];
                case "GetRegisteredServer":
                    return (string)_data.Attribute("uniqueServerId");
                case "GetMonitoringEvents":
                    return List("MonitoringEvents");
                case "AddOrReplaceMonitoringEvent":
                    // An event the server no longer has (deleted meanwhile) is not replaced.
                    string eventId = (string)p.Element(Ns + "monitoringEvent").Element(Ns + "id");
                    if (!string.IsNullOrEmpty(eventId)) Get("MonitoringEvents", "MonitoringEvent", eventId);
                    Console.WriteLine("monitoring event saved: " + Describe(Save("MonitoringEvents", "MonitoringEvent", p.Element(Ns + "monitoringEvent"))));
                    return true;
                case "DeleteMonitoringEvent":
                    Get("MonitoringEvents", "MonitoringEvent", arg("id")).Remove();
                    Console.WriteLine("monitoring event deleted: " + arg("id"));
                    return true;
                case "GetMonitoringActions":
                    return List("MonitoringActions");
                case "AddOrReplaceMonitoringAction":
                    Console.WriteLine("monitoring action saved: " + Describe(Save("MonitoringActions", "AMonitoringAction", p.Element(Ns + "action"))));
                    return true;
                case "DeleteMonitoringAction":
                    XElement action = Get("MonitoringActions", "AMonitoringAction", arg("id"));
                    IEnumerable<XElement> users = List("Devices").Descendants(Ns + "MonitoringEventPushListener").Where(l => (string)l.Element(Ns + "actionId") == arg("id")).ToArray();
                    if (users.Any() && arg("forceDeletion") != "true")
                    {
                        Console.WriteLine("monitoring action in use, not deleted: " + arg("id"));
                        return false;
                    }
                    users.Remove();
                    action.Remove();
                    Console.WriteLine("monitoring action deleted: " + arg("id"));
                    return true;
                case "RegisterOrReplaceDevice":
                    if (device == null)
                    {
                        _data.Element(Ns + "Devices").Add(device = new XElement(Ns + "Device", new XElement(Ns + "Listeners"), new XElement(Ns + "PendingNotifications")));
                    }
                    foreach (string name in new[] { "deviceType", "deviceId", "deviceToken", "autoRegisterEvents", "lastRegisterOnCloudServer" })
                    {
                        device.SetElementValue(Ns + name, arg(name));
                    }
                    _nextNotificationId = Math.Max(_nextNotificationId, int.Parse(arg("startIdCounter")));
                    Console.WriteLine("device registered: {0}/{1} token {2}", arg("deviceType"), arg("deviceId"), arg("deviceToken"));
                    return true;
                case "DeregisterDevice":
                    Get("Devices", "Device", arg("deviceType") + "/" + arg("deviceId")).Remove();
                    Console.WriteLine("device deregistered: {0}/{1}", arg("deviceType"), arg("deviceId"));
                    return true;
                case "GetRegisteredDevice":
                    return Get("Devices", "Device", arg("deviceType") + "/" + arg("deviceId")).Element(Ns + "Listeners");
                case "RegisterForMonitoringEventPushNotifications":
                case "DeregisterFromMonitoringEventPushNotifications":
                    XElement listeners = Get("Devices", "Device", arg("deviceType") + "/" + arg("deviceId")).Element(Ns + "Listeners");
                    if (op.StartsWith("Register"))
                    {
                        Get("MonitoringEvents", "MonitoringEvent", arg("eventId"));
                        Get("MonitoringActions", "AMonitoringAction", arg("actionId"));
                    }
                    listeners.Elements().Where(l => (string)l.Element(Ns + "eventId") == arg("eventId")).Remove();
                    if (op.StartsWith("Register"))
                        listeners.Add(new XElement(Ns + "MonitoringEventPushListener", new XElement(Ns + "eventId", arg("eventId")), new XElement(Ns + "actionId", arg("actionId"))));
                    Console.WriteLine(("push " + (op.StartsWith("Register") ? "registered" : "deregistered") + ": {0}/{1} event {2} " + (op.StartsWith("Register") ? "action {3}" : "")).TrimEnd(), arg("deviceType"), arg("deviceId"), arg("eventId"), arg("actionId"));
                    return true;
                case "GetPendingNotifications":
                    return device == null ? new XElement[0] : device.Element(Ns + "PendingNotifications").Elements();
                case "RemovePendingNotifications":
                case "IsReadPendingNotifications":
                    if (device == null) return false;
                    foreach (XElement n in device.Descendants(Ns + "PendingNotification").Where(n => ids.Any(i => i.Value == (string)n.Element(Ns + "id"))).ToArray())
                    {
                        if (op.StartsWith("Remove")) n.Remove();
                        else n.SetElementValue(Ns + "isRead", arg("isRead"));
                    }
                    Console.WriteLine("notifications {0}: {1}/{2} [{3}]", op.StartsWith("Remove") ? "removed" : "read " + arg("isRead"), arg("deviceType"), arg("deviceId"), string.Join(",", ids.Select(i => i.Value)));
                    return true;
                case "GetTimerEvents":
                    return List("TimerEvents");
                case "AddOrReplaceTimer":
                    // A timer the server no longer has (deleted meanwhile) is not replaced.
                    string timerId = (string)p.Element(Ns + "timerEvent").Element(Ns + "id");
                    if (!string.IsNullOrEmpty(timerId)) Get("TimerEvents", "TimerEvent", timerId);
                    Console.WriteLine("timer saved: " + Describe(Save("TimerEvents", "TimerEvent", p.Element(Ns + "timerEvent"))));
                    return true;
                case "DeleteTimer":
                    Get("TimerEvents", "TimerEvent", arg("id")).Remove();
                    Console.WriteLine("timer deleted: " + arg("id"));
                    return true;
                case "GetMacros":
                    return List("Macros");
                case "ExecuteMacro":
                    Get("Macros", "Macro", arg("macroName"));
                    Console.WriteLine("macro executed: " + arg("macroName"));
                    return true;
            }
            throw new Fault("NotSupportedException", "Unknown operation " + op + ".");
        }

        /// stdin `fire EVENTID`: a pending notification for each device listening to the event.
        public void Fire(string eventId)
        {
            lock (this)
            {
                XElement ev = Find("MonitoringEvents", eventId);
                if (ev == null || (string)ev.Element(Ns + "enabled") != "true")
                {
                    Console.WriteLine("event {0} {1}, nothing fired", eventId, ev == null ? "unknown" : "disabled");
                    return;
                }
                int count = 0;
                foreach (XElement device in List("Devices"))
                {
                    foreach (XElement l in device.Descendants(Ns + "MonitoringEventPushListener").Where(l => (string)l.Element(Ns + "eventId") == eventId))
                    {
                        XElement action = Find("MonitoringActions", (string)l.Element(Ns + "actionId"));
                        string message = action != null && !string.IsNullOrEmpty((string)action.Element(Ns + "alertText")) ? (string)action.Element(Ns + "alertText") : (string)ev.Element(Ns + "Description");
                        device.Element(Ns + "PendingNotifications").Add(new XElement(Ns + "PendingNotification",
                            new XElement(Ns + "id", _nextNotificationId), new XElement(Ns + "eventId", eventId), l.Element(Ns + "actionId"),
                            new XElement(Ns + "message", message), new XElement(Ns + "time", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local)),
                            new XElement(Ns + "isRead", false)));
                        Console.WriteLine("notification {0} for {1}/{2}: {3}", _nextNotificationId++, device.Element(Ns + "deviceType").Value, device.Element(Ns + "deviceId").Value, message);
                        count++;
                    }
                }
                if (count == 0) Console.WriteLine("event {0} fired, no device listens", eventId);
            }
        }

        /// stdin `expire`: ends every session, as a server-side session timeout does.
        public void ExpireSessions()
        {
            lock (this)
            {
                Console.WriteLine("sessions expired: " + _sessions.Count);
                _sessions.Clear();
            }
        }

        /// stdin `delete timer ID`, `delete macro NAME` or `delete event ID`: removes it, as another client of the server would.
        public void Delete(string what)
        {
            string[] w = what.Split(new[] { ' ' }, 2);
            string list = w[0] == "timer" ? "TimerEvents" : w[0] == "macro" ? "Macros" : w[0] == "event" ? "MonitoringEvents" : null;
            lock (this)
            {
                XElement item = list != null && w.Length == 2 ? Find(list, w[1].Trim()) : null;
                if (item != null) item.Remove();
                Console.WriteLine(item != null ? w[0] + " deleted: " + w[1].Trim() : "nothing to delete: " + what);
            }
        }

        IEnumerable<XElement> List(string list)
        {
            return _data.Element(Ns + list).Elements();
        }

        XElement Find(string list, string key)
        {
            return List(list).FirstOrDefault(e => Key(e) == key);
        }

        XElement Get(string list, string type, string key)
        {
            XElement e = Find(list, key);
            if (e == null) throw new Fault(type.TrimStart('A') + "NotFoundException", string.Format("{0} {1} not found.", type, key));
            return e;
        }

        /// An item's key: a user's name, a device's "type/id", else its id or name.
        string Key(XElement e)
        {
            if (e.Attribute("name") != null) return (string)e.Attribute("name");
            if (e.Element(Ns + "deviceId") != null) return e.Element(Ns + "deviceType").Value + "/" + e.Element(Ns + "deviceId").Value;
            return (string)e.Element(Ns + "id") ?? (string)e.Element(Ns + "name");
        }

        /// Adds or replaces an item the client sent; one without an id gets the next free number.
        XElement Save(string list, string type, XElement sent)
        {
            XElement item = new XElement(Ns + type, sent.Elements());
            if (string.IsNullOrEmpty((string)item.Element(Ns + "id")))
            {
                int next = List(list).Select(e => { int n; return int.TryParse((string)e.Element(Ns + "id"), out n) ? n + 1 : 1; }).DefaultIfEmpty(1).Max();
                item.Elements(Ns + "id").Remove();
                item.AddFirst(new XElement(Ns + "id", next));
            }
            XElement old = Find(list, Key(item));
            if (old != null) old.ReplaceWith(item);
            else _data.Element(Ns + list).Add(item);
            return item;
        }

        static string Describe(XElement item)
        {
            return string.Join(" ", item.Elements().Select(e => e.Name.LocalName + "=" + (e.HasElements ? string.Join(",", e.Descendants(Ns + "time").Select(t => t.Value)) : e.Value)));
        }
    }
}
