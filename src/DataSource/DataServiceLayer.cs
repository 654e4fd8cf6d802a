/*
 * Runs every SOAP web-service request to one server on a single background thread and caches the
 * results for the app. Public methods wrap a request in a delegate, queue it through AddAsyncCall
 * together with an event, and block on that event up to a caller-given timeout. They return null
 * or false when the queue is full or the wait runs out. ThreadMain takes work in priority order:
 * stop first, then errors raised by background fetches, then logout, then login, then queued
 * calls. After a login it refreshes status and plugin data on a timer, reports failures to
 * registered IDataLayerServiceDelegate callbacks, and ends the session on errors that make it
 * unusable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using Android.App;
using Android.Graphics;

namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// One instance owns one worker thread, which the constructor starts. Stop, Start and Terminate
    /// control it, and all proxies and caches below are touched by that worker.
    /// </summary>
    public class DataServiceLayer
    {
        public Uri ServerUri { get; private set; }

        /// <summary>
        /// Java cookie store that LoginInternal fills with copies of the session cookies after each
        /// successful login, so Java-side HTTP code can send the same session. This class only adds
        /// to it; logout does not clear it.
        /// </summary>
        public Java.Net.CookieManager cookiemanager
        {
            get { return _cookiestorage; }
        }



        #region WebServices

        /// <summary>
        /// Proxies are built on first use by the matching properties. CleanupWebServices sets them
        /// back to null, so the next access builds a fresh one with the current cookie container
        /// and new completion handlers.
        /// </summary>
        private WebServiceAuthentification.Authentification1 _webServiceAuthentification;
        private WebServiceStatus.Status1 _webServiceStatus;
        private WebServiceTableau.Tableau1 _webServiceTableau;
        private WebServiceMonitoringServer.MonitoringServer1 _webServiceMonitoringServer;
        private WebServiceTimer.Timer1 _webServiceTimer;
        private WebServiceMacroServer.MacroServer1 _webServiceMacroServer;
        private WebServiceLogs.Logs1 _webServiceLogs;

        /// <summary>
        /// Builds the proxy lazily with the 10 s timeout and the shared cookies. On every access it
        /// then waits up to 10 s for the network and throws NoNetworkOnlineException if the network
        /// stays offline. ThreadMain treats that exception as critical and ends the login. The
        /// other proxy properties below follow the same pattern.
        /// </summary>
        private WebServiceAuthentification.Authentification1 WebServiceAuthentification
        {
            get
            {
                if (_webServiceAuthentification == null)
                {
                    _webServiceAuthentification = new WebServiceAuthentification.Authentification1();
                    _webServiceAuthentification.Timeout = DEFAULTWEBSERVICETIMEOUTMSEC;
                    // Sharing _sessionCookie is what carries the session cookie set by the login
                    // request over to every other service proxy.
                    _webServiceAuthentification.CookieContainer = _sessionCookie;
                    _webServiceAuthentification.Url = string.Format("{0}WebServices/Authentification1.asmx", ServerUri.AbsoluteUri);
                    _webServiceAuthentification.EnableDecompression = true;
                }
                // The check runs on every access, not only at creation. A request made while
                // offline therefore fails here before anything is sent.
                if (!Helpers.WaitNetworkOnline(DEFAULTWEBSERVICETIMEOUTMSEC))
                {
                    throw new NoNetworkOnlineException();
                }
                return _webServiceAuthentification;
            }
        }

        private WebServiceStatus.Status1 WebServiceStatus
        {
            get
            {
                if (_webServiceStatus == null)
                {
                    _webServiceStatus = new WebServiceStatus.Status1();
                    _webServiceStatus.Timeout = DEFAULTWEBSERVICETIMEOUTMSEC;
                    _webServiceStatus.CookieContainer = _sessionCookie;
                    _webServiceStatus.Url = string.Format("{0}WebServices/Status1.asmx", ServerUri.AbsoluteUri);
                    _webServiceStatus.EnableDecompression = true;
                }
                if (!Helpers.WaitNetworkOnline(DEFAULTWEBSERVICETIMEOUTMSEC))
                {
                    throw new NoNetworkOnlineException();
                }
                return _webServiceStatus;
            }
        }

        private WebServiceTableau.Tableau1 WebServiceTableau
        {
            get
            {
                if (_webServiceTableau == null)
                {
                    _webServiceTableau = new WebServiceTableau.Tableau1();
                    _webServiceTableau.Timeout = DEFAULTWEBSERVICETIMEOUTMSEC;
                    _webServiceTableau.CookieContainer = _sessionCookie;
                    _webServiceTableau.Url = string.Format("{0}WebServices/Tableau1.asmx", ServerUri.AbsoluteUri);
                    _webServiceTableau.EnableDecompression = true;
                    // Attached once per proxy instance. For each GetTableausAsync result, an error
                    // is queued for ThreadMain to rethrow, a normal result refreshes the cache,
                    // and a cancellation changes nothing. In every case the ManualResetEvent
                    // passed as user state is set, so sync step 3 and the WaitAll calls in
                    // ThreadMain stop waiting.
                    _webServiceTableau.GetTableausCompleted += delegate(object sender, WebServiceTableau.GetTableausCompletedEventArgs args)
                    {
                        if (args.Error != null)
                        {
                            AddAsyncException(args.Error);
                        }
                        else if (!args.Cancelled)
                        {
                            UpdateTableausInternal(args.Result);
                        }
                        ((ManualResetEvent)args.UserState).Set();
                    };
                }
                if (!Helpers.WaitNetworkOnline(DEFAULTWEBSERVICETIMEOUTMSEC))
                {
                    throw new NoNetworkOnlineException();
                }
                return _webServiceTableau;
            }
        }

        private WebServiceMonitoringServer.MonitoringServer1 WebServiceMonitoringServer
        {
            get
            {
                if (_webServiceMonitoringServer == null)
                {
                    _webServiceMonitoringServer = new WebServiceMonitoringServer.MonitoringServer1();
                    _webServiceMonitoringServer.Timeout = DEFAULTWEBSERVICETIMEOUTMSEC;
                    _webServiceMonitoringServer.CookieContainer = _sessionCookie;
                    _webServiceMonitoringServer.Url = string.Format("{0}WebServices/MonitoringServer1.asmx", ServerUri.AbsoluteUri);
                    _webServiceMonitoringServer.EnableDecompression = true;
                    // One handler per background fetch. Each handler sets the event it was given,
                    // so actions and events complete independently of each other.
                    _webServiceMonitoringServer.GetMonitoringActionsCompleted += delegate(object sender, WebServiceMonitoringServer.GetMonitoringActionsCompletedEventArgs args)
                    {
                        if (args.Error != null)
                        {
                            AddAsyncException(args.Error);
                        }
                        else if (!args.Cancelled)
                        {
                            UpdateMonitoringActionsInternal(args.Result);
                        }
                        ((ManualResetEvent)args.UserState).Set();
                    };
                    _webServiceMonitoringServer.GetMonitoringEventsCompleted += delegate(object sender, WebServiceMonitoringServer.GetMonitoringEventsCompletedEventArgs args)
                    {
                        if (args.Error != null)
                        {
                            AddAsyncException(args.Error);
                        }
                        else if (!args.Cancelled)
                        {
                            UpdateMonitoringEventsInternal(args.Result);
                        }
                        ((ManualResetEvent)args.UserState).Set();
                    };
                }
                if (!Helpers.WaitNetworkOnline(DEFAULTWEBSERVICETIMEOUTMSEC))
                {
                    throw new NoNetworkOnlineException();
                }
                return _webServiceMonitoringServer;
            }
        }

        private WebServiceTimer.Timer1 WebServiceTimer
        {
            get
            {
                if (_webServiceTimer == null)
                {
                    _webServiceTimer = new WebServiceTimer.Timer1();
                    _webServiceTimer.Timeout = DEFAULTWEBSERVICETIMEOUTMSEC;
                    _webServiceTimer.CookieContainer = _sessionCookie;
                    _webServiceTimer.Url = string.Format("{0}WebServices/Timer1.asmx", ServerUri.AbsoluteUri);
                    _webServiceTimer.EnableDecompression = true;
                    // Same completion pattern as the tableau handler, feeding the timer event
                    // cache.
                    _webServiceTimer.GetTimerEventsCompleted += delegate(object sender, WebServiceTimer.GetTimerEventsCompletedEventArgs args)
                    {
                        if (args.Error != null)
                        {
                            AddAsyncException(args.Error);
                        }
                        else if (!args.Cancelled)
                        {
                            UpdateTimerEventsInternal(args.Result);
                        }
                        ((ManualResetEvent)args.UserState).Set();
                    };
                }
                if (!Helpers.WaitNetworkOnline(DEFAULTWEBSERVICETIMEOUTMSEC))
                {
                    throw new NoNetworkOnlineException();
                }
                return _webServiceTimer;
            }
        }

        private WebServiceMacroServer.MacroServer1 WebServiceMacroServer
        {
            get
            {
                if (_webServiceMacroServer == null)
                {
                    _webServiceMacroServer = new WebServiceMacroServer.MacroServer1();
                    _webServiceMacroServer.Timeout = DEFAULTWEBSERVICETIMEOUTMSEC;
                    _webServiceMacroServer.CookieContainer = _sessionCookie;
                    _webServiceMacroServer.Url = string.Format("{0}WebServices/MacroServer1.asmx", ServerUri.AbsoluteUri);
                    _webServiceMacroServer.EnableDecompression = true;
                    // Same completion pattern, feeding the macro cache.
                    _webServiceMacroServer.GetMacrosCompleted += delegate(object sender, WebServiceMacroServer.GetMacrosCompletedEventArgs args)
                    {
                        if (args.Error != null)
                        {
                            AddAsyncException(args.Error);
                        }
                        else if (!args.Cancelled)
                        {
                            UpdateMacrosInternal(args.Result);
                        }
                        ((ManualResetEvent)args.UserState).Set();
                    };
                }
                if (!Helpers.WaitNetworkOnline(DEFAULTWEBSERVICETIMEOUTMSEC))
                {
                    throw new NoNetworkOnlineException();
                }
                return _webServiceMacroServer;
            }
        }

        private WebServiceLogs.Logs1 WebServiceLogs
        {
            get
            {
                if (_webServiceLogs == null)
                {
                    _webServiceLogs = new WebServiceLogs.Logs1();
                    _webServiceLogs.Timeout = DEFAULTWEBSERVICETIMEOUTMSEC;
                    _webServiceLogs.CookieContainer = _sessionCookie;
                    _webServiceLogs.Url = string.Format("{0}WebServices/Logs1.asmx", ServerUri.AbsoluteUri);
                    _webServiceLogs.EnableDecompression = true;
                }
                if (!Helpers.WaitNetworkOnline(DEFAULTWEBSERVICETIMEOUTMSEC))
                {
                    throw new NoNetworkOnlineException();
                }
                return _webServiceLogs;
            }
        }

        #endregion

        /// <summary>
        /// Kept apart from _sessionCookie. CleanupWebServices replaces the container but leaves
        /// this Java store as it is.
        /// </summary>
        private Java.Net.CookieManager _cookiestorage  = new Java.Net.CookieManager();
        /// <summary>
        /// Shared by every proxy. CleanupWebServices swaps it for an empty container, which drops
        /// the session cookies.
        /// </summary>
        private CookieContainer _sessionCookie = new CookieContainer();

        #region Public

        /// <summary>
        /// The worker starts here, so the object waits for login requests and queued calls as soon
        /// as it is built.
        /// </summary>
        public DataServiceLayer(Uri serverUri)
        {
            ServerUri = serverUri;
            Start();
        }

        /// <summary>
        /// A second add of the same instance is ignored. Callbacks run on the worker thread while
        /// _callbacks is locked. A callback that blocks on a method which queues a call therefore
        /// waits for the very thread it runs on, and only returns when its timeout expires.
        /// </summary>
        public void AddCallback(IDataLayerServiceDelegate callback)
        {
            lock (_callbacks)
            {
                if (!_callbacks.Contains(callback))
                {
                    _callbacks.AddLast(callback);
                }
            }
        }

        /// <summary>
        /// Returns false when the callback was not registered.
        /// </summary>
        public bool RemoveCallback(IDataLayerServiceDelegate callback)
        {
            lock (_callbacks)
            {
                return _callbacks.Remove(callback);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Used both as the HTTP timeout of each proxy and as the longest wait for the network in
        /// the proxy properties.
        /// </summary>
        private const int DEFAULTWEBSERVICETIMEOUTMSEC = 10000;
        /// <summary>
        /// Once sw reaches this value, a failing call is no longer retried and a connect failure
        /// becomes critical.
        /// </summary>
        private const int CRITICALTIMEMSEC = 30000;

        #region Thread

        /// <summary>
        /// Null while stopped, which is how Start and Stop become no-ops when repeated.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Listeners for login changes and errors. The list is locked for every change and for
        /// every notification loop.
        /// </summary>
        private readonly LinkedList<IDataLayerServiceDelegate> _callbacks = new LinkedList<IDataLayerServiceDelegate>();
        /// <summary>
        /// Stays set from Stop until the next Start. As index 0 of the wait list it ends the worker
        /// loop ahead of any other pending work.
        /// </summary>
        private readonly ManualResetEvent _threadTermEv = new ManualResetEvent(false);
        /// <summary>
        /// Written by Stop before the termination signal and read by the worker as it exits, to
        /// decide whether an active session is closed on the server.
        /// </summary>
        private bool _logoutOnThreadTermination;

        #region Callbacks & Server Exceptions

        /// <summary>
        /// A unit of queued work. It runs on the worker thread and calls the proxies directly.
        /// </summary>
        private delegate void AsyncCall();

        private const int MAXASYNCEXCEPTIONSCOUNT = 32;
        /// <summary>
        /// Errors from background completion handlers wait here for ThreadMain, which rethrows them
        /// into its common error handling. The semaphore count equals the list length, and
        /// AddAsyncException refuses a 33rd entry, so Release never goes past the maximum of 32.
        /// </summary>
        private readonly LinkedList<Exception> _asyncExceptions = new LinkedList<Exception>();
        private readonly Semaphore _asyncExceptionsSem = new Semaphore(0, MAXASYNCEXCEPTIONSCOUNT);
        /// <summary>
        /// Thrown by the proxy properties when the network stays offline. ThreadMain turns it into
        /// a localized critical error.
        /// </summary>
        private class NoNetworkOnlineException : Exception { }

        #endregion
        #region Login & Logout

        private const int MAXLOGINCOUNT = 8;
        /// <summary>
        /// Credentials queued by LoginAsync, at most 8, each one counted by _loginRequestsSem.
        /// </summary>
        private readonly LinkedList<Credentials> _loginRequests = new LinkedList<Credentials>();
        private readonly Semaphore _loginRequestsSem = new Semaphore(0, MAXLOGINCOUNT);
        /// <summary>
        /// An AutoResetEvent, so several LogoutAsync calls made before the worker gets to them
        /// collapse into one logout.
        /// </summary>
        private readonly AutoResetEvent _logoutEv = new AutoResetEvent(false);

        #endregion
        #region Queue & Cache Async Calls

        /// <summary>
        /// Pairs a queued delegate with the event that releases its waiting caller, and with
        /// whether the call is skipped while no user is logged in. The event is null for
        /// fire-and-forget submits.
        /// </summary>
        private class AsyncCallWrapper
        {
            public AsyncCall Delegate { get; private set; }
            public EventWaitHandle FinishedEv { get; private set; }
            public bool RequiresLogin { get; private set; }
            public AsyncCallWrapper(AsyncCall d, EventWaitHandle finishedEv, bool requiresLogin)
            {
                Delegate = d;
                FinishedEv = finishedEv;
                RequiresLogin = requiresLogin;
            }
        }
        /// <summary>
        /// AddAsyncCall refuses work beyond 32 entries, so callers get null or false at once
        /// instead of blocking.
        /// </summary>
        private const int MAXASYNCCALLS = 32;
        private readonly LinkedList<AsyncCallWrapper> _asyncCalls = new LinkedList<AsyncCallWrapper>();
        // One more than the queue takes: a failed call is put back while the queue is full.
        private readonly Semaphore _asyncCallsSem = new Semaphore(0, MAXASYNCCALLS + 1);

        #endregion

        /// <summary>
        /// Worker loop. Each pass takes the highest-priority signalled handle or, when a sync is
        /// scheduled, the end of the sync delay. All work, including the sync steps, runs inside
        /// one try, so any failure goes through the catch below and the loop keeps going. Only the
        /// termination event ends it.
        /// </summary>
        private void ThreadMain()
        {
            // Declared outside the try so the catch knows which queued call failed and can put it
            // back or release its caller.
            AsyncCallWrapper asyncCall = null;
            // Times the current operation for the CRITICALTIMEMSEC check. It is reset only after
            // an operation completes normally, so after a failure it keeps running and counts wall
            // time from the first failed attempt. Example: if each attempt fails after 10 s and is
            // followed by the 0.5 s pause, failures land near 10, 20.5 and 31 s, and the third is
            // not requeued.
            Stopwatch sw = new Stopwatch();

            // WaitAny returns the lowest index among signalled handles. This order is therefore
            // the priority, and the termination handle must stay at index 0 because the loop ends
            // on that index.
            WaitHandle[] initialCondWaitHandles = new WaitHandle[] 
            { 
                // Thread Termination
                _threadTermEv,
                // Async Exceptions
                _asyncExceptionsSem,
                // Logout
                _logoutEv,
                // Login
                _loginRequestsSem,
                // Async Calls
                _asyncCallsSem
            };

            // Each event is set while no background fetch of its kind is in flight. Sync step 1
            // resets one before starting that fetch, and the completion handler sets it again.
            // Waiting for all of them keeps error handling, logout, login and thread exit from
            // running while fetches still write into the cache.
            ManualResetEvent tableauGroupsRetrievedEv = new ManualResetEvent(true);
            ManualResetEvent monitoringActionsRetrievedEv = new ManualResetEvent(true);
            ManualResetEvent monitoringEventsRetrievedEv = new ManualResetEvent(true);
            ManualResetEvent timerEventsRetrievedEv = new ManualResetEvent(true);
            ManualResetEvent macrosRetrievedEv = new ManualResetEvent(true);
            WaitHandle[] cacheReadyForSyncWaitHandles = new WaitHandle[]
            {
                tableauGroupsRetrievedEv,
                monitoringActionsRetrievedEv,
                monitoringEventsRetrievedEv,
                timerEventsRetrievedEv,
                macrosRetrievedEv
            };

            // timeoutCondMSec is the delay to the next sync step, measured by timeoutCondSW. That
            // stopwatch runs only while logged in. syncState -1 means no sync has been scheduled
            // yet, so nothing syncs before the first login.
            int timeoutCondMSec = 0;
            Stopwatch timeoutCondSW = new Stopwatch();
            int syncState = -1;

            int i;
            // With timeoutCondSW stopped the wait is infinite. Otherwise it is the delay still
            // left, clamped at 0. Example: 3500 ms after login with 1200 ms elapsed gives a 2300
            // ms wait. Once a step sets the delay to 0, each later pass returns at once unless a
            // handle is already signalled, and that handle then wins.
            while ((i = WaitHandle.WaitAny(initialCondWaitHandles, (!timeoutCondSW.IsRunning) ? -1 : Math.Max(timeoutCondMSec - (int)timeoutCondSW.ElapsedMilliseconds, 0))) != 0)
            {
                try
                {
                    switch (i)
                    {
                        #region Async Exceptions, Logout, Login, Async Calls

                        // Rethrowing inside the try sends a background fetch error through the
                        // same catch as a direct failure, but only after every fetch in flight has
                        // finished.
                        case 1:

                            // Async Exceptions
                            WaitHandle.WaitAll(cacheReadyForSyncWaitHandles);
                            lock (_asyncExceptions)
                            {
                                Exception e = _asyncExceptions.First.Value;
                                _asyncExceptions.RemoveFirst();
                                throw e;
                            }

                        // Stopping timeoutCondSW makes the wait infinite again, so no sync step
                        // runs until the next login. The second argument of LoginStateChanged is
                        // false for a requested logout and true for the forced one in the catch.
                        case 2:

                            // Logout
                            WaitHandle.WaitAll(cacheReadyForSyncWaitHandles);
                            sw.Start();
                            LogoutInternal();
                            timeoutCondSW.Stop();
                            lock (_callbacks)
                            {
                                foreach (IDataLayerServiceDelegate callback in _callbacks)
                                {
                                    callback.LoginStateChanged(false, false);
                                }
                            }
                            sw.Reset();
                            break;

                        case 3:

                            // Login
                            WaitHandle.WaitAll(cacheReadyForSyncWaitHandles);
                            sw.Start();
                            // An active session is closed first, so a new login replaces it
                            // instead of stacking on it.
                            if (WaitLogin(0))
                            {
                                LogoutInternal();
                            }
                            Credentials loginC;
                            lock (_loginRequests)
                            {
                                loginC = _loginRequests.First.Value;
                                _loginRequests.RemoveFirst();
                            }
                            // On success the first sync step is scheduled 3500 ms later. A false
                            // result becomes an exception with the localized login-failure text,
                            // which the catch reports to the callbacks.
                            if (LoginInternal(loginC))
                            {
                                lock (_callbacks)
                                {
                                    foreach (IDataLayerServiceDelegate callback in _callbacks)
                                    {
                                        callback.LoginStateChanged(true, false);
                                    }
                                }
                                timeoutCondMSec = 3500;
                                timeoutCondSW.Restart();
                                syncState = 0;
                            }
                            else
                            {
                                throw new Exception(Application.Context.GetString(Resource.String.DataServiceLayer_FailedLogin));
                            }
                            sw.Reset();
                            break;

                        case 4:

                            // Async Calls
                            sw.Start();
                            lock (_asyncCalls)
                            {
                                asyncCall = _asyncCalls.First.Value;
                                _asyncCalls.RemoveFirst();
                            }
                            // A call that needs login is skipped while logged out, but its event
                            // is still set. The caller then wakes with the default result it
                            // captured, such as null or false.
                            if (!asyncCall.RequiresLogin || WaitLogin(0))
                            {
                                asyncCall.Delegate();
                            }
                            // FinishedEv is null for fire-and-forget submits.
                            if (asyncCall.FinishedEv != null)
                            {
                                asyncCall.FinishedEv.Set();
                            }
                            asyncCall = null;
                            sw.Reset();
                            break;

                        #endregion
                        #region Sync

                        // The sync delay ran out. Setting it to 0 makes the following steps run on
                        // the next passes. Any queued work runs in between, because signalled
                        // handles win over the timeout.
                        case WaitHandle.WaitTimeout:

                            timeoutCondMSec = 0;

                            switch (syncState)
                            {
                                // Step 0 fetches status directly. The plugin checks in step 1 read
                                // this cached status, so with a status stored they do not queue a
                                // call on this same thread.
                                case 0:

                                    sw.Start();
                                    UpdateStatusInternal(WebServiceStatus.GetStatus());
                                    syncState++;
                                    break;

                                // Step 1 starts a background fetch only for features that the
                                // server and the user's rights allow. Features that are left out
                                // keep their event set, so step 3 does not wait for them.
                                case 1:

                                    sw.Start();
                                    if (HasTableauVisualization())
                                    {
                                        // Reset comes before the fetch starts. Resetting
                                        // afterwards could erase a Set from a handler that had
                                        // already finished.
                                        tableauGroupsRetrievedEv.Reset();
                                        WebServiceTableau.GetTableausAsync(tableauGroupsRetrievedEv);
                                    }
                                    if (HasMonitoringServer())
                                    {
                                        monitoringEventsRetrievedEv.Reset();
                                        monitoringActionsRetrievedEv.Reset();
                                        WebServiceMonitoringServer.GetMonitoringActionsAsync(monitoringActionsRetrievedEv);
                                        WebServiceMonitoringServer.GetMonitoringEventsAsync(monitoringEventsRetrievedEv);
                                    }
                                    if (HasTimer())
                                    {
                                        timerEventsRetrievedEv.Reset();
                                        WebServiceTimer.GetTimerEventsAsync(timerEventsRetrievedEv);
                                    }
                                    if (HasMacroServer())
                                    {
                                        macrosRetrievedEv.Reset();
                                        WebServiceMacroServer.GetMacrosAsync(macrosRetrievedEv);
                                    }
                                    syncState++;
                                    break;

                                // Step 2 refreshes the listeners only for the device last cached
                                // by GetMonitoringDeviceActions or by the push-notification calls.
                                // With no device cached it does nothing.
                                case 2:

                                    sw.Start();
                                    string type;
                                    string id;
                                    lock (_monitoringDeviceActionsMutex)
                                    {
                                        type = _monitoringDeviceActionsDeviceType;
                                        id = _monitoringDeviceActionsDeviceId;
                                    }
                                    if (type != null && id != null)
                                    {
                                        UpdateMonitoringDeviceActionsInternal(type, id, WebServiceMonitoringServer.GetRegisteredDevice(type, id).Listeners);
                                    }
                                    syncState++;
                                    break;

                                // Step 3 polls 100 ms at a time until every fetch has finished,
                                // and leaves the delay at 0 so other work runs between polls. When
                                // all are done, the next cycle is scheduled 80000 ms later and sw
                                // is reset.
                                case 3:

                                    if (WaitHandle.WaitAll(cacheReadyForSyncWaitHandles, 100))
                                    {
                                        timeoutCondMSec = 80000;
                                        syncState = 0;
                                        timeoutCondSW.Restart();
                                        sw.Reset();
                                    }
                                    break;
                            }

                            break;

                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // msg starts as the exception text. The cases below replace it with localized
                    // texts for known failures.
                    string msg = ex.Message;
                    bool pushAsyncCallAgain = false;
                    bool wasCriticalError = false;
                    // criticalTimeExceeded decides both whether a failed queued call is retried
                    // and whether a connect failure ends the login.
                    bool criticalTimeExceeded = (sw.ElapsedMilliseconds >= CRITICALTIMEMSEC);
                    WebException webEx = ex as WebException;
                    if (webEx != null)
                    {
                        // Only network-level failures of a queued call are retried, and only until
                        // sw reaches CRITICALTIMEMSEC. Sync steps, logins and every other
                        // exception type are not retried.
                        if (asyncCall != null && !criticalTimeExceeded)
                        {
                            pushAsyncCallAgain = true;
                        }
                        switch (webEx.Status)
                        {
                            // A connect failure counts as critical only once the 30 s window has
                            // passed. The other two statuses just get their own message.
                            case WebExceptionStatus.ConnectFailure:
                                msg = Application.Context.GetString(Resource.String.DataServiceLayer_ConnectFailure);
                                if (criticalTimeExceeded)
                                {
                                    wasCriticalError = true;
                                }
                                break;
                            case WebExceptionStatus.ReceiveFailure:
                                msg = Application.Context.GetString(Resource.String.DataServiceLayer_SendFailure);
                                break;
                            case WebExceptionStatus.Timeout:
                                msg = Application.Context.GetString(Resource.String.DataServiceLayer_NameResolutionFailure);
                                break;
                        }
                    }
                    // Server-side login or session-expiry faults are critical, because the session
                    // can no longer be used. The class name is read from the ConcreteException
                    // detail element, which a fault may leave out.
                    System.Web.Services.Protocols.SoapException soapEx = ex as System.Web.Services.Protocols.SoapException;
                    if (soapEx != null && soapEx.Detail != null)
                    {
                        System.Xml.XmlElement concreteEx = soapEx.Detail["ConcreteException"];
                        if (concreteEx != null)
                        {
                            string concreteExFullClassName = concreteEx.Attributes["className"].Value;
                            switch (concreteExFullClassName)
                            {
                                case "LoginFailedException":
                                case "SessionTimeoutException":
                                    wasCriticalError = true;
                                    break;
                            }
                        }
                    }
                    // No network is always critical, whatever operation raised it.
                    if (ex is NoNetworkOnlineException)
                    {
                        msg = Application.Context.GetString(Resource.String.DataServiceLayer_NoNetworkOnline);
                        wasCriticalError = true;
                    }

                    // Notify callbacks of error
                    lock (_callbacks)
                    {
                        // Every failure is reported, including each retried attempt, so callbacks
                        // may see the same error several times for one call.
                        foreach (IDataLayerServiceDelegate callback in _callbacks)
                        {
                            callback.ErrorOccured(msg, wasCriticalError);
                        }
                    }

                    // Push async call back onto queue
                    if (pushAsyncCallAgain)
                    {
                        // The call goes back to the front so it runs before newer work, which is
                        // what the extra semaphore count allows. The 500 ms pause waits on the
                        // termination event so Stop cuts it short. It is taken while _asyncCalls
                        // is locked, so AddAsyncCall callers also wait through it.
                        lock (_asyncCalls)
                        {
                            _asyncCalls.AddFirst(asyncCall);
                            _asyncCallsSem.Release();
                            _threadTermEv.WaitOne(500);
                        }
                    }

                    // Wait for login again
                    if (WaitLogin(0) && wasCriticalError)
                    {
                        LogoutInternal();
                        timeoutCondSW.Stop();
                        lock (_callbacks)
                        {
                            foreach (IDataLayerServiceDelegate callback in _callbacks)
                            {
                                callback.LoginStateChanged(false, true);
                            }
                        }
                    }

                    // Unblock async call client
                    if (asyncCall != null && asyncCall.FinishedEv != null && !pushAsyncCallAgain)
                    {
                        asyncCall.FinishedEv.Set();
                    }
                    asyncCall = null;
                }
            }

            /* Do not clean up in case of error => the thread terminates. But the caller might
             * want to reconnect at a later time => the status information should NOT be reset
             */

            WaitHandle.WaitAll(cacheReadyForSyncWaitHandles);

            // Stop(false) skips the logout and leaves _loginEv set, so after a later Start, calls
            // that need login still run on the same session.
            if (_logoutOnThreadTermination && WaitLogin(0))
            {
                LogoutInternal();
            }
        }

        #endregion
        #region LoginInternal, LogoutInternal

        /// <summary>
        /// Runs on the worker thread. On success it stores rights, custom data and the server id
        /// under _sessionDataMutex and copies the session cookies to the Java store. It then drops
        /// calls and errors queued before the login, and only after that sets _loginEv. A false
        /// reply leaves state as it was. An exception disposes the proxies and cookies and is
        /// rethrown for ThreadMain to report.
        /// </summary>
        private bool LoginInternal(Credentials c)
        {
            try
            {
                var res = WebServiceAuthentification.Login(c.Username, c.Password, false);
                if (res.isSuccess)
                {
                    lock (_sessionDataMutex)
                    {
                        _userRights = res.UserRights;
                        _userCustomData = res.CustomData;
                        // When the reply carries no id, it is asked for through the monitoring
                        // service instead, while _sessionDataMutex is held. A failure there is
                        // swallowed and the id is not set.
                        if (string.IsNullOrEmpty(res.UniqueServerId))
                        {
                            try
                            {
                                _uniqueServerId = WebServiceMonitoringServer.GetRegisteredServer("dummy", "dummy");
                            }
                            catch { }
                        }
                        else
                        {
                            _uniqueServerId = res.UniqueServerId;
                        }
                    }
                    // GetCookies returns only the cookies that apply to ServerUri, and each one is
                    // stored under that same URI in the Java store.
                    foreach (System.Net.Cookie c2 in _sessionCookie.GetCookies(ServerUri))
                    {
                        _cookiestorage.CookieStore.Add(new Java.Net.URI(ServerUri.AbsoluteUri), Helpers.ConvertCookie(c2));
                    }
                    // Calls queued before this login never run on the new session. Their callers
                    // are released here instead.
                    CleanupCallsAndExceptions();
                    // WaitLogin reports true only from this point on.
                    _loginEv.Set();
                    return true;
                }
            }
            catch (Exception ex)
            {
                CleanupWebServices();
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// Closes the server session only when the network is up, then always clears local state,
        /// so a logout also works offline.
        /// </summary>
        private void LogoutInternal()
        {
            if (Helpers.IsNetworkOnline())
            {
                try
                {
                    WebServiceAuthentification.Logout();
                }
                catch (Exception)
                {
                    // Nix tun, will ohnehin die Verbindung beenden
                }
            }
            CleanupCache();
        }

        /// <summary>
        /// Disposes every proxy that exists and replaces the cookie container. The getters recreate
        /// proxies on the next access, so a new session starts with an empty cookie container and
        /// freshly attached completion handlers.
        /// </summary>
        private void CleanupWebServices()
        {
            if (_webServiceAuthentification != null)
            {
                _webServiceAuthentification.Dispose();
                _webServiceAuthentification = null;
            }
            if (_webServiceStatus != null)
            {
                _webServiceStatus.Dispose();
                _webServiceStatus = null;
            }
            if (_webServiceTableau != null)
            {
                _webServiceTableau.Dispose();
                _webServiceTableau = null;
            }
            if (_webServiceMonitoringServer != null)
            {
                _webServiceMonitoringServer.Dispose();
                _webServiceMonitoringServer = null;
            }
            if (_webServiceTimer != null)
            {
                _webServiceTimer.Dispose();
                _webServiceTimer = null;
            }
            if (_webServiceMacroServer != null)
            {
                _webServiceMacroServer.Dispose();
                _webServiceMacroServer = null;
            }
            if (_webServiceLogs != null)
            {
                _webServiceLogs.Dispose();
                _webServiceLogs = null;
            }
            _sessionCookie = new CookieContainer();
        }

        /// <summary>
        /// Clears the session data and resets _loginEv first, so WaitLogin turns false before the
        /// proxies go away. Each cache and its age stopwatch is then cleared under its own lock. An
        /// emptied cache makes the next Get call fetch again.
        /// </summary>
        private void CleanupCache()
        {
            lock (_sessionDataMutex)
            {
                _userRights = null;
                _userCustomData = null;
                _uniqueServerId = null;
                _loginEv.Reset();
            }
            CleanupWebServices();
            lock (_statusMutex)
            {
                _status = null;
                _statusSW.Reset();
            }
            lock (_tableausMutex)
            {
                _tableauGroups = null;
                _tableauGroupsSW.Reset();
            }
            lock (_monitoringEventsMutex)
            {
                _monitoringEvents = null;
                _monitoringEventsSW.Reset();
            }
            lock (_monitoringActionsMutex)
            {
                _monitoringActions = null;
                _monitoringActionSW.Reset();
            }
            lock (_monitoringDeviceActionsMutex)
            {
                _monitoringDeviceActionsDeviceType = null;
                _monitoringDeviceActionsDeviceId = null;
                _monitoringDeviceActions = null;
                _monitoringDeviceActionSW.Reset();
            }
            lock (_timerMutex)
            {
                _timerEvents = null;
                _timerEventsSW.Reset();
            }
            lock(_macroServerMutex)
            {
                _macros = null;
                _macrosSW.Reset();
            }

        }

        /// <summary>
        /// Takes out one entry per semaphore count so the lists and their counts stay in step.
        /// Entries left without a count are discarded and reported once to every callback as a
        /// non-critical "ConnectionError". Called from the worker during login, and from Terminate
        /// after the worker has stopped.
        /// </summary>
        private void CleanupCallsAndExceptions()
        {
            string errMsg = string.Empty;

            lock (_asyncExceptions)
            {
                while (_asyncExceptionsSem.WaitOne(0, false))
                {
                    _asyncExceptions.RemoveFirst();
                }
                if (_asyncExceptions.Count != 0)
                {
                    errMsg = "ConnectionError";
                    _asyncExceptions.Clear();
                }
            }

            lock (_asyncCalls)
            {
                while (_asyncCallsSem.WaitOne(0, false))
                {
                    // The caller of a dropped call is let go with its default result, as for a
                    // call skipped while logged out.
                    if (_asyncCalls.First.Value.FinishedEv != null)
                    {
                        _asyncCalls.First.Value.FinishedEv.Set();
                    }
                    _asyncCalls.RemoveFirst();
                }
                if (_asyncCalls.Count != 0)
                {
                    errMsg = "ConnectionError";
                    _asyncCalls.Clear();
                }
            }

            if (errMsg != string.Empty)
            {
                lock (_callbacks)
                {
                    foreach (IDataLayerServiceDelegate callback in _callbacks)
                    {
                        callback.ErrorOccured(errMsg, false);
                    }
                }
            }
        }

        /// <summary>
        /// Used by Terminate once the worker is gone. It clears session and caches, drains queued
        /// calls and errors, then drops pending login requests and reports them the same way as
        /// discarded calls.
        /// </summary>
        private void CleanupAll()
        {
            CleanupCache();
            CleanupCallsAndExceptions();

            string errMsg = string.Empty;

            lock (_loginRequests)
            {
                while (_loginRequestsSem.WaitOne(0, false))
                {
                    _loginRequests.RemoveFirst();
                }
                if (_loginRequests.Count != 0)
                {
                    errMsg = "ConnectionError";
                    _loginRequests.Clear();
                }
            }

            if (errMsg != string.Empty)
            {
                lock (_callbacks)
                {
                    foreach (IDataLayerServiceDelegate callback in _callbacks)
                    {
                        callback.ErrorOccured(errMsg, false);
                    }
                }
            }
        }

        #endregion

        #region AddAsyncException

        /// <summary>
        /// Called from proxy completion handlers on other threads. When 32 errors are already
        /// waiting it drops this one and returns false; the handlers ignore the result.
        /// </summary>
        private bool AddAsyncException(Exception ex)
        {
            lock (_asyncExceptions)
            {
                if (_asyncExceptions.Count < MAXASYNCEXCEPTIONSCOUNT)
                {
                    _asyncExceptions.AddLast(ex);
                    _asyncExceptionsSem.Release();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region LoginAsync, WaitLogin, LogoutAsync

        /// <summary>
        /// Queues the credentials and returns at once; false means 8 requests are already waiting.
        /// The outcome arrives through LoginStateChanged or ErrorOccured, or can be awaited with
        /// WaitLogin.
        /// </summary>
        public bool LoginAsync(string username, string password)
        {
            lock (_loginRequests)
            {
                if (_loginRequests.Count < MAXLOGINCOUNT)
                {
                    _loginRequests.AddLast(new Credentials(username, password));
                    _loginRequestsSem.Release();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// -1 blocks until a login succeeds. 0 only checks whether a session is active, which is
        /// how ThreadMain uses it.
        /// </summary>
        public bool WaitLogin(int timeoutMSec = -1)
        {
            return _loginEv.WaitOne(timeoutMSec);
        }

        /// <summary>
        /// Returns at once. The worker logs out after fetches in flight finish, and repeated calls
        /// made before that cause one logout.
        /// </summary>
        public void LogoutAsync()
        {
            _logoutEv.Set();
        }

        #endregion

        #region AddAsyncCall

        /// <summary>
        /// Adds at the back. A full queue returns false, and every caller then gives up without
        /// waiting on its event.
        /// </summary>
        private bool AddAsyncCall(AsyncCall asyncCall, EventWaitHandle asyncCallFinishedEv, bool requiresLogin)
        {
            lock (_asyncCalls)
            {
                if (_asyncCalls.Count < MAXASYNCCALLS)
                {
                    _asyncCalls.AddLast(new AsyncCallWrapper(asyncCall, asyncCallFinishedEv, requiresLogin));
                    _asyncCallsSem.Release();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Blocks until the worker exits, including its final wait for fetches in flight and the
        /// optional logout. Called from a callback, which runs on the worker thread, Join would
        /// wait on its own thread and never return.
        /// </summary>
        public void Stop(bool allowLogout)
        {
            if (_thread == null)
            {
                return;
            }
            _logoutOnThreadTermination = allowLogout;
            _threadTermEv.Set();
            _thread.Join();
            _thread = null;
        }

        /// <summary>
        /// The reset is needed because Stop leaves _threadTermEv set. Without it, the new worker
        /// would leave its loop on the first pass.
        /// </summary>
        public void Start()
        {
            if (_thread != null)
            {
                return;
            }
            _thread = new Thread(ThreadMain);
            _thread.Name = "DataServiceLayerThread";
            _threadTermEv.Reset();
            _thread.Start();
        }

        /// <summary>
        /// Logs out while stopping, then discards everything still queued and reports the discarded
        /// work to the callbacks.
        /// </summary>
        public void Terminate()
        {
            Stop(true);
            CleanupAll();
        }

        #endregion

        #region GetServerInfo

        /// <summary>
        /// Needs no login, so it works before LoginAsync. A caller-supplied event is reset here.
        /// Setting it again before the worker reaches the call makes the delegate skip the request,
        /// which cancels it. Null comes back when the queue is full, the wait times out, or the
        /// request was skipped.
        /// </summary>
        public WebServiceAuthentification.ServerInfo GetServerInfo(int timeoutMSec = -1, EventWaitHandle ev = null)
        {
            // Async call that may be not terminated!
            WebServiceAuthentification.ServerInfo ret = null;
            if (ev == null)
            {
                ev = new ManualResetEvent(false);
            }
            else
            {
                ev.Reset();
            }
            if (!AddAsyncCall(
                    delegate
                    {
                        if (!ev.WaitOne(0, false))
                        {
                            ret = WebServiceAuthentification.GetServerInfo();
                        }
                    }
                , ev, false)
            || !ev.WaitOne(timeoutMSec, false)) return null;
            return ret;
        }

        #endregion

        #region GetStatus

        #region States

        private object _statusMutex = new object();
        private WebServiceStatus.Status _status;
        private Stopwatch _statusSW = new Stopwatch();
        private const int WAITNETWORKONLINEMSEC = 10000;
        /// <summary>
        /// Cached data older than this is returned with isUpToDate false. Example: status fetched
        /// 200 s ago gives 200000 ≥ 180000, so it is reported as stale.
        /// </summary>
        private const int MAXLASTREQUESTAGEMSEC = 180000;

        #endregion

        /// <summary>
        /// Runs on the worker. Restarting the stopwatch marks the time of the last successful
        /// fetch, which the age check reads.
        /// </summary>
        private void UpdateStatusInternal(WebServiceStatus.Status s)
        {
            lock (_statusMutex)
            {
                _status = s;
                _statusSW.Restart();
            }
        }

        /// <summary>
        /// Uses the cache unless noCache is set or nothing is cached; in those cases it queues a
        /// fetch that needs login and waits. With noCache true and a failed fetch, the older cached
        /// status is still returned, with isUpToDate showing its age. Null means the queue was
        /// full, the wait timed out, or the cache is still empty.
        /// </summary>
        public WebServiceStatus.Status GetStatus(bool noCache, out bool isUpToDate, int timeoutMSec = -1)
        {
            isUpToDate = false;
            bool apiReady;
            lock (_statusMutex) apiReady = !noCache && _status != null;
            if (!apiReady)
            {
                ManualResetEvent ev = new ManualResetEvent(false);
                if (!AddAsyncCall(() => UpdateStatusInternal(WebServiceStatus.GetStatus()), ev, true)
                    || !ev.WaitOne(timeoutMSec, false)) return null;
            }
            lock (_statusMutex)
            {
                if (_status == null) return null;
                isUpToDate = _statusSW.ElapsedMilliseconds < MAXLASTREQUESTAGEMSEC;
                return Helpers.UniversalClone<WebServiceStatus.Status>(_status);
            }
        }

        public WebServiceStatus.Status GetStatus(bool noCache, int timeoutMSec = -1)
        {
            bool dummy;
            return GetStatus(noCache, out dummy, timeoutMSec);
        }

        /// <summary>
        /// This is true only when the server reports the Talvevik server as connected and a user is
        /// logged in. A null pluginName checks only the right, and a null userRightName checks only
        /// that the plugin exists.
        /// </summary>
        private bool HasTalvevikServerPluginInternal(string pluginName, string userRightName, int timeoutMSec = -1)
        {
            // With no status cached, GetStatus queues a fetch here, so the check itself can block
            // for up to timeoutMSec.
            var status = GetStatus(false, timeoutMSec);
            if (status != null && status.IsTalvevikServerConnected)
            {
                lock (_sessionDataMutex)
                {
                    if (_userRights != null)
                    {
                        // A named plugin missing from status.Plugins gives false. With a null
                        // userRightName, the plugin being listed is enough; otherwise the user's
                        // rights must also contain that right.
                        List<string> userRights = new List<string>(_userRights);
                        if (pluginName != null)
                        {
                            foreach (var pluginInfo in status.Plugins)
                            {
                                if (pluginInfo.name == pluginName)
                                {
                                    if (userRightName != null)
                                    {
                                        return userRights.Contains(userRightName);
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            return userRightName == null || userRights.Contains(userRightName);
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region HasCurrentUserCustomDataChange, GetCurrentUserCustomData, SetCurrentUserCustomData, TransferCurrentUserCustomDataToServer

        #region Session data

        private object _sessionDataMutex = new object();
        /// <summary>
        /// Set from a successful LoginInternal until CleanupCache. WaitLogin reads this event, and
        /// queued calls that need login check it.
        /// </summary>
        private readonly ManualResetEvent _loginEv = new ManualResetEvent(false);
        /// <summary>
        /// Rights, custom data and server id all come from the login reply and are guarded by
        /// _sessionDataMutex.
        /// </summary>
        private string[] _userRights;
        private WebServiceAuthentification.CustomData _userCustomData;

        #endregion

        /// <summary>
        /// Checks the right alone; no plugin has to be present.
        /// </summary>
        public bool HasCurrentUserCustomDataChange(int timeoutMSec = -1)
        {
            return HasTalvevikServerPluginInternal(null, "ChangeOwnUserDataRight", timeoutMSec);
        }

        /// <summary>
        /// Returns null when no session data is stored, that is before login or after logout.
        /// </summary>
        public WebServiceAuthentification.CustomData GetCurrentUserCustomData()
        {
            lock (_sessionDataMutex)
            {
                if (_userCustomData == null)
                {
                    return null;
                }
                return Helpers.UniversalClone<WebServiceAuthentification.CustomData>(_userCustomData);
            }
        }

        /// <summary>
        /// Changes only the local value. TransferCurrentUserCustomDataToServer sends it, and the
        /// next login or a logout replaces it.
        /// </summary>
        public void SetCurrentUserCustomData(WebServiceAuthentification.CustomData customData)
        {
            lock (_sessionDataMutex)
            {
                _userCustomData = customData;
            }
        }

        /// <summary>
        /// Sends whatever custom data is stored when the worker runs the call, not when this method
        /// is called. The lock is held during the request, so GetCurrentUserCustomData and
        /// SetCurrentUserCustomData wait for it. False when queuing fails, the wait times out, no
        /// login is active, or the request throws.
        /// </summary>
        public bool TransferCurrentUserCustomDataToServer(int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        lock (_sessionDataMutex)
                        {
                            WebServiceAuthentification.SetUserCustomData(_userCustomData);
                        }
                        success = true;
                    }
                , ev, true)
            || !ev.WaitOne(timeoutMSec, false))
            {
                return false;
            }
            else return success;
        }

        #endregion

        #region Tableau

        #region HasTableauVisualization

        /// <summary>
        /// Checks the visualization right alone; sync step 1 uses it to decide whether to fetch
        /// tableau groups.
        /// </summary>
        public bool HasTableauVisualization(int timeoutMSec = -1)
        {
            return HasTalvevikServerPluginInternal(null, "VisualizationRight", timeoutMSec);
        }

        #endregion

        #region GetTableaus

        #region States

        private object _tableausMutex = new object();
        /// <summary>
        /// Filled by sync step 1 or on demand by GetTableaus. Null means not fetched since the last
        /// logout.
        /// </summary>
        private WebServiceTableau.TableauGroupInfo[] _tableauGroups;
        private readonly Stopwatch _tableauGroupsSW = new Stopwatch();

        #endregion

        private void UpdateTableausInternal(WebServiceTableau.TableauGroupInfo[] tgis)
        {
            lock (_tableausMutex)
            {
                _tableauGroups = tgis;
                _tableauGroupsSW.Restart();
            }
        }

        /// <summary>
        /// Fetches only when nothing is cached. Otherwise it returns the cache even when stale and
        /// lets isUpToDate tell the caller. Each element goes through Helpers.UniversalClone before
        /// it is returned.
        /// </summary>
        public WebServiceTableau.TableauGroupInfo[] GetTableaus(out bool isUpToDate, int timeoutMSec = -1)
        {
            isUpToDate = false;
            bool apiReady;
            lock (_tableausMutex) apiReady = _tableauGroups != null;
            if (!apiReady)
            {
                ManualResetEvent ev = new ManualResetEvent(false);
                if (!AddAsyncCall(() => UpdateTableausInternal(WebServiceTableau.GetTableaus()), ev, true)
                    || !ev.WaitOne(timeoutMSec, false)) return null;
            }
            lock (_tableausMutex)
            {
                if (_tableauGroups == null) return null;
                WebServiceTableau.TableauGroupInfo[] tgisCopy = new WebServiceTableau.TableauGroupInfo[_tableauGroups.Length];
                for (int i = 0; i < _tableauGroups.Length; i++)
                {
                    tgisCopy[i] = Helpers.UniversalClone<WebServiceTableau.TableauGroupInfo>(_tableauGroups[i]);
                }
                isUpToDate = _tableauGroupsSW.ElapsedMilliseconds < MAXLASTREQUESTAGEMSEC;
                return tgisCopy;
            }
        }

        public WebServiceTableau.TableauGroupInfo[] GetTableaus(int timeoutMSec = -1)
        {
            bool dummy;
            return GetTableaus(out dummy, timeoutMSec);
        }

        #endregion

        #region OpenTableau, CloseTableau

        /// <summary>
        /// Typed forms of server faults. OpenTableau throws them on the caller's thread once the
        /// worker has handled the original fault.
        /// </summary>
        public class TableauNotFoundException : Exception
        {
            public TableauNotFoundException(string message)
                : base(message)
            {
            }
        }
        public class TableauNotLicensedException : Exception
        {
            public TableauNotLicensedException(string message)
                : base(message)
            {
            }
        }
        public class TableauAccessDeniedException : Exception
        {
            public TableauAccessDeniedException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// The worker turns known server faults into the typed exceptions above, then rethrows the
        /// original. ThreadMain therefore still reports it and releases the caller, and the typed
        /// exception is thrown here. Other faults only reach the callbacks, and the caller gets
        /// null. A WebException is retried by the worker, which keeps this caller waiting.
        /// </summary>
        public WebServiceTableau.Tableau OpenTableau(string tableauGroupName, string tableauId, int timeoutMSec = -1)
        {
            WebServiceTableau.Tableau ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            Exception openTableauEx = null;
            if (!AddAsyncCall(
                    delegate
                    {
                        try
                        {
                            ret = WebServiceTableau.OpenTableau(tableauGroupName, tableauId);
                        }
                        catch (System.Web.Services.Protocols.SoapException ex)
                        {
                            // When Detail is missing, no typed exception is made and the caller
                            // gets null.
                            System.Xml.XmlElement concreteEx = ex.Detail != null ? ex.Detail["ConcreteException"] : null;
                            if (concreteEx != null)
                            {
                                string concreteExFullClassName = concreteEx.Attributes["className"].Value;
                                switch (concreteExFullClassName)
                                {
                                    case "TableauNotFoundException":
                                        openTableauEx = new DataServiceLayer.TableauNotFoundException(ex.Message);
                                        break;
                                    case "TableauNotLicensedException":
                                        openTableauEx = new DataServiceLayer.TableauNotLicensedException(ex.Message);
                                        break;
                                    case "TableauAccessDeniedException":
                                        openTableauEx = new DataServiceLayer.TableauAccessDeniedException(ex.Message);
                                        break;
                                }
                            }
                            throw ex;
                        }
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (openTableauEx != null)
            {
                throw openTableauEx;
            }
            return ret;
        }

        /// <summary>
        /// False when queuing fails, the wait times out, no login is active, or the server reports
        /// failure.
        /// </summary>
        public bool CloseTableau(int tableauSessionId, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => success = WebServiceTableau.CloseTableau(tableauSessionId), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        /// <summary>
        /// Decodes each returned image from base64 into a Bitmap keyed by image name. An entry with
        /// bad base64 or a name already added (SortedList.Add throws on duplicates) is skipped, so
        /// fewer images than requested may come back. Null means no response.
        /// </summary>
        public SortedList<string, Bitmap> GetImages(string[] imageNames, int timeoutMSec = -1)
        {
            WebServiceTableau.Image[] images = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => images = WebServiceTableau.GetImages(imageNames), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (images == null) return null;
            SortedList<string, Bitmap> ret = new SortedList<string, Bitmap>();
            for (int i = 0; i < images.Length; i++)
            {
                try
                {
                    byte[] imageData = Convert.FromBase64String(images[i].DataBase64);
                    ret.Add(images[i].name, BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length));
                }
                catch (Exception) { }
            }
            return ret;
        }

        /// <summary>
        /// Invoked on the worker thread. result is null when the request threw something other than
        /// a WebException.
        /// </summary>
        public delegate void EndSubmitDelegate(int tableauSessionId, string controlId, WebServiceTableau.SubmitResult result);

        public class InvalidTableauSessionException : Exception
        {
            public InvalidTableauSessionException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Like OpenTableau: an invalid-session fault is rethrown here as
        /// InvalidTableauSessionException after the worker has reported it. Any other outcome
        /// returns the control array or null.
        /// </summary>
        public WebServiceTableau.Control[] PollUpdates(int tableauSessionId, int[] updatedControlIds, string[] updatedControlStringIds, int timeoutMSec = -1)
        {
            WebServiceTableau.Control[] ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            Exception pollUpdatesEx = null;
            if (!AddAsyncCall(
                    delegate()
                    {
                        try
                        {
                            ret = WebServiceTableau.PollUpdates(tableauSessionId, updatedControlIds, updatedControlStringIds);
                        }
                        catch (System.Web.Services.Protocols.SoapException ex)
                        {
                            System.Xml.XmlElement concreteEx = ex.Detail != null ? ex.Detail["ConcreteException"] : null;
                            if (concreteEx != null)
                            {
                                string concreteExFullClassName = concreteEx.Attributes["className"].Value;
                                if (concreteExFullClassName == "InvalidTableauSessionException")
                                {
                                    pollUpdatesEx = new DataServiceLayer.InvalidTableauSessionException(ex.Message);
                                }
                            }
                            throw ex;
                        }
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (pollUpdatesEx != null)
            {
                throw pollUpdatesEx;
            }
            return ret;
        }

        /// <summary>
        /// Fire-and-forget: the return value only says whether the call was queued. d runs on the
        /// worker after the request, also with a null result for non-network failures. After a
        /// WebException, d is skipped because the worker may rerun the whole delegate. If the call
        /// is skipped while logged out, dropped, or given up after 30 s, d is never called.
        /// </summary>
        public bool BeginSubmitButton(int tableauSessionId, string controlId, EndSubmitDelegate d)
        {
            return AddAsyncCall(
                delegate
                {
                    WebServiceTableau.SubmitResult ret = null;
                    bool callEndSubmit = true;
                    try
                    {
                        ret = WebServiceTableau.SubmitButton(tableauSessionId, controlId);
                    }
                    catch (WebException ex)
                    {
                        callEndSubmit = false;
                        throw ex;
                    }
                    finally
                    {
                        if (callEndSubmit)
                        {
                            d(tableauSessionId, controlId, ret);
                        }
                    }
                }
            , null, true);
        }

        /// <summary>
        /// Same flow as BeginSubmitButton, sending value with the dimmer control.
        /// </summary>
        public bool BeginSubmitDimmer(int tableauSessionId, string controlId, int value, EndSubmitDelegate d)
        {
            return AddAsyncCall(
                delegate
                {
                    WebServiceTableau.SubmitResult ret = null;
                    bool callEndSubmit = true;
                    try
                    {
                        ret = WebServiceTableau.SubmitDimmer(tableauSessionId, controlId, value);
                    }
                    catch (WebException ex)
                    {
                        callEndSubmit = false;
                        throw ex;
                    }
                    finally
                    {
                        if (callEndSubmit)
                        {
                            d(tableauSessionId, controlId, ret);
                        }
                    }
                }
            , null, true);
        }

        #endregion

        #region MonitoringServer

        #region MonitoringEvents

        #region HasMonitoringServer

        /// <summary>
        /// Needs both the MonitoringServer plugin and the management right. Sync step 1 uses it to
        /// decide whether to fetch monitoring events and actions.
        /// </summary>
        public bool HasMonitoringServer(int timeoutMSec = -1)
        {
            return HasTalvevikServerPluginInternal("MonitoringServer", "MonitoringManagementRight", timeoutMSec);
        }

        #endregion

        #region GetMonitoringEvents

        #region States

        private object _monitoringEventsMutex = new object();
        /// <summary>
        /// Filled by sync step 1, by GetMonitoringEvents and after every change. Null means nothing
        /// fetched since the last logout.
        /// </summary>
        private WebServiceMonitoringServer.MonitoringEvent[] _monitoringEvents;
        private readonly Stopwatch _monitoringEventsSW = new Stopwatch();

        #endregion

        private void UpdateMonitoringEventsInternal(WebServiceMonitoringServer.MonitoringEvent[] mes)
        {
            lock (_monitoringEventsMutex)
            {
                _monitoringEvents = mes;
                _monitoringEventsSW.Restart();
            }
        }

        /// <summary>
        /// Same fetch-if-empty pattern as GetTableaus, for monitoring events.
        /// </summary>
        public WebServiceMonitoringServer.MonitoringEvent[] GetMonitoringEvents(out bool isUpToDate, int timeoutMSec = -1)
        {
            isUpToDate = false;
            bool apiReady;
            lock (_monitoringEventsMutex) apiReady = _monitoringEvents != null;
            if (!apiReady)
            {
                ManualResetEvent ev = new ManualResetEvent(false);
                if (!AddAsyncCall(() => UpdateMonitoringEventsInternal(WebServiceMonitoringServer.GetMonitoringEvents()), ev, true)
                    || !ev.WaitOne(timeoutMSec, false)) return null;
            }
            lock (_monitoringEventsMutex)
            {
                if (_monitoringEvents == null) return null;
                WebServiceMonitoringServer.MonitoringEvent[] cmesCopy = new WebServiceMonitoringServer.MonitoringEvent[_monitoringEvents.Length];
                for (int i = 0; i < _monitoringEvents.Length; i++)
                {
                    cmesCopy[i] = Helpers.UniversalClone<WebServiceMonitoringServer.MonitoringEvent>(_monitoringEvents[i]);
                }
                isUpToDate = _monitoringEventsSW.ElapsedMilliseconds < MAXLASTREQUESTAGEMSEC;
                return cmesCopy;
            }
        }

        public WebServiceMonitoringServer.MonitoringEvent[] GetMonitoringEvents(int timeoutMSec = -1)
        {
            bool dummy;
            return GetMonitoringEvents(out dummy, timeoutMSec);
        }

        #endregion

        #region AddOrReplaceMonitoringEvent, DeleteMonitoringEvent

        /// <summary>
        /// After the change, the whole event list is fetched again inside the same queued call, so
        /// the cache matches the server before the caller wakes. A network failure in either
        /// request makes the worker rerun both.
        /// </summary>
        public bool AddOrReplaceMonitoringEvent(WebServiceMonitoringServer.MonitoringEvent monitoringEvent, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.AddOrReplaceMonitoringEvent(monitoringEvent);
                        UpdateMonitoringEventsInternal(WebServiceMonitoringServer.GetMonitoringEvents());
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        /// <summary>
        /// Same change-then-refetch pattern as AddOrReplaceMonitoringEvent.
        /// </summary>
        public bool DeleteMonitoringEvent(string id, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.DeleteMonitoringEvent(id);
                        UpdateMonitoringEventsInternal(WebServiceMonitoringServer.GetMonitoringEvents());
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        #endregion

        #region MonitoringActions

        #region GetMonitoringActions

        #region States

        private object _monitoringActionsMutex = new object();
        /// <summary>
        /// Filled by sync step 1, by GetMonitoringActions and after every change to the actions.
        /// </summary>
        private WebServiceMonitoringServer.AMonitoringAction[] _monitoringActions;
        private readonly Stopwatch _monitoringActionSW = new Stopwatch();

        #endregion

        private void UpdateMonitoringActionsInternal(WebServiceMonitoringServer.AMonitoringAction[] mas)
        {
            lock (_monitoringActionsMutex)
            {
                _monitoringActions = mas;
                _monitoringActionSW.Restart();
            }
        }

        /// <summary>
        /// Same fetch-if-empty pattern, for monitoring actions.
        /// </summary>
        public WebServiceMonitoringServer.AMonitoringAction[] GetMonitoringActions(out bool isUpToDate, int timeoutMSec = -1)
        {
            isUpToDate = false;
            bool apiReady;
            lock (_monitoringActionsMutex) apiReady = _monitoringActions != null;
            if (!apiReady)
            {
                ManualResetEvent ev = new ManualResetEvent(false);
                if (!AddAsyncCall(() => UpdateMonitoringActionsInternal(WebServiceMonitoringServer.GetMonitoringActions()), ev, true)
                    || !ev.WaitOne(timeoutMSec, false)) return null;
            }
            lock (_monitoringActionsMutex)
            {
                if (_monitoringActions == null) return null;
                WebServiceMonitoringServer.AMonitoringAction[] cmasCopy = new WebServiceMonitoringServer.AMonitoringAction[_monitoringActions.Length];
                for (int i = 0; i < _monitoringActions.Length; i++)
                {
                    cmasCopy[i] = Helpers.UniversalClone<WebServiceMonitoringServer.AMonitoringAction>(_monitoringActions[i]);
                }
                isUpToDate = _monitoringActionSW.ElapsedMilliseconds < MAXLASTREQUESTAGEMSEC;
                return cmasCopy;
            }
        }

        public WebServiceMonitoringServer.AMonitoringAction[] GetMonitoringActions(int timeoutMSec = -1)
        {
            bool dummy;
            return GetMonitoringActions(out dummy, timeoutMSec);
        }

        #endregion

        #region AddOrReplaceMonitoringAction, DeleteMonitoringAction

        /// <summary>
        /// The action list is fetched again after the change, inside the same queued call.
        /// </summary>
        public bool AddOrReplaceMonitoringAction(WebServiceMonitoringServer.AMonitoringAction action, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.AddOrReplaceMonitoringAction(action);
                        UpdateMonitoringActionsInternal(WebServiceMonitoringServer.GetMonitoringActions());
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        /// <summary>
        /// forceDeletion is passed to the server as given. The action list is refetched afterwards.
        /// </summary>
        public bool DeleteMonitoringAction(string id, bool forceDeletion, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.DeleteMonitoringAction(id, forceDeletion);
                        UpdateMonitoringActionsInternal(WebServiceMonitoringServer.GetMonitoringActions());
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        #region Private

        /// <summary>
        /// Server id learned at login and reset to null by CleanupCache.
        /// </summary>
        private string _uniqueServerId;

        #endregion

        /// <summary>
        /// Returns the id stored at login, or null when logged out or when neither the login reply
        /// nor the fallback lookup supplied one.
        /// </summary>
        public string GetUniqueGVSID()
        {
            lock (_sessionDataMutex)
            {
                return _uniqueServerId;
            }
        }

        #endregion

        #region MonitoringEventPushListeners

        #region RegisterOrReplaceDevice

        /// <summary>
        /// Only sends the registration to the server. The listener cache is not touched, so step 2
        /// keeps tracking whatever device it had.
        /// </summary>
        public bool RegisterOrReplaceDevice(string deviceType, string deviceId, string deviceToken, bool autoRegisterEvents, DateTime lastRegisterOnCloudServer, int startIdCounter, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.RegisterOrReplaceDevice(deviceType, deviceId, deviceToken, autoRegisterEvents, lastRegisterOnCloudServer, startIdCounter);
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        /// <summary>
        /// Clears the listener cache after the request, whatever device it held. Sync step 2 then
        /// stops refreshing until a device is cached again.
        /// </summary>
        public bool DeregisterDevice(string deviceType, string deviceId, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.DeregisterDevice(deviceType, deviceId);
                        lock (_monitoringDeviceActionsMutex)
                        {
                            _monitoringDeviceActionsDeviceType = null;
                            _monitoringDeviceActionsDeviceId = null;
                            _monitoringDeviceActions = null;
                            _monitoringDeviceActionSW.Reset();
                        }
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #region GetMonitoringDeviceActions

        #region States

        private object _monitoringDeviceActionsMutex = new object();
        /// <summary>
        /// Together these name the one device whose listeners are cached. Both must be non-null for
        /// sync step 2 to refresh it.
        /// </summary>
        private string _monitoringDeviceActionsDeviceType;
        private string _monitoringDeviceActionsDeviceId;
        private WebServiceMonitoringServer.MonitoringEventPushListener[] _monitoringDeviceActions;
        private readonly Stopwatch _monitoringDeviceActionSW = new Stopwatch();

        #endregion

        private void UpdateMonitoringDeviceActionsInternal(string deviceType, string deviceId, WebServiceMonitoringServer.MonitoringEventPushListener[] mepls)
        {
            lock (_monitoringDeviceActionsMutex)
            {
                _monitoringDeviceActionsDeviceType = deviceType;
                _monitoringDeviceActionsDeviceId = deviceId;
                _monitoringDeviceActions = mepls;
                _monitoringDeviceActionSW.Restart();
            }
        }

        /// <summary>
        /// Queues a fetch only when no device is cached yet. Once one is, the cached listeners are
        /// returned without a request, and deviceType and deviceId are not compared with the cached
        /// ones. AddAsyncCall is called while _monitoringDeviceActionsMutex is held, so the lock
        /// order is the device mutex first, then _asyncCalls.
        /// </summary>
        public WebServiceMonitoringServer.MonitoringEventPushListener[] GetMonitoringDeviceActions(string deviceType, string deviceId, out bool isUpToDate, int timeoutMSec = -1)
        {
            isUpToDate = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            bool fetchCompleted;
            lock (_monitoringDeviceActionsMutex)
            {
                if (_monitoringDeviceActionsDeviceType == null || _monitoringDeviceActionsDeviceId == null)
                {
                    if (!AddAsyncCall(() => UpdateMonitoringDeviceActionsInternal(deviceType, deviceId, WebServiceMonitoringServer.GetRegisteredDevice(deviceType, deviceId).Listeners), ev, true))
                    {
                        return null;
                    }
                }
                else
                {
                    ev.Set();
                }
            }
            // Returns at once when the cache was present, because the event was set above.
            fetchCompleted = ev.WaitOne(timeoutMSec, false);
            lock (_monitoringDeviceActionsMutex)
            {
                // A timeout with nothing cached gives null.
                if (_monitoringDeviceActions == null) return null;
                WebServiceMonitoringServer.MonitoringEventPushListener[] cmeplsCopy = new WebServiceMonitoringServer.MonitoringEventPushListener[_monitoringDeviceActions.Length];
                for (int i = 0; i < _monitoringDeviceActions.Length; i++)
                {
                    cmeplsCopy[i] = Helpers.UniversalClone<WebServiceMonitoringServer.MonitoringEventPushListener>(_monitoringDeviceActions[i]);
                }
                // Here fetchCompleted holds the result of WaitOne: true means the fetch
                // completed, or the cache was already present.
                isUpToDate = fetchCompleted && _monitoringDeviceActionSW.ElapsedMilliseconds < MAXLASTREQUESTAGEMSEC;
                return cmeplsCopy;
            }
        }

        public WebServiceMonitoringServer.MonitoringEventPushListener[] GetMonitoringDeviceActions(string deviceType, string deviceId, int timeoutMSec = -1)
        {
            bool dummy;
            return GetMonitoringDeviceActions(deviceType, deviceId, out dummy, timeoutMSec);
        }

        #endregion

        #region (De)RegisterFromMonitoringEventPushNotifications

        /// <summary>
        /// After registering, the device's listeners are fetched again. That also makes this device
        /// the one cached and refreshed by sync step 2.
        /// </summary>
        public bool RegisterForMonitoringEventPushNotifications(string deviceType, string deviceId, string eventId, string actionId, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.RegisterForMonitoringEventPushNotifications(deviceType, deviceId, eventId, actionId);
                        UpdateMonitoringDeviceActionsInternal(deviceType, deviceId, WebServiceMonitoringServer.GetRegisteredDevice(deviceType, deviceId).Listeners);
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        /// <summary>
        /// The listener cache is refreshed and tied to this device, as after registration.
        /// </summary>
        public bool DeregisterFromMonitoringEventPushNotifications(string deviceType, string deviceId, string eventId, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceMonitoringServer.DeregisterFromMonitoringEventPushNotifications(deviceType, deviceId, eventId);
                        UpdateMonitoringDeviceActionsInternal(deviceType, deviceId, WebServiceMonitoringServer.GetRegisteredDevice(deviceType, deviceId).Listeners);
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        #region PendingNotifications

        /// <summary>
        /// Not cached; every call asks the server.
        /// </summary>
        public WebServiceMonitoringServer.PendingNotification[] GetPendingNotifications(string deviceType, string deviceId, int timeoutMSec = -1)
        {
            WebServiceMonitoringServer.PendingNotification[] ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => ret = WebServiceMonitoringServer.GetPendingNotifications(deviceType, deviceId), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            return ret;
        }

        public bool RemovePendingNotifications(string deviceType, string deviceId, int[] pendingNotificationIds, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => success = WebServiceMonitoringServer.RemovePendingNotifications(deviceType, deviceId, pendingNotificationIds), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        /// <summary>
        /// Marks the given notifications read or unread through the server's
        /// IsReadPendingNotifications method.
        /// </summary>
        public bool SetReadPendingNotifications(string deviceType, string deviceId, int[] pendingNotificationIds, bool isRead, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => success = WebServiceMonitoringServer.IsReadPendingNotifications(deviceType, deviceId, pendingNotificationIds, isRead), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        #endregion

        #endregion

        #region Timer

        #region TimerEvents

        #region HasTimer

        public bool HasTimer(int timeoutMSec = -1)
        {
            // Needs the Timer plugin and the timer management right.
            return HasTalvevikServerPluginInternal("Timer", "TimerManagementRight", timeoutMSec);
        }

        #endregion

        #region GetTimerEvents

        #region States

        private object _timerMutex = new object();
        /// <summary>
        /// Filled by sync step 1, by GetTimerEvents and after every timer change.
        /// </summary>
        private WebServiceTimer.TimerEvent[] _timerEvents;
        private readonly Stopwatch _timerEventsSW = new Stopwatch();

        #endregion

        private void UpdateTimerEventsInternal(WebServiceTimer.TimerEvent[] tes)
        {
            lock (_timerMutex)
            {
                _timerEvents = tes;
                _timerEventsSW.Restart();
            }
        }

        /// <summary>
        /// Same fetch-if-empty pattern, for timer events.
        /// </summary>
        public WebServiceTimer.TimerEvent[] GetTimerEvents(out bool isUpToDate, int timeoutMSec = -1)
        {
            isUpToDate = false;
            bool apiReady;
            lock (_timerMutex) apiReady = _timerEvents != null;
            if (!apiReady)
            {
                ManualResetEvent ev = new ManualResetEvent(false);
                if (!AddAsyncCall(() => UpdateTimerEventsInternal(WebServiceTimer.GetTimerEvents()), ev, true)
                    || !ev.WaitOne(timeoutMSec, false)) return null;
            }
            lock (_timerMutex)
            {
                if (_timerEvents == null) return null;
                WebServiceTimer.TimerEvent[] ctesCopy = new WebServiceTimer.TimerEvent[_timerEvents.Length];
                for (int i = 0; i < _timerEvents.Length; i++)
                {
                    ctesCopy[i] = Helpers.UniversalClone<WebServiceTimer.TimerEvent>(_timerEvents[i]);
                }
                isUpToDate = _timerEventsSW.ElapsedMilliseconds < MAXLASTREQUESTAGEMSEC;
                return ctesCopy;
            }
        }

        public WebServiceTimer.TimerEvent[] GetTimerEvents(int timeoutMSec = -1)
        {
            bool dummy;
            return GetTimerEvents(out dummy, timeoutMSec);
        }

        #endregion

        #region AddOrReplaceTimer, DeleteTimer

        /// <summary>
        /// Same change-then-refetch pattern, applied to the timer list.
        /// </summary>
        public bool AddOrReplaceTimer(WebServiceTimer.TimerEvent timerEvent, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceTimer.AddOrReplaceTimer(timerEvent);
                        UpdateTimerEventsInternal(WebServiceTimer.GetTimerEvents());
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        /// <summary>
        /// The timer list is fetched again after the deletion, inside the same queued call.
        /// </summary>
        public bool DeleteTimer(string id, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(
                    delegate
                    {
                        success = WebServiceTimer.DeleteTimer(id);
                        UpdateTimerEventsInternal(WebServiceTimer.GetTimerEvents());
                    }
                , ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        #endregion

        #endregion

        #region MacroServer

        #region Macros

        #region HasMacroServer

        public bool HasMacroServer(int timeoutMSec = -1)
        {
            // Needs the MacroServer plugin and the macro management right.
            return HasTalvevikServerPluginInternal("MacroServer", "MacroManagementRight", timeoutMSec);
        }

        #endregion

        #region GetMacros

        #region State

        private object _macroServerMutex = new object();
        /// <summary>
        /// Filled by sync step 1 or on demand by GetMacros.
        /// </summary>
        private WebServiceMacroServer.Macro[] _macros;
        private readonly Stopwatch _macrosSW = new Stopwatch();

        #endregion

        private void UpdateMacrosInternal(WebServiceMacroServer.Macro[] ms)
        {
            lock (_macroServerMutex)
            {
                _macros = ms;
                _macrosSW.Restart();
            }
        }
        /// <summary>
        /// Same fetch-if-empty pattern, for macros.
        /// </summary>
        public WebServiceMacroServer.Macro[] GetMacros(out bool isUpToDate, int timeoutMSec = -1)
        {
            isUpToDate = false;
            bool apiReady;
            lock (_macroServerMutex) apiReady = _macros != null;
            if (!apiReady)
            {
                ManualResetEvent ev = new ManualResetEvent(false);
                if (!AddAsyncCall(() => UpdateMacrosInternal(WebServiceMacroServer.GetMacros()), ev, true)
                    || !ev.WaitOne(timeoutMSec, false)) return null;
            }
            lock (_macroServerMutex)
            {
                if (_macros == null) return null;
                WebServiceMacroServer.Macro[] cmsCopy = new WebServiceMacroServer.Macro[_macros.Length];
                for (int i = 0; i < _macros.Length; i++)
                {
                    cmsCopy[i] = Helpers.UniversalClone<WebServiceMacroServer.Macro>(_macros[i]);
                }
                isUpToDate = _macrosSW.ElapsedMilliseconds < MAXLASTREQUESTAGEMSEC;
                return cmsCopy;
            }
        }

        public WebServiceMacroServer.Macro[] GetMacros(int timeoutMSec = -1)
        {
            bool dummy;
            return GetMacros(out dummy, timeoutMSec);
        }

        #endregion

        #region ExecuteMacro

        /// <summary>
        /// Runs a macro by name. No cache is changed, so GetMacros keeps returning the list as it
        /// was last fetched.
        /// </summary>
        public bool ExecuteMacro(string macroName, int timeoutMSec = -1)
        {
            bool success = false;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => success = WebServiceMacroServer.ExecuteMacro(macroName), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return false;
            return success;
        }

        #endregion

        #endregion

        #endregion

        #region Logs

        #region HasLogs

        /// <summary>
        /// Checks the right alone. Unlike the other checks, the timeout has no default and must be
        /// passed.
        /// </summary>
        public bool HasLogs(int timeoutMSec)
        {
            return HasTalvevikServerPluginInternal(null, "LogsViewRight", timeoutMSec);
        }

        #endregion

        #region GetLog'X'

        /// <summary>
        /// Queues one request for the given period and returns its LogEntries. Null when queuing
        /// fails, the wait times out, no login is active, or the server returns nothing. Log
        /// results are never cached.
        /// </summary>
        public WebServiceLogs.TalvevikJalratixLogEntry[] GetLogTalvevikJalratix(DateTime start, DateTime end, int timeoutMSec = -1)
        {
            WebServiceLogs.LogTalvevikJalratix ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => ret = WebServiceLogs.GetLogTalvevikJalratix(start, end), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (ret == null) return null;
            return ret.LogEntries;
        }

        public WebServiceLogs.TalvevikServerLogEntry[] GetLogTalvevikServer(DateTime start, DateTime end, int timeoutMSec = -1)
        {
            WebServiceLogs.LogTalvevikServer ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => ret = WebServiceLogs.GetLogTalvevikServer(start, end), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (ret == null) return null;
            return ret.LogEntries;
        }

        public WebServiceLogs.AccessLogEntry[] GetLogAccessControl(DateTime start, DateTime end, int timeoutMSec = -1)
        {
            WebServiceLogs.LogAccessControl ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => ret = WebServiceLogs.GetLogAccessControl(start, end), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (ret == null) return null;
            return ret.LogEntries;
        }

        /// <summary>
        /// Same pattern for the monitoring server log.
        /// </summary>
        public WebServiceLogs.MonitoringLogEntry[] GetLogMonitoringServer(DateTime start, DateTime end, int timeoutMSec = -1)
        {
            WebServiceLogs.LogMonitoringServer ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => ret = WebServiceLogs.GetLogMonitoringServer(start, end), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (ret == null) return null;
            return ret.LogEntries;
        }

        public WebServiceLogs.TimerLogEntry[] GetLogTimer(DateTime start, DateTime end, int timeoutMSec = -1)
        {
            WebServiceLogs.LogTimer ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => ret = WebServiceLogs.GetLogTimer(start, end), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (ret == null) return null;
            return ret.LogEntries;
        }

        /// <summary>
        /// Same pattern for the macro server log.
        /// </summary>
        public WebServiceLogs.MacroLogEntry[] GetLogMacroServer(DateTime start, DateTime end, int timeoutMSec = -1)
        {
            WebServiceLogs.LogMacroServer ret = null;
            ManualResetEvent ev = new ManualResetEvent(false);
            if (!AddAsyncCall(() => ret = WebServiceLogs.GetLogMacroServer(start, end), ev, true)
                || !ev.WaitOne(timeoutMSec, false)) return null;
            if (ret == null) return null;
            return ret.LogEntries;
        }

        #endregion

        #endregion
    }
}
