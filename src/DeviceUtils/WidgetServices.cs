using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Widget;
using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.DeviceUtils
{
    /// <summary>
    /// Shows the unread notification count on the home-screen widget. Started after each change
    /// of the store ("PushNote_Remove" after a removal); the count is read afresh either way.
    /// </summary>
    [Service]
    public class WidgetServices : Service
    {
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            int unread = GlobalSettings.NumPushNotificationsInStore - GlobalSettings.ReadPushNotificationInStore();

            RemoteViews views = new RemoteViews(PackageName, Resource.Layout.WidgetSmal);
            views.SetTextViewText(Resource.Id.textview_badge, unread.ToString());
            AppWidgetManager.GetInstance(this).UpdateAppWidget(new ComponentName(this, Java.Lang.Class.FromType(typeof(WidgetSmalProvider))), views);

            StopSelf();
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }

    /// <summary>
    /// The widget (Xml.widgetsmal); its updates come from WidgetServices.
    /// </summary>
    [BroadcastReceiver]
    [IntentFilter(new[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
    [MetaData("android.appwidget.provider", Resource = "@xml/widgetsmal")]
    public class WidgetSmalProvider : AppWidgetProvider
    {
        public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            context.StartService(new Intent(context, typeof(WidgetServices)));
        }
    }
}
