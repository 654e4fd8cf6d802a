/*
 * Lets the user pick the target of the "open" monitoring action and writes that pick into the
 * shared StoreAction singleton. The intent extras "openView" and "openUrl" choose the mode: a list
 * of fixed view names, or a text field for a web address. OnCreate reads the extras and wires the
 * adapter to the shared _tableItems list. OnResume then either rebuilds that list or prefills the
 * field and attaches the Enter handler. Every way out (title back touch, hardware Back, Enter, or
 * a list tap) stores the choice before the activity finishes. The calling priority screen reads
 * StoreAction again when it resumes.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// Declaring orientation and screen-size changes lets Android hand rotation to the running
	/// activity instead of recreating it, so the mode flags, list rows and typed text survive a
	/// turn.
	/// </summary>
	[Activity (Theme="@style/CustomTheme", ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]			
	public class ViewControllerMonitoringDetailsOpen : TalvevikActivity 
    {
		
        /// <summary>
        /// The adapter is given this same list instance, so RefreshData must change it in place
        /// (Clear, then Add) and then notify. Assigning a new list here would leave the adapter
        /// showing the old rows.
        /// </summary>
        private readonly List<ViewControllerMonitoringDetailsOpen_TableItem> _tableItems = new List<ViewControllerMonitoringDetailsOpen_TableItem>();
        private ListView _listView;
        private ViewControllerMonitoringDetailsOpenScreenAdapter _listadapter;
        private RelativeLayout _relativeLayout_MonitoringDetailsOpenUrl;
        private RelativeLayout _relativeLayout_MonitoringDetailsOpenView;
        /// <summary>
        /// Both flags are read once in OnCreate and never change afterwards. They decide which
        /// panel is visible, what OnResume prepares and whether leaving the screen saves the typed
        /// address first.
        /// </summary>
        private bool _openView;
        private bool _openUrl;
        private TextView _editTextMonitoringDetailsOpenUrl;
        /// <summary>
        /// Keeps the current Enter-key handler so that OnResume can detach the previous one before
        /// attaching a new one.
        /// </summary>
        private System.EventHandler<View.KeyEventArgs> _keyPress;
        
        /// <summary>
        /// Row model for the view list. A non-null Headertext makes a section header and a non-null
        /// Footertext a footer. Otherwise Firsttext and ImageResourceId fill a selectable row.
        /// </summary>
        private class ViewControllerMonitoringDetailsOpen_TableItem
        {
            public string Headertext { get; set; }
            public string Footertext { get; set; }
            public int ImageResourceId { get; set; }
            public bool IsSelected { get; set; }
            public string Firsttext { get; set; }
        }	
					
        /// <summary>
        /// Adapter over the activity's own _tableItems list, so it always reflects whatever
        /// RefreshData last put there.
        /// </summary>
        class ViewControllerMonitoringDetailsOpenScreenAdapter : BaseAdapter<ViewControllerMonitoringDetailsOpen_TableItem> {
					
            private List <ViewControllerMonitoringDetailsOpen_TableItem> _items;
            private Activity _context;
		
            public ViewControllerMonitoringDetailsOpenScreenAdapter(Activity context, List <ViewControllerMonitoringDetailsOpen_TableItem> items) : base ()
		    {
		        _context = context;
		        _items = items;
		    }
								
            /// <summary>
            /// Ids are just positions, so they shift whenever RefreshData rebuilds the list.
            /// </summary>
            public override long GetItemId (int position)
		    {
		        return position;
		    }
					
		    public override ViewControllerMonitoringDetailsOpen_TableItem this [int position] {
		        get { return _items [position]; }
		    }
							
			public override int Count {
		        get { return _items.Count;}
		    }
					
			/// <summary>
			/// Chooses the layout from the row model. Every branch inflates a fresh layout, so the
			/// view returned is never the recycled convertView.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
		    {
		        ViewControllerMonitoringDetailsOpen_TableItem item = _items[position];
						
		        View view = convertView;
                if (view == null)
                    view = _context.LayoutInflater.Inflate(Resource.Layout.CellStandard, null);

                // The header test comes first, so a row with both Headertext and Footertext is
                // drawn as a header.
                if (null != item.Headertext) {
		            view = _context.LayoutInflater.Inflate(Resource.Layout.CellSectionsHeader, null);
                    view.FindViewById<TextView>(Resource.Id.SectionsHeader).Text = item.Headertext;
                    view.Click += null;
                } else if (item.Footertext != null) {
		            view = _context.LayoutInflater.Inflate(Resource.Layout.CellSectionsFooter, null);
                    view.FindViewById<TextView>(Resource.Id.SectionsFooter).Text = item.Footertext;
                    view.Click += null;
		        } else {
		            view = _context.LayoutInflater.Inflate(Resource.Layout.CellStandard, null);							
		            // ImageResourceId is either the check drawable for the stored view or
		            // Android.Resource.Color.Transparent for every other row.
		            view.FindViewById<ImageView>(Resource.Id.CellStandardImage).SetImageResource (item.ImageResourceId);
		            view.FindViewById<TextView>(Resource.Id.CellStandardText).Text = item.Firsttext;
		        }
		        return view;
		    }
		
        }
					
        /// <summary>
        /// The custom title feature has to be requested before SetContentView and the title layout
        /// set after it, so these three calls must keep this order.
        /// </summary>
        protected override void OnCreate (Bundle bundle)
		{
		    base.OnCreate (bundle);

            RequestWindowFeature(WindowFeatures.CustomTitle);
		    SetContentView (Resource.Layout.ScreenMonitoringDetailsOpen);
		    Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.TitleBack);
					
		    //TOUCH
		    var imageback = FindViewById<ImageView> (Resource.Id.Title_Back_Image);
		    var linBack = FindViewById<RelativeLayout> (Resource.Id.Title_Back_Touch);
		    // Down tints the back icon and plays a click. Up leaves the screen and clears the
		    // tint. Cancel, when the finger slides away, only clears the tint, so nothing is saved
		    // or closed.
		    linBack.Touch += delegate(object sender, View.TouchEventArgs args) {
		        switch (args.Event.Action) {
		            case MotionEventActions.Down:
		            {
		                imageback.SetColorFilter (Color.LightSlateGray, PorterDuff.Mode.Multiply);
		                imageback.PlaySoundEffect(SoundEffects.Click);
		            }
		                break;

		            case MotionEventActions.Up:
		            {
                        // In URL mode the typed address is stored first. SaveEditText returns true
                        // on every path, so the screen always closes here.
                        if (this._openUrl)
		                {
                            if (this.SaveEditText())
		                    this.Finish();
                        } else {
		                    this.Finish ();
		                }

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
		    var titleText = FindViewById<TextView> (Resource.Id.Title_Label_Text);
					
		    //List Views
		    _listView = FindViewById<ListView> (Resource.Id.ListViewMonitoringDetailsOpen);
		    // The list is empty at this point. Only RefreshData fills it, and that runs only in
		    // view mode, so URL mode shows no rows.
		    _listadapter = new ViewControllerMonitoringDetailsOpenScreenAdapter (this, _tableItems);
		    _listView.Adapter = _listadapter;
		    _listView.ItemClick += MonitoringDetailsOpen_OnListItemClick;
					
		    // Both extras default to false. If neither is sent, both panels are hidden and the
		    // title falls back to the URL text.
		    _openView = Intent.GetBooleanExtra ("openView", false);
		    _relativeLayout_MonitoringDetailsOpenView = FindViewById<RelativeLayout> (Resource.Id.RelativeLayoutMonitoringDetailsOpenView);
		    _relativeLayout_MonitoringDetailsOpenView.Visibility = _openView ? ViewStates.Visible : ViewStates.Gone;

		    _openUrl = Intent.GetBooleanExtra ("openUrl", false);
		    _relativeLayout_MonitoringDetailsOpenUrl = FindViewById<RelativeLayout> (Resource.Id.RelativeLayoutMonitoringDetailsOpenUrl);
		    _relativeLayout_MonitoringDetailsOpenUrl.Visibility = _openUrl ? ViewStates.Visible : ViewStates.Gone;
		    _editTextMonitoringDetailsOpenUrl = FindViewById<TextView> (Resource.Id.TextViewMonitoringDetailsOpenUrl);
					
		    titleText.Text = _openView ? GetString (Resource.String.AppMonitoringActionOpenView) : GetString (Resource.String.Monitoring_DetailsOpenUrl);
		}

        protected override void OnResume()
        {
		    base.OnResume ();
					
		    // The list is rebuilt on each resume, so the check mark follows the current
		    // StoreAction values.
		    if (_openView) {
		        RefreshData();
		    }
					
		    if (_openUrl) {
				Helpers.ShowSoftKeyboard (this, _editTextMonitoringDetailsOpenUrl);
				// A stored "about:blank" is shown as an empty field, so the user starts from
				// nothing. Any other stored address is prefilled for editing.
				_editTextMonitoringDetailsOpenUrl.Text = (StoreAction.Instance.StoreUrl == "about:blank" ? "" : StoreAction.Instance.StoreUrl);

		        // The Enter key on release stores the address and closes, just like the back
		        // buttons. Other keys are left unhandled so normal typing goes through. Each resume
		        // replaces the handler of the one before.
		        _editTextMonitoringDetailsOpenUrl.KeyPress -= _keyPress;
		        // Handled is reset to false first, so every key except a released Enter still
		        // reaches the text field.
		        _keyPress = ( sender, e) => {
		            e.Handled = false;
		            if ((e.Event.Action == KeyEventActions.Up) && (e.KeyCode == Keycode.Enter)) {
		                e.Handled = true;
                        if(SaveEditText())
		                Finish ();
		            }
		        };
		        _editTextMonitoringDetailsOpenUrl.KeyPress += _keyPress;
		    }			
		}

        public override bool AllowAppExit
        {
            get { return false; }
        }

        /// <summary>
        /// Hardware Back behaves like the title back touch. Returning true keeps the base class
        /// from also handling the same Back key.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Up)
		    {
		        if (this._openUrl)
		        {
                    if (this.SaveEditText())
		            this.Finish();
                } else {
		            this.Finish ();
                }

		        return true;		    
		    }
		 
		    return base.OnKeyUp(keyCode, e);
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

        /// <summary>
        /// Hides the keyboard, normalizes the typed text through CreateUriFromUrlString and writes
        /// it to StoreAction only when it differs from the stored address. Any exception, such as
        /// empty input or an address that System.Uri rejects, is discarded. In that case
        /// StoreAction stays unchanged and the method still returns true.
        /// </summary>
        private bool SaveEditText()
        {
            bool result = true;
            Helpers.HideSoftKeyboard (this);

            try {
                string display = ViewControllerMonitoringDetailsOpen.CreateUriFromUrlString(this._editTextMonitoringDetailsOpenUrl.Text).AbsoluteUri; 
 
                // Saving the same address again writes nothing, so StoreEditAction is not raised
                // for an unchanged address.
                if(!StoreAction.Instance.StoreUrl.Equals(display))
                {
                    // Puts the normalized form back into the field, so the user sees the address
                    // that was actually stored.
                    this._editTextMonitoringDetailsOpenUrl.Text = display;

                    StoreAction.Instance.StorePriority = GetString(Resource.String.MonitoringActionNone);

                    // The URL flag becomes the only action flag set, so the priority screen checks
                    // just its URL row.
                    StoreAction.Instance.StoreMonitoringActionOpenUrl = true;
                    StoreAction.Instance.StoreMonitoringActionOpenTableau = false;
                    StoreAction.Instance.StoreMonitoringActionOpenView = false;

                    StoreAction.Instance.StoreUrl = display;
                    StoreAction.Instance.StoreEditAction = true;
                }
            } catch (System.Exception) {
            }

            return result;
        }
             
        private static System.Uri CreateUriFromUrlString(string url)
        {
            // Clean.
            url = url.Trim();
 
            // Handle errors.
            if (url == string.Empty)
                throw new System.Exception("@string/UrlIsEmpty");
 
            // Ensure it has a valid scheme.
            if (!url.Contains("://"))
                url = "http://" + url;            
			// Only a bare host gets the root slash; a path, query or fragment stays as typed.
			if (url.IndexOfAny(new[] { '/', '?', '#' }, url.IndexOf("://") + 3) < 0)
				url += "/";
 
            // Convert to Uri
            return new System.Uri(url);
        }
		
        /// <summary>
        /// Stores the tapped view as the only action and closes. The tap position indexes
        /// _tableItems directly, so adapter positions and list indexes must stay aligned.
        /// </summary>
        private void MonitoringDetailsOpen_OnListItemClick(object sender, AdapterView.ItemClickEventArgs e) 
		{
		    // The header row takes its own taps (GetView), so only view rows reach here.
		    var item = _tableItems[e.Position];
            StoreAction.Instance.StorePriority = GetString(Resource.String.MonitoringActionNone);

            StoreAction.Instance.StoreMonitoringActionOpenView = true;
            StoreAction.Instance.StoreMonitoringActionOpenTableau = false;
            StoreAction.Instance.StoreMonitoringActionOpenUrl = false;

            // The displayed label is passed through AppDelegate.GetOpenViewName2Const, and its
            // result is what gets stored. RefreshData compares StoreViewName against fixed names,
            // not against the labels.
            StoreAction.Instance.StoreViewName = AppDelegate.GetOpenViewName2Const(item.Firsttext);
            StoreAction.Instance.StoreEditAction = true;

            // Finish only schedules the close, so the RefreshData after it still runs and redraws
            // the rows while the screen goes away.
            Finish ();
            RefreshData();			
		}
				
		/// <summary>
		/// Rebuilds a header plus five view rows. A row is checked only when
		/// StoreMonitoringActionOpenView is set and StoreViewName equals that row's fixed name. For
		/// example, with the flag on and StoreViewName "Macros", only the Macros row gets
		/// icon_checked. StoreViewName is read only when the flag is on, so it must be non-null in
		/// that case.
		/// </summary>
		void RefreshData()
		{
            this._tableItems.Clear();
		
            this._tableItems.Add (new ViewControllerMonitoringDetailsOpen_TableItem () { Headertext = GetString (Resource.String.AppMonitoringActionOpenView)});
            this._tableItems.Add (new ViewControllerMonitoringDetailsOpen_TableItem () { Firsttext = GetString (Resource.String.Monitoring_DetailsOpenViewAdministration), IsSelected=StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Administration"), ImageResourceId = (StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Administration") ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent)});
            this._tableItems.Add (new ViewControllerMonitoringDetailsOpen_TableItem () { Firsttext = GetString (Resource.String.Monitoring_DetailsOpenViewTalvevikStatus), IsSelected=StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("TALVEVIK Status"), ImageResourceId = (StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("TALVEVIK Status") ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent)});
            this._tableItems.Add (new ViewControllerMonitoringDetailsOpen_TableItem () { Firsttext = GetString (Resource.String.Monitoring_DetailsOpenViewMacros), IsSelected=StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Macros"), ImageResourceId = (StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Macros") ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent)});
            this._tableItems.Add (new ViewControllerMonitoringDetailsOpen_TableItem () { Firsttext = GetString (Resource.String.Monitoring_DetailsOpenViewTimer), IsSelected=StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Timer Settings"), ImageResourceId = (StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Timer Settings") ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent)});
            this._tableItems.Add (new ViewControllerMonitoringDetailsOpen_TableItem () { Firsttext = GetString (Resource.String.Monitoring_DetailsOpenViewMonitoring), IsSelected=StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Monitoring Settings"), ImageResourceId = (StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Monitoring Settings") ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent)});
            this._tableItems.Add (new ViewControllerMonitoringDetailsOpen_TableItem () { Firsttext = GetString (Resource.String.Monitoring_DetailsOpenViewTableaus), IsSelected=StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Tableaus"), ImageResourceId = (StoreAction.Instance.StoreMonitoringActionOpenView && StoreAction.Instance.StoreViewName.Equals("Tableaus") ? Resource.Drawable.icon_checked : Android.Resource.Color.Transparent)});

            // The adapter shares _tableItems, so this notification is what makes the new rows
            // appear.
            _listadapter.NotifyDataSetChanged();
		}

    }
}
