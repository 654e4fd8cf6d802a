/*
 * Shows the monitoring action choices (none, open tableau, open URL and open view) and marks the
 * one stored in the shared StoreAction singleton. Tapping "none" clears every stored target at
 * once. Each other row starts a child screen: the open-details screen with the "openView" or
 * "openUrl" extra, or ViewBrowser with "actionOpenTableauConfig". Those child screens write their
 * pick to StoreAction and finish. The list is rebuilt from StoreAction on every resume, which is
 * when a child's choice appears with its check mark and target line.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// Handling orientation and screen-size changes in place keeps the activity and its list alive
	/// across a rotation.
	/// </summary>
	[Activity (Theme="@style/CustomTheme", ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]			
	public class ViewControllerMonitoringDetailsPriority : TalvevikActivity
    {
		
		/// <summary>
		/// The adapter holds this same instance, so RefreshData refills it in place and then
		/// notifies.
		/// </summary>
		private readonly List<ViewControllerMonitoringDetailsPriority_TableItem> _tableItems  = new List<ViewControllerMonitoringDetailsPriority_TableItem>();
        private ListView _listView;
        private ViewControllerMonitoringDetailsPriorityScreenAdapter _listadapter;
        
        /// <summary>
        /// One list row. Headertext or Footertext marks a section row. Otherwise Firsttext is the
        /// action label and Secondtext shows the stored target of the selected action.
        /// </summary>
        private class ViewControllerMonitoringDetailsPriority_TableItem
        {
            public string Headertext { get; set; }
            public string Footertext { get; set; }
            public int ImageResourceId { get; set; }
            public string Firsttext { get; set; }
            public string Secondtext { get; set; }
            public bool IsSelected { get; set; }
        }	
		
		/// <summary>
		/// Same row handling as the open-details adapter, but plain rows use a two-line cell whose
		/// second line shows the stored target.
		/// </summary>
		class ViewControllerMonitoringDetailsPriorityScreenAdapter : BaseAdapter<ViewControllerMonitoringDetailsPriority_TableItem> {
					
            private List <ViewControllerMonitoringDetailsPriority_TableItem> _items;
            private Activity _context;

            public ViewControllerMonitoringDetailsPriorityScreenAdapter(Activity context, List <ViewControllerMonitoringDetailsPriority_TableItem> items) : base ()
		    {
		        _context = context;
		        _items = items;
		    }
					
            /// <summary>
            /// Ids are positions, so they are not stable across RefreshData rebuilds.
            /// </summary>
            public override long GetItemId (int position)
		    {
		        return position;
		    }
					
		    public override ViewControllerMonitoringDetailsPriority_TableItem this [int position]
		    {
		        get { return _items [position]; }
		    }
						
			public override int Count 
			{
		        get { return _items.Count;}
		    }
					
			/// <summary>
			/// Each branch inflates a fresh layout, so the recycled convertView is never the view
			/// that is returned.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
		    {
		        ViewControllerMonitoringDetailsPriority_TableItem item = _items[position];
					
		        View view = convertView;
                if (view == null)
                    view = _context.LayoutInflater.Inflate(Resource.Layout.CellDualstate, null);

                if (null != item.Headertext) {
		            view = _context.LayoutInflater.Inflate(Resource.Layout.CellSectionsHeader, null);
                    view.FindViewById<TextView>(Resource.Id.SectionsHeader).Text = item.Headertext;
                    view.Click += null;
                } else if (item.Footertext != null) {
		            view = _context.LayoutInflater.Inflate(Resource.Layout.CellSectionsFooter, null);
                    view.FindViewById<TextView>(Resource.Id.SectionsFooter).Text = item.Footertext;
                    view.Click += null;
		        } else {
		            view = _context.LayoutInflater.Inflate(Resource.Layout.CellDualstate, null);
		            view.FindViewById<ImageView>(Resource.Id.CellDualstateImage).SetImageResource (item.ImageResourceId);
		            view.FindViewById<TextView>(Resource.Id.CellDualstateLine1Text).Text = item.Firsttext;
		            // Secondtext is empty except on the selected row, so only that row shows a
		            // target.
		            view.FindViewById<TextView>(Resource.Id.CellDualstateLine2Text).Text = item.Secondtext;
		        }
		        return view;
		    }
		
        }
					
        protected override void OnCreate (Bundle bundle)
		{
		    base.OnCreate (bundle);

		    // Requesting the custom title before SetContentView and setting its layout afterwards
		    // is the order Android requires.
		    this.RequestWindowFeature(WindowFeatures.CustomTitle);
		    this.SetContentView (Resource.Layout.ScreenMonitoringDetailsPriority);
		    this.Window.SetFeatureInt (WindowFeatures.CustomTitle, Resource.Layout.TitleBack);
					
		    //TOUCH
		    var imageback = this.FindViewById<ImageView> (Resource.Id.Title_Back_Image);
		    var linBack = this.FindViewById<RelativeLayout> (Resource.Id.Title_Back_Touch);
		    linBack.Touch += delegate(object sender, View.TouchEventArgs args) {
		        switch (args.Event.Action) {
		            case MotionEventActions.Down:
		            {
		                imageback.SetColorFilter (Color.LightSlateGray, PorterDuff.Mode.Multiply);
                        imageback.PlaySoundEffect(SoundEffects.Click);
		            }
		                break;
		            // Releasing over the back area closes without saving anything. Choices reach
		            // StoreAction only through the "none" row or the child screens.
		            case MotionEventActions.Up:
		            {
		                this.Finish ();
		                imageback.ClearColorFilter ();
		            }
		                break;
		            case MotionEventActions.Cancel:
		            {
		                imageback.ClearColorFilter ();
		            }
		                break;
		        }
		    };

            //Title
		    var titleText = this.FindViewById<TextView> (Resource.Id.Title_Label_Text);
		    titleText.Text = GetString (Resource.String.AppMonitoringAction);

		    //List Views
		    _listView = this.FindViewById<ListView> (Resource.Id.ListViewMonitoringDetailsPriority);
		    // The list starts empty. OnResume runs after OnCreate and fills it, so the first frame
		    // already has rows.
		    _listadapter = new ViewControllerMonitoringDetailsPriorityScreenAdapter (this, _tableItems);
		    _listView.Adapter = _listadapter;
		    _listView.ItemClick += MonitoringDetailsPriority_OnListItemClick;
		}
				
        /// <summary>
        /// The rebuild on every resume shows what a child screen stored before it finished.
        /// </summary>
        protected override void OnResume()
        {
		    base.OnResume ();
		    this.RefreshData();
		}
		
		/// <summary>
		/// Tells the rows apart by their localized label, not by position, so changing the row
		/// order in RefreshData does not change which action a tap triggers.
		/// </summary>
		private void MonitoringDetailsPriority_OnListItemClick(object sender, AdapterView.ItemClickEventArgs e) 
		{
		    var item = _tableItems[e.Position];

		    if (item.Firsttext.Equals (GetString (Resource.String.AppMonitoringActionNone)))
		    {
                // "None" is applied here directly. The priority, all three action flags and every
                // stored target are reset, and the edit is marked.
                StoreAction.Instance.StorePriority = GetString(Resource.String.AppMonitoringActionNone);

                StoreAction.Instance.StoreMonitoringActionOpenView = false;
                StoreAction.Instance.StoreMonitoringActionOpenTableau = false;
                StoreAction.Instance.StoreMonitoringActionOpenUrl = false;

                StoreAction.Instance.StoreViewName = string.Empty;
                StoreAction.Instance.StoreUrl = string.Empty;
                StoreAction.Instance.StoreTableauGroup = string.Empty;
                StoreAction.Instance.StoreTableauId = string.Empty;
                StoreAction.Instance.StoreEditAction = true;
		    }
		    else if (item.Firsttext.Equals (GetString (Resource.String.AppMonitoringActionOpenView))) {
                        
                // All three child screens use request code 0.
                Intent intent = new Intent(this, typeof(ViewControllerMonitoringDetailsOpen));
                intent.PutExtra("openView", true);
                StartActivityForResult(intent, 0);
		    }
		    else if (item.Firsttext.Equals (GetString (Resource.String.AppMonitoringActionOpenViewTableau))) {
                    
                Intent intent = new Intent(this, typeof(ViewBrowser));		    
                intent.PutExtra("actionOpenTableauConfig", true);
                StartActivityForResult(intent, 0);
		    }
		    else if (item.Firsttext.Equals (GetString (Resource.String.AppMonitoringActionOpenViewUrl))) {

                Intent intent = new Intent(this, typeof(ViewControllerMonitoringDetailsOpen));
                intent.PutExtra("openUrl", true);
                StartActivityForResult(intent, 0);
		    }

            // For "none" this shows the new check mark at once. For the other rows the child
            // screen has not stored anything yet, so their marks change only on the next resume.
            RefreshData();				
		}

        void RefreshData()
        {
            this._tableItems.Clear();

            this._tableItems.Add(new ViewControllerMonitoringDetailsPriority_TableItem() { Headertext = GetString(Resource.String.MonitoringActionSection) });
            this._tableItems.Add(new ViewControllerMonitoringDetailsPriority_TableItem() { Firsttext = GetString(Resource.String.AppMonitoringActionNone), ImageResourceId = (StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent), IsSelected = StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) });
            this._tableItems.Add(new ViewControllerMonitoringDetailsPriority_TableItem() { Firsttext = GetString(Resource.String.AppMonitoringActionOpenViewTableau), Secondtext = ((!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenTableau) ? StoreAction.Instance.StoreTableauId : string.Empty), ImageResourceId = ((!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenTableau) ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent), IsSelected = (!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenTableau) });
            this._tableItems.Add(new ViewControllerMonitoringDetailsPriority_TableItem() { Firsttext = GetString(Resource.String.AppMonitoringActionOpenViewUrl), Secondtext = ((!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenUrl) ? StoreAction.Instance.StoreUrl : string.Empty), ImageResourceId = ((!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenUrl) ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent), IsSelected = (!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenUrl) });
            this._tableItems.Add(new ViewControllerMonitoringDetailsPriority_TableItem() { Firsttext = GetString(Resource.String.AppMonitoringActionOpenView), Secondtext = ((!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenView) ? StoreAction.Instance.StoreViewName : string.Empty), ImageResourceId = ((!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenView) ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent), IsSelected = (!StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.AppMonitoringActionNone)) && StoreAction.Instance.StoreMonitoringActionOpenView) });

            _listadapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// These overrides are flags for the TalvevikActivity base class. This screen opts out of
        /// app exit, push alerts and pending-notification sync, and allows a child to finish it on
        /// push, the same as the open-details screen.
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

    }
}
