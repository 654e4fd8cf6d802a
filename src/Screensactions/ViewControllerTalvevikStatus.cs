/*
 * Shows a list of bus connection states: a header row, one row per bus with a connected or
 * not-connected icon, the bus name and an optional error, and a footer with the last refresh time.
 * OnResume loads the status (possibly cached) on the UI thread, fills the list, then starts a
 * thread that every ten seconds fetches fresh status without cache and posts ReloadData back to
 * the UI thread. OnStop sets an event that ends the thread. The poll thread writes _status and
 * _lastUpdate, and ReloadData reads them on the UI thread.
 */
using System;

using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using System.Collections.Generic;
using Android.OS;
using System.Threading;

using talvevik.jalratix.mobile.android.WebServiceStatus;
namespace talvevik.jalratix.mobile.android.Screensactions
{
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.User)]
	public class ViewControllerTalvevikStatus : TalvevikActivity
	{
		/// <summary>
		/// Cached in each row view's Tag; only the fields for that row's type are filled.
		/// </summary>
		private class ViewControllerTalvevikStatus_ViewHolder : Java.Lang.Object
		{
			public TextView HeaderText { get; set; }
			public TextView FooterText { get; set; }
			public TextView FirstRowText { get; set; }
			public TextView SecondRowText { get; set; }
			public ImageView TalvevikStatusImage { get; set; }
		}

		/// <summary>
		/// The adapter holds the activity's own list rather than a copy, so ReloadData's clear and
		/// refill show up after NotifyDataSetChanged.
		/// </summary>
		private class ViewControllerTalvevikStatusScreenAdapter : BaseAdapter<ViewControllerTalvevikStatus_TableItem>
		{
			private readonly List<ViewControllerTalvevikStatus_TableItem> _items;
			private readonly Activity _context;

			public ViewControllerTalvevikStatusScreenAdapter(Activity context, List<ViewControllerTalvevikStatus_TableItem> items) {
				_context = context;
				_items = items;
			}
			public override long GetItemId(int position) {
				return position;
			}
			public override ViewControllerTalvevikStatus_TableItem this[int position] { 
				get {
					return _items[position]; 
				}
			}
			public override int Count {
				get { 
					return _items.Count; 
				}
			}
			/// <summary>
			/// Must cover every value of TableItem.Type (0, 1 and 2), since GetItemViewType returns
			/// it directly.
			/// </summary>
			public override int ViewTypeCount {
				get {
					return 3;
				}
			}
			public override int GetItemViewType (int position)
			{
				return _items[position].Type;
			}
			public override View GetView(int position, View convertView, ViewGroup parent) {

				int itemtype = GetItemViewType (position);

				ViewControllerTalvevikStatus_ViewHolder viewholder;

				// A recycled view always comes from the same view type, so the holder in its Tag
				// has the fields this type needs.
				if (convertView == null) {
					switch (itemtype) {
					case 0:
						convertView = _context.LayoutInflater.Inflate (Resource.Layout.TalvevikStatusHeader, null);
						viewholder = new ViewControllerTalvevikStatus_ViewHolder {
							HeaderText = convertView.FindViewById<TextView>(Resource.Id.lcnstatus_headertext),
						};
						break;
					case 1:
						convertView = _context.LayoutInflater.Inflate (Resource.Layout.TalvevikStatusFooter, null);
						viewholder = new ViewControllerTalvevikStatus_ViewHolder {
							FooterText = convertView.FindViewById<TextView>(Resource.Id.lcnstatus_footertext),
						};
						break;
					default:
						convertView = _context.LayoutInflater.Inflate (Resource.Layout.TalvevikStatus , null);
						viewholder = new ViewControllerTalvevikStatus_ViewHolder {
							FirstRowText = convertView.FindViewById<TextView>(Resource.Id.firstText),
							SecondRowText = convertView.FindViewById<TextView>(Resource.Id.secondText),
							TalvevikStatusImage = convertView.FindViewById<ImageView>(Resource.Id.lcnstatus_imageview)
						};
						break;
					}

					convertView.Tag = viewholder;

				}
				else {
					viewholder = (ViewControllerTalvevikStatus_ViewHolder)convertView.Tag;
				}

				ViewControllerTalvevikStatus_TableItem item = _items[position];

				// Binding runs for both new and recycled rows, so every shown field is set again
				// each time.
				switch (itemtype) {
				case 0:
					viewholder.HeaderText.Text = item.Headertext;
					// Adding null makes the row take its own taps, as a handler does, without
					// gathering one more handler each time a recycled row is bound.
					convertView.Click += null;
					break;
				case 1:
					viewholder.FooterText.Text = item.Footertext;
					convertView.Click += null;
					break;
				default:
					viewholder.FirstRowText.Text = item.Firsttext;
					viewholder.SecondRowText.Text = item.Secondtext;
					// An empty or missing error message hides the second line.
					viewholder.SecondRowText.Visibility = string.IsNullOrEmpty(item.Secondtext) ? ViewStates.Gone : ViewStates.Visible;
					viewholder.TalvevikStatusImage.SetImageDrawable (item.ImageResource);
					convertView.Click += null;

					break;
				}

				return convertView;
			}
		}

		private class ViewControllerTalvevikStatus_TableItem
		{
			/// <summary>
			/// Header text wins, then footer text; an item with neither is a bus row. For example,
			/// an item with only Footertext set gives 1.
			/// </summary>
			public int Type
			{
				get {
					return  (Headertext == null)?(Footertext == null)?2:1:0;
				}
			}
			public string Headertext { get; set; }
			public string Footertext { get; set; }
			public string Firsttext { get; set; }
			public string Secondtext { get; set; }
			public Drawable ImageResource { get; set; }
		}
		ListView _listView;
		TextView _activitytitle;

		ViewControllerTalvevikStatusScreenAdapter _listadapter;
		List<ViewControllerTalvevikStatus_TableItem> _tableItems = new List<ViewControllerTalvevikStatus_TableItem>();

		/// <summary>
		/// Created signalled, so until OnResume resets it, any wait returns at once.
		/// </summary>
		private readonly ManualResetEvent _pollThreadTermEv = new ManualResetEvent(true);
		private Thread _pollThread;

		string _errortext;
		/// <summary>
		/// Written by the poll thread in RefreshData and read by ReloadData on the UI thread.
		/// </summary>
		Status _status;
		DateTime _lastUpdate;

		
		protected override void OnCreate(Bundle bundle) {
			base.OnCreate(bundle);
			RequestWindowFeature(WindowFeatures.CustomTitle);
			SetContentView(Resource.Layout.ScreensActionsTalvevikStatus);
			Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.TitleBar);
			var imageback = FindViewById<ImageView> (Resource.Id.backarrow);
			FindViewById<RelativeLayout>(Resource.Id.custom_title_container_relative_layout).Touch += delegate(object sender, View.TouchEventArgs args) {
				switch(args.Event.Action)
				{
				case Android.Views.MotionEventActions.Down:
					imageback.SetColorFilter(Android.Graphics.Color.LightSlateGray,PorterDuff.Mode.Multiply);
					imageback.PlaySoundEffect(Android.Views.SoundEffects.Click);
					break;

				case Android.Views.MotionEventActions.Up:
					imageback.ClearColorFilter();
					Finish();
					break;
				case Android.Views.MotionEventActions.Cancel:
				case Android.Views.MotionEventActions.Move:
					imageback.ClearColorFilter();
					break;
				}
			};
			_listView = FindViewById<ListView>(Resource.Id.screenactionlcnstatus_listview);
			_listadapter = new ViewControllerTalvevikStatusScreenAdapter (this,_tableItems);
			_listView.Adapter = _listadapter;

			_activitytitle = FindViewById<TextView>(Resource.Id.custom_title);
			_activitytitle.Text = GetString(Resource.String.title_activity_monitoring_lcnstatus);


		}

		protected override void OnResume() {
			base.OnResume();

			// reset event so background thread will poll
			RefreshData (false);
			// The first fill happens on the UI thread before the poll thread exists, so the screen
			// is not empty for the first ten seconds.
			ReloadData ();
			// Reset just before the thread starts so its first wait actually blocks for the full
			// interval.
			_pollThreadTermEv.Reset();
			// A new thread is started on every resume; one that a pause and resume without a stop
			// left running, or that was still fetching when the screen stopped, ends when it sees
			// it is no longer _pollThread.
			_pollThread = new Thread(PollThreadMain);
			_pollThread.Start();

		}

		protected override void OnStop() {
			base.OnStop();

			// signal the background thread to terminate
			_pollThreadTermEv.Set();

			// It is not waited for: it may be in a fetch, and it ends by itself once it sees the
			// event or that it is no longer _pollThread.
			_pollThread = null;
		}
			

		private void RefreshData(bool noCache)
		{
			// Resume passes false and may get cached data; the poll thread passes true.
			var status = DataServiceLayer.GetStatus(noCache);
			// A null result keeps the previous status and time, so the footer shows the last
			// successful refresh.
			if(status != null)
			{
				// Sorted in place with the comparer before being published to _status.
				Array.Sort(
					status.TalvevikBusConnectionStates, 
					new DeviceUtils.Comparer.TalvevikBusConnectionStatesComparer()
				);
				_status = status;
				_lastUpdate = DateTime.Now;
			}
		}

		private void ReloadData()
		{
			// The header is always first and the footer last; with no status yet, only these two
			// rows show, and the footer time is "-".
			_tableItems.Clear ();
			_tableItems.Add (
				new ViewControllerTalvevikStatus_TableItem {
					Headertext = GetString(Resource.String.lcnstatus_header),
				}
			);
			if ( _status != null )
			{
				foreach (var bus in _status.TalvevikBusConnectionStates) {
					_tableItems.Add(
						new ViewControllerTalvevikStatus_TableItem {
							ImageResource = GetDrawable ((bus.isConnected) ? Resource.Drawable.talvevik_active : Resource.Drawable.talvevik_not_active),
							Firsttext = bus.BusName,
							Secondtext = bus.ErrorMessage
						}
					);

				}
			}
			_tableItems.Add (
				new ViewControllerTalvevikStatus_TableItem {
					Footertext = string.Format("{0}: {1}",GetString(Resource.String.lcnstatus_last_refresh),(_status != null) ? _lastUpdate.ToLongTimeString() : "-"),
				}
			);
			_listadapter.NotifyDataSetChanged ();
		}

		private void PollThreadMain()
		{
			// Waits ten seconds between polls and exits as soon as the event is set, or after a
			// wait once a newer thread has replaced it. The fetch runs on this thread, off the UI
			// thread.
			while (!_pollThreadTermEv.WaitOne(10000) && _pollThread == Thread.CurrentThread) // timeout = 10s
			{
				RefreshData(true);
				// The reload is queued to the UI thread, where it checks the event again without
				// blocking, so a reload queued just before OnStop does nothing afterwards.
				AppDelegate.RunOnUiThreadAsync(() =>
					{
					    if (!_pollThreadTermEv.WaitOne(0))
					    {
					        ReloadData();
					    }
					});
			}
		}

		public override void ErrorOccured(string errorMessage, bool isFatal)
		{
			// The message is only stored here.
			_errortext = errorMessage;
		}

		#region implemented abstract members of TalvevikActivity

		/// <summary>
		/// TalvevikActivity policy members: unlike the info screen, push alerts are allowed here,
		/// while app exit and syncing pending notifications are off.
		/// </summary>
		public override bool AllowAppExit {
			get {
				return false;
			}
		}

		public override bool AllowPushAlerts {
			get {
				return true;
			}
		}

		public override bool AllowFinishByChildOnPush {
			get {
				return true;
			}
		}

		public override bool AllowSyncPendingNotifications {
			get {
				return false;
			}
		}
		#endregion
	}
}
