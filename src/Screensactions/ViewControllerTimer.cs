/*
 * Shows the timer events fetched from DataServiceLayer as a list made of a header row, one row per
 * timer and a footer row with the count. RefreshData sorts the fetched array with
 * TimerEventComparer, keeps it in _tes, and rebuilds _tableItems in place; the adapter reads that
 * same list and redraws after NotifyDataSetChanged. Tapping a row opens ViewControllerTimerDetails
 * with the timer id. Flipping a row's toggle posts a cloned timer with the new enabled state on a
 * worker thread, then refreshes the list on success or reverts the toggle and shows an error
 * dialog on failure.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.OS;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Graphics;
using System.IO;
using Android.Content.Res;

using talvevik.jalratix.mobile.android.WebServiceTimer;
using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;
using Android.Views.Animations;
using Android.Content.PM;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// The screen is locked to portrait, and keyboard-hidden changes are handled without recreating
	/// the activity.
	/// </summary>
	[Activity(Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden)]			
	public class ViewControllerTimer: TalvevikActivity
	{
		private ListView _listView;
		private ViewControllerTimerScreenAdapter _listadapter;
		private TextView _activitytitle;

		 /// <summary>
		 /// Row model whose kind is derived from which text is set: Headertext wins (0), then
		 /// Footertext (1), otherwise a data row (2). An item with both header and footer text set
		 /// counts as a header.
		 /// </summary>
		 class ViewControllerTimer_TableItem
	    {
			public int Type
			{
				get {
					if(Headertext != null )
						return 0;
					else if(Footertext != null )
						return 1;
					return 2;
				}
			}

	        public string Headertext { get; set; }
	        public string Footertext { get; set; }
	        public string Firsttext { get; set; }
	        public string Firsttag { get; set; }
	        public string Secondtext { get; set; }

	        public EventHandler ToggleButtonclick	{ get; set; }
	        public Boolean ToggleButtonSelected { get; set; }
	        public string ToggleButtonTag { get; set; }
	        public string ToggleButtonText { get; set; }
	    }

		 /// <summary>
		 /// Cached in each row view's Tag so the child views are looked up once per inflated row;
		 /// only the fields for that row's kind are filled.
		 /// </summary>
		 class ViewControllerTimer_ViewHolder : Java.Lang.Object
	    {
	        public TextView HeaderText { get; set; }
	        public TextView FooterText { get; set; }

	        public TextView FirstRowText { get; set; }
	        public TextView SecondRowText { get; set; }

	        public ToggleButton ToggleButton { get; set; }
	    }

		/// <summary>
		/// Holds the same list instance as the activity's _tableItems, so that list must be changed
		/// in place rather than replaced.
		/// </summary>
		class ViewControllerTimerScreenAdapter : BaseAdapter<ViewControllerTimer_TableItem>
	    {
	        private readonly List<ViewControllerTimer_TableItem> _items;
	        private readonly Activity _context;

	        public ViewControllerTimerScreenAdapter(Activity context, List<ViewControllerTimer_TableItem> items) : base()
	        {
	            _context = context;
	            _items = items;
	        }

	        public override long GetItemId(int position)
	        {
	            return position;
	        }

	        public override ViewControllerTimer_TableItem this[int position]
	        {
	            get { return _items[position]; }
	        }

	        public override int Count
	        {
	            get { return _items.Count; }
	        }

			/// <summary>
			/// The three view types match the Type values 0, 1 and 2, so the ListView only hands
			/// back a recycled view of the same kind. GetView relies on this when it reuses the
			/// cached holder.
			/// </summary>
			public override int ViewTypeCount{
				get { return 3; }
			}
				
			public override int GetItemViewType(int position)
			{
				return _items[position].Type;
			}
			
	        public override View GetView(int position, View convertView, ViewGroup parent)
	        {
				int rowType = GetItemViewType(position);
	            ViewControllerTimer_ViewHolder view;
				// A new view is inflated from the layout for its row kind, and its holder is
				// stored in Tag for later reuse.
				if (convertView is null) 
				{
					switch(rowType)
					{
						case 0:
							convertView = _context.LayoutInflater.Inflate(Resource.Layout.TimerList_HeaderListViewRow, null);   
							view = new ViewControllerTimer_ViewHolder()
							{
					        	HeaderText = convertView.FindViewById<TextView>(Resource.Id.View_TALVEVIK_Section_Header)
					    	};
							break;
						case 1:
							convertView = _context.LayoutInflater.Inflate(Resource.Layout.TimerList_FooterListViewRow, null);   
							view = new ViewControllerTimer_ViewHolder()
							{
					        	FooterText = convertView.FindViewById<TextView>(Resource.Id.View_TALVEVIK_Section_Footer)
					        };
							break;
						default:
							convertView = _context.LayoutInflater.Inflate(Resource.Layout.TimerList_DataListViewRow, null);   
							view = new ViewControllerTimer_ViewHolder()
							{
					        	FirstRowText = convertView.FindViewById<TextView>(Resource.Id.View_TALVEVIK_Common_FirstRow),
								SecondRowText = convertView.FindViewById<TextView>(Resource.Id.View_TALVEVIK_Timer_SecondRow),
								ToggleButton = convertView.FindViewById<ToggleButton>(Resource.Id.View_TALVEVIK_Timer_ToggleButton)
					        };
							break;
					}
	                convertView.Tag = view;
	            } 
				else 
				{
	                // A recycled view has the same row type, so its holder has the fields this
	                // kind of row needs.
	                view = (ViewControllerTimer_ViewHolder)convertView.Tag;
	            }

	            var item = _items[position];
				switch(rowType)
				{
					case 0:
						view.HeaderText.Text = item.Headertext;
						convertView.Click += null;
						break;
					case 1:
						view.FooterText.Text = item.Footertext;
						convertView.Click += null;
						break;
					default:
			            view.FirstRowText.Text = item.Firsttext;
						view.FirstRowText.Tag = item.Firsttag;
			            view.SecondRowText.Text = item.Secondtext;

			            // Recycled toggles keep their handlers, so the handler is removed before
			            // it is added to keep one subscription. Every data row uses Click_toggle
			            // on this activity, so the removal matches the earlier handler.
			            view.ToggleButton.Click -= item.ToggleButtonclick;
			            view.ToggleButton.Click += item.ToggleButtonclick;
			            view.ToggleButton.Text = item.ToggleButtonText;
			            view.ToggleButton.Tag = item.ToggleButtonTag;
			            view.ToggleButton.Checked = item.ToggleButtonSelected;
						break;
				}				
				return convertView;
	            
	        }
	    }

	    /// <summary>
	    /// Filled by RefreshData and shared with the adapter created in OnCreate.
	    /// </summary>
	    List<ViewControllerTimer_TableItem> _tableItems = new List<ViewControllerTimer_TableItem>();

		/// <summary>
		/// Last successfully fetched and sorted timers; Click_toggle looks a toggled timer up here
		/// by id.
		/// </summary>
		TimerEvent[] _tes;
		int _selectedItem;

		protected override void OnCreate(Bundle bundle)
		{            
			base.OnCreate(bundle);			
			RequestWindowFeature(WindowFeatures.CustomTitle);
			SetContentView(Resource.Layout.ViewControllerTimer);
			
			Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.TalvevikTitle);
			ImageView imageback = FindViewById<ImageView>(Resource.Id.Image_TALVEVIK_Back);
			// Pressing tints the back image and plays a click. Releasing clears the tint and
			// closes the screen, and a cancelled touch only clears the tint.
			FindViewById<RelativeLayout>(Resource.Id.View_TALVEVIK_Back).Touch += (object sender, View.TouchEventArgs args) => {			
				switch(args.Event.Action){
				case MotionEventActions.Down:
					imageback.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
					imageback.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:
					imageback.ClearColorFilter();
					Finish();
					break;
				case MotionEventActions.Cancel:
					imageback.ClearColorFilter();
					break;
				default: break;
				}
			};
			
			_listView = FindViewById<ListView>(Resource.Id.listView);
			this._listadapter = new ViewControllerTimerScreenAdapter(this, _tableItems);
			this._listView.Adapter = this._listadapter;
			this._listView.ItemClick += Timer_OnListItemClick;
			
			_activitytitle = FindViewById<TextView>(Resource.Id.View_TALVEVIK_Title);
			_activitytitle.Text = GetString(Resource.String.Timer_Title);
		}
		
		protected override void OnStart()
		{
			base.OnStart();
			// The list is reloaded on each of OnStart, OnRestart and OnResume.
			RefreshData();
		}
		
		protected override void OnRestart()
		{
			base.OnRestart();
			RefreshData();
		}
		
		protected override void OnResume()
		{
			base.OnResume();
			
			RefreshData();
		}
		
		/// <summary>
		/// The row's Firsttag holds the timer id, which is passed to the details screen under
		/// "Timer_ID".
		/// </summary>
		private void Timer_OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			_selectedItem = e.Position;
			var row = _tableItems[e.Position];
			var intent = new Intent(this, typeof(ViewControllerTimerDetails));
			intent.PutExtra("Timer_ID", row.Firsttag);
            StartActivityForResult(intent, 0);
		}
		
		/// <summary>
		/// The toggle's Tag carries the timer id. The lookup in _tes runs on the UI thread after a
		/// short sleep on a worker thread. The network post runs on a second worker thread, and its
		/// result is handled back on the UI thread.
		/// </summary>
		private void Click_toggle(object sender, System.EventArgs e)
		{
			var toggle = sender as ToggleButton;
			ShowProgress(GetString(Resource.String.Common_WaitMessage), false);
			new Thread(() => {
				Thread.Sleep(100);
				this.AppDelegate.RunOnUiThreadAsync(() => {
					foreach(var te in _tes)
					{
						if(toggle.Tag.Equals(te.id))
						{
							// Only a clone is changed, so the cached timer keeps its old state
							// until the server accepts the change.
							var timerEventToPost = Helpers.UniversalClone(te);
							timerEventToPost.enabled = toggle.Checked;
							new Thread(() => {
								bool success = DataServiceLayer.AddOrReplaceTimer(timerEventToPost, -1);
								this.AppDelegate.RunOnUiThreadAsync(() => {
									CancelProgress();
									if(success)
									{
										// Only after a successful post is the new state copied
										// into the cached timer and the list rebuilt.
										te.enabled = timerEventToPost.enabled;
										RefreshData();
									}
									else
									{
										// On failure the toggle is set back to the cached,
										// unchanged state.
										toggle.Checked = te.enabled;
										var a = new AlertDialog.Builder(this).Create();
                        				a.SetTitle(GetString(Resource.String.Common_Error_Title));
                        				a.SetMessage(GetString(Resource.String.Common_Error) + "\r" + GetString(Resource.String.Common_Error_Webserver));
                        				a.SetButton(GetString(Resource.String.Common_Okay), (s, ev) => {});
                        				a.Show();
									}
								});
							}).Start();
						}
					}
				});
			}).Start();
		}
		
		/// <summary>
		/// Fetches timers synchronously. If the result is null, the previous rows stay and a toast
		/// reports the web server error; the adapter is notified in both cases.
		/// </summary>
		private void RefreshData()
		{
			var tes = DataServiceLayer.GetTimerEvents(-1);
			if(tes != null)
			{
				Array.Sort(tes, new TimerEventComparer());
				
				_tes = tes;
				// Cleared instead of replaced because the adapter holds this list.
				this._tableItems.Clear();
				
				this._tableItems.Add(new ViewControllerTimer_TableItem(){Headertext = GetString(Resource.String.Timer_Header)});
				foreach(var te in _tes)
				{
					string timesText = string.Empty;
					// A timer with no times shows a placeholder string instead of an empty line.
					if(te.Times.Length == 0)
					{
						timesText = GetString(Resource.String.Timer_No_Times_Text);
					}
					else
					{
						foreach(var t in te.Times)
						{
							// Times are joined with commas, for example "07:30,18:00".
							if(timesText != string.Empty)
							{
								timesText += ",";
							}
							// A value with three colon-separated parts is shortened to hours and
							// minutes, so "07:30:00" becomes "07:30". Any other shape is shown
							// unchanged.
							string[] ts = t.time.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
							if(ts.Length == 3)
							{
								timesText += string.Format("{0}:{1}", ts[0], ts[1]);
							}
							else
							{
								timesText += t.time;
							}
						}
					}
					this._tableItems.Add(new ViewControllerTimer_TableItem()
					{
						Firsttext = te.Description,
						Secondtext = timesText,
						Firsttag = te.id,
						ToggleButtonTag = te.id,
						ToggleButtonclick = Click_toggle,
						ToggleButtonSelected = te.enabled
					});
				}
				
				// The footer fills the timer count into the Timer_Footer format string.
				this._tableItems.Add(new ViewControllerTimer_TableItem(){Footertext = string.Format(GetString(Resource.String.Timer_Footer), _tes.Length.ToString())});
			}
			else
			{
				Toast.MakeText(this, GetString(Resource.String.Common_Error_Webserver), ToastLength.Long).Show();
			}
			
			_listadapter.NotifyDataSetChanged();
		}

		#region "Base Overrides"

	    /// <summary>
	    /// These overrides set this screen's answers to the base activity's flags: no app exit, no
	    /// push alerts, no pending-notification sync, but it may be finished by a child on push.
	    /// </summary>
	    public override bool AllowAppExit
		{
			get { return false; }
		}

		public override bool AllowPushAlerts
		{
			get { return false; }
		}

		public override bool AllowFinishByChildOnPush
		{
			get { return true; }
		}

		public override bool AllowSyncPendingNotifications
		{
			get { return false; }
		}

		#endregion
	}
}
