/*
 * Shows the monitoring events from DataServiceLayer as a list: a header row, one row per event
 * with an on/off toggle, and a footer with the total count. OnResume calls RefreshData, which
 * sorts the events and refills _tableItems in place; the adapter holds that same list and draws
 * it. Tapping an event row opens the details screen for its id. Flipping a toggle sends a changed
 * clone of the event on a background thread, then either copies the new flag back and refreshes,
 * or puts the toggle back and shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using talvevik.jalratix.mobile.android.DeviceUtils;
using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;
namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// The activity handles orientation and screen-size changes itself, so rotating the device does
	/// not recreate it and OnCreate does not run again.
	/// </summary>
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation=Android.Content.PM.ScreenOrientation.User)]
	public class ViewControllerMonitoring : TalvevikActivity
	{
		/// <summary>
		/// The last sorted array from a successful RefreshData, and null until then; Click_toggle
		/// looks events up here by id.
		/// </summary>
		MonitoringEvent[] _mes;
		ListView _listView;
		/// <summary>
		/// The adapter keeps a reference to this same list, so RefreshData must clear and refill
		/// it; assigning a new list would leave the adapter drawing the old rows.
		/// </summary>
		List<ViewControllerMonitoring_TableItem> _tableItems = new List<ViewControllerMonitoring_TableItem>();
		ViewControllerMonitoringScreenAdapter _listadapter;

		//Activity
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Android requires the custom title feature to be requested before SetContentView, and
			// SetFeatureInt to come after it.
			RequestWindowFeature (WindowFeatures.CustomTitle);
			SetContentView (Resource.Layout.screen_monitoringmain);
			Window.SetFeatureInt (WindowFeatures.CustomTitle, Resource.Layout.titlebar_left_button_right_imageview);
			var imageback = FindViewById<ImageView> (Resource.Id.screen_titlebar_left_title_right_imageview_image_right);
			// Down tints the back icon and plays a click, Up closes the screen, and Cancel only
			// removes the tint.
			FindViewById<RelativeLayout>(Resource.Id.screen_titlebar_left_title_right_imageview_button_right).Touch +=  delegate(object sender, View.TouchEventArgs args)
				{
					switch (args.Event.Action) {
					case  MotionEventActions.Down:
						imageback.SetColorFilter (Color.LightSlateGray, PorterDuff.Mode.Multiply);
						imageback.PlaySoundEffect (SoundEffects.Click);
						break;
					case MotionEventActions.Up:
						Finish ();
						imageback.ClearColorFilter ();
						break;
					case MotionEventActions.Cancel:
						imageback.ClearColorFilter ();
						break;
					}
				};
			FindViewById<TextView> (Resource.Id.screen_titlebar_left_title_right_imageview_lefttext).Text = GetString (Resource.String.monitoringCurrentlyRunning);
			_listView = FindViewById<ListView> (Resource.Id.screen_monitoring_mainlist);
			_listadapter = new ViewControllerMonitoringScreenAdapter (this,_tableItems);
			_listView.Adapter = _listadapter;
			_listView.ItemClick += Monitoring_OnListItemClick;
		}
		/// <summary>
		/// Reloads every time the screen comes to the front, including when the details screen
		/// started from a row tap closes, so changes made there show in the list.
		/// </summary>
		protected override void OnResume() {
			base.OnResume ();
			RefreshData ();
		}

		#region EVENTHANDLING
		void Monitoring_OnListItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// Header and footer rows take their own taps (GetView), so only rule rows reach here;
			// this passes the row's rule id as the id extra.
			ViewControllerMonitoring_TableItem item = _tableItems[e.Position];
			Intent intent = new Intent (this, typeof(ViewControllerMonitoringDetails));
			intent.PutExtra ("monitoringid", item.MonitoringEvent.id);
			intent.PutExtra ("monitoringedit", true);
			StartActivityForResult (intent, 0);
		}

		/// <summary>
		/// The sender's Tag holds the event id that GetView set, and it is matched against each id
		/// in _mes. The event is cloned so that the cached copy keeps its old enabled value until
		/// the server accepts the change.
		/// </summary>
		void Click_toggle(object sender, EventArgs e) {
			ToggleButton togglebutton = sender as ToggleButton;
			ShowProgress (GetString (Resource.String.pleaseWait),false);
			new Thread(() => {
				Thread.Sleep(100);
				AppDelegate.RunOnUiThreadAsync(() => {
					foreach (MonitoringEvent me in _mes) {
						if (togglebutton.Tag.Equals ((Java.Lang.Object)me.id)) {
							// clone it 
							MonitoringEvent me2 = Helpers.UniversalClone(me);
							me2.enabled = togglebutton.Checked;
							new Thread(new ThreadStart(() => {
								// The blocking service call runs on its own thread; the result is
								// then handled back on the UI thread.
								bool success = DataServiceLayer.AddOrReplaceMonitoringEvent (me2,-1);
								AppDelegate.RunOnUiThreadAsync(() => {
									CancelProgress ();
									if (success == true) {
										// Only after a successful save does the cached event take
										// the new value; RefreshData then rebuilds the rows from a
										// fresh fetch.
										me.enabled = me2.enabled;
										RefreshData ();
									} else {
										// On failure the toggle goes back to the cached value,
										// which was left unchanged.
										togglebutton.Checked = me.enabled;
										Android.App.AlertDialog alert1 = new Android.App.AlertDialog.Builder(this).Create();
										alert1.SetTitle(GetString(Resource.String.dialog_connection_failed_title));
										alert1.SetMessage(GetString(Resource.String.dialog_connection_failed_message)+"\r"+GetString(Resource.String.dialog_connection_solution));
										alert1.SetButton(GetString(Resource.String.dialog_ok), (s, ev) =>
											{// nothing to do keep old values in UserInteraction except the toggle button state
											});
										alert1.Show();
									}
								});
							})).Start();						
						}
					}
				});
			}).Start ();
		}

		#endregion

		#region Getter/Setter

		/// <summary>
		/// Runs synchronously on the calling thread, and both callers run it on the UI thread. For
		/// 3 events the list becomes 5 rows: header at 0, events at 1 to 3, footer at 4, with "3"
		/// formatted into the footer. If the fetch returns null, the old rows stay, a toast is
		/// shown, and the adapter is still notified.
		/// </summary>
		void RefreshData ()
		{
			MonitoringEvent[] mes = DataServiceLayer.GetMonitoringEvents (-1);
			if (mes != null) {
				// The order comes entirely from MonitoringEventComparer; a new comparer is built
				// for each comparison.
				Array.Sort(mes,(x,y) => ( new MonitoringEventComparer()).Compare(x,y));
				_mes = mes;	
				_tableItems.Clear ();
				_tableItems.Add (new ViewControllerMonitoring_TableItem () { Headertext = GetString (Resource.String.monitoringMonitoring) });
				foreach (MonitoringEvent me in _mes) {
					// Both text lines show the description. The id goes into the toggle's tag and
					// the whole event goes into the row, so a click can find it again.
					_tableItems.Add(new ViewControllerMonitoring_TableItem() { Firsttext = me.Description, Secondtext = me.Description,  ToggleButtonTag = me.id, ToggleButtonclick = Click_toggle, ToggleButtonChecked = me.enabled, MonitoringEvent = me});
				}
				_tableItems.Add(new ViewControllerMonitoring_TableItem() { Footertext = String.Format(GetString(Resource.String.monitoringAgentTotalCount), _mes.Length.ToString())});
			} else
				Toast.MakeText (this, GetString (Resource.String.dialog_connection_solution), ToastLength.Long).Show ();
			_listadapter.NotifyDataSetChanged ();
		}
		#endregion
		private class ViewControllerMonitoring_TableItem
		{
			public int Type { 
				get {
					// 0 when Headertext is set, 1 when only Footertext is set, and 2 otherwise.
					// These values must stay below ViewTypeCount (3) so the ListView recycles each
					// row only with a row of the same layout.
					return Headertext == null ? Footertext == null ? 2 : 1 : 0;
				}
			}
			public string Headertext { get; set; }
			public string Footertext { get; set; }
			public string Firsttext { get; set;}
			public string Secondtext { get; set;}

			public EventHandler ToggleButtonclick { get; set; }
			public bool ToggleButtonChecked { get; set; }
			public  string ToggleButtonTag { get; set; }

			public MonitoringEvent MonitoringEvent { get; set; }
		}
		/// <summary>
		/// Derives from Java.Lang.Object so it can be stored in View.Tag, which lets a recycled row
		/// skip the FindViewById lookups.
		/// </summary>
		private class ViewControllerMonitoring_ViewHolder : Java.Lang.Object
		{
			public TextView HeaderText { get ; set ; }
			public TextView FooterText { get ; set ; }
			public TextView FirstRowText { get ; set ; }
			public TextView SecondRowText { get ; set ; }
			public ToggleButton ToggleButton { get ; set ; }
		}
		private class ViewControllerMonitoringScreenAdapter : BaseAdapter<ViewControllerMonitoring_TableItem> {
			readonly List<ViewControllerMonitoring_TableItem> _items;
			readonly Activity _context;

			public ViewControllerMonitoringScreenAdapter (Activity context, List<ViewControllerMonitoring_TableItem> items) : base ()
			{
				_context = context;
				_items = items;
			}

			/// <summary>
			/// The id is simply the row position, so it changes whenever RefreshData rebuilds the
			/// list.
			/// </summary>
			public override long GetItemId (int position)
			{
				return position;
			}

			#region implemented abstract members of BaseAdapter

			public override ViewControllerMonitoring_TableItem this [int position] {
				get {
					return _items [position];
				}
			}

			#endregion

			public override int Count
			{
				get { return _items.Count; }
			}
			public override int ViewTypeCount {
				get { return 3;}
			}
			public override int GetItemViewType(int position)
			{
				return _items[position].Type;
			}
			/// <summary>
			/// A recycled convertView always matches the requested view type, so the holder cast
			/// from its Tag has the fields that the switch below fills.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent )
			{
				int type = GetItemViewType(position);
				ViewControllerMonitoring_ViewHolder holder = null;
				if (convertView == null) { // no view to re-use, create new
					switch (type) {
					case 0:
						convertView = _context.LayoutInflater.Inflate (Resource.Layout.cell_title_independent, null);
						holder = new ViewControllerMonitoring_ViewHolder () { HeaderText = convertView.FindViewById<TextView> (Resource.Id.cell_title_independent_lefttext) };
						break;
					case 1:
						convertView = _context.LayoutInflater.Inflate (Resource.Layout.cell_content_independent, null);
						holder = new ViewControllerMonitoring_ViewHolder () { FooterText = convertView.FindViewById<TextView> (Resource.Id.cell_content_independent_text) };
						break;
					default:
						convertView = _context.LayoutInflater.Inflate (Resource.Layout.cell_monitoring, null);
						holder = new ViewControllerMonitoring_ViewHolder () { FirstRowText = convertView.FindViewById<TextView> (Resource.Id.cell_input_lefttext), SecondRowText = convertView.FindViewById<TextView> (Resource.Id.cell_monitoring_second_row_lefttext), ToggleButton = convertView.FindViewById<ToggleButton> (Resource.Id.cell_input_righttogglebutton)};
						break;
					}
					convertView.Tag = holder;
				} else  //reuse the view
					holder = (ViewControllerMonitoring_ViewHolder)convertView.Tag;
				//set the item
				ViewControllerMonitoring_TableItem item = _items[position];
				switch (type) {
				case 0:
					holder.HeaderText.Text = item.Headertext;
					convertView.Click += null;
					break;
				case 1:
					holder.FooterText.Text = item.Footertext;
					convertView.Click += null;
					break;
				default:
					holder.FirstRowText.Text = item.Firsttext;
					holder.SecondRowText.Text = item.Secondtext;
					// Every event row uses the same Click_toggle handler on this activity.
					// Removing it before adding it keeps a reused toggle from collecting duplicate
					// subscriptions that would save more than once per click.
					holder.ToggleButton.Click -= item.ToggleButtonclick;
					holder.ToggleButton.Click += item.ToggleButtonclick;
					// The string id is stored as a Java object; Click_toggle compares each event
					// id against it in the same form.
					holder.ToggleButton.Tag = item.ToggleButtonTag;
					holder.ToggleButton.Checked = item.ToggleButtonChecked;
					break;
				}
				return convertView;
			}
		}
		#region INHERITED ABOVE
		/// <summary>
		/// These four overrides give fixed answers to flags declared by TalvevikActivity: app exit,
		/// push alerts and pending-notification sync are off here, and a child screen may finish
		/// this one on push.
		/// </summary>
		public override bool AllowAppExit {
			get {
				return false;
			}
		}
		public override bool AllowPushAlerts {
			get {
				return false;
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
