/*
 * Tests whether a server address answers by fetching its server info on a worker thread and
 * reporting the result to a callback. The constructor starts the thread at once. ThreadMain
 * registers the object as the data layer's delegate, so an ErrorOccured call during the fetch
 * replaces the stored message and sets the event passed to GetServerInfo. A null result reports
 * the stored message; any other result reports success. Both callbacks run on the worker thread.
 */
using System;
using System.Threading;
using Android.App;
using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.Screensactions;
using talvevik.jalratix.mobile.android.WebServiceAuthentification;

namespace talvevik.jalratix.mobile.android.Screensactions {

  public class ConnectionTest : IDataLayerServiceDelegate {
    // Callback routine.
    readonly IConnectionTestCallback _callback;

    readonly Uri _uri;
    readonly Thread _thread;
    string _errorMessage;
    /// <summary>
    /// Handed to GetServerInfo and set by ErrorOccured.
    /// </summary>
    readonly ManualResetEvent _ev = new ManualResetEvent(false);

    public ConnectionTest(IConnectionTestCallback callback, Uri uri) {
      _callback = callback;
      _uri = uri;
      _thread = new Thread(ThreadMain);
      _thread.Start();
    }

    void ThreadMain() {
      // This default message is kept when the fetch fails without the data layer reporting an
      // error.
      _errorMessage = Application.Context.GetString(Resource.String.ViewController_Url_WrongServeAdress);
      var serviceLayer = new DataServiceLayer(_uri);
      serviceLayer.AddCallback(this);
      ServerInfo serverInfo = serviceLayer.GetServerInfo(-1, _ev);
      // The layer is terminated before either callback runs, whatever the result.
      serviceLayer.Terminate();

      if (serverInfo == null) {
        _callback.ConnectionTestErrorOccured(_errorMessage);
        return;
      }

      _callback.ConnectionTestSucceeded();
    }

    #region IDataLayerServiceDelegate Members

    public void LoginStateChanged(bool connectionState, bool allowAutoLogin) {
    }

    public void ErrorOccured(string errorMessage, bool isFatal) {
      _errorMessage = errorMessage;
      _ev.Set();
    }

    #endregion

    public interface IConnectionTestCallback {
      void ConnectionTestSucceeded();

      void ConnectionTestErrorOccured(string errorMessage);
    }
  }
}
