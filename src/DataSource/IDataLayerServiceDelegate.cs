namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// Callbacks of the DataServiceLayer: the login state and errors.
    /// </summary>
    public interface IDataLayerServiceDelegate
    {
        void LoginStateChanged(bool connectionState, bool allowAutoLogin);

        void ErrorOccured(string errorMessage, bool isFatal);
    }
}
