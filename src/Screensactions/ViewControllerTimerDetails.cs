namespace talvevik.jalratix.mobile.android.Screensactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;

    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.OS;
    using Android.Runtime;
    using Android.Text.Format;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;
    using talvevik.jalratix.mobile.android.WebServiceTimer;

    /// <summary>
    /// ViewControllerTimerDetails class
    /// </summary>
    [Activity(ScreenOrientation = global::Android.Content.PM.ScreenOrientation.User, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation, Theme = "@style/CustomTheme")]
    public class ViewControllerTimerDetails : TalvevikActivity
    {
        /// <summary>
        /// The _listadapter
        /// </summary>
        private ViewControllerTimerDetailsScreenAdapter _listadapter;

        /// <summary>
        /// The _tes
        /// </summary>
        private TimerEvent[] _tes;

        /// <summary>
        /// The _te
        /// </summary>
        private TimerEvent _te;

        /// <summary>
        /// The _times
        /// </summary>
        private Time[] _times;

        /// <summary>
        /// The _list view
        /// </summary>
        private ListView _listView;

        /// <summary>
        /// The _activitytitle
        /// </summary>
        private TextView _activitytitle;

        /// <summary>
        /// The _time_status
        /// </summary>
        private TextView _time_status;

        /// <summary>
        /// The _time_name
        /// </summary>
        private TextView _time_name;

        /// <summary>
        /// The _tb_timer
        /// </summary>
        private ToggleButton _tb_timer;

        /// <summary>
        /// The _hour
        /// </summary>
        private int _hour;

        /// <summary>
        /// The _minute
        /// </summary>
        private int _minute;

        /// <summary>
        /// The _positionsupdate
        /// </summary>
        private int _positionsupdate;

        /// <summary>
        /// The _ TIM e_ DIALO g_ ID
        /// </summary>
        private const int _TIME_DIALOG_ID = 0;
            
        /// <summary>
        /// The _timerdialog
        /// </summary>
        private Dialog _timerdialog;

        /// <summary>
        /// The _selecteditem
        /// </summary>
        private ViewControllerTimerDetails_TableItem _selecteditem;

        /// <summary>
        /// The _table items
        /// </summary>
        private List<ViewControllerTimerDetails_TableItem> _tableItems = new List<ViewControllerTimerDetails_TableItem>();

        /// <summary>
        /// Gets a value indicating whether the app may exit from this screen.
        /// </summary>
        public override bool AllowAppExit
        {
            // This screen blocks app exit, push alerts and pending notification sync, but a child
            // may finish it on push.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether push alerts are shown on this screen.
        /// </summary>
        public override bool AllowPushAlerts
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether a child may finish this screen on push.
        /// </summary>
        public override bool AllowFinishByChildOnPush
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether pending notifications are synchronized on this screen.
        /// </summary>
        public override bool AllowSyncPendingNotifications
        {
            get { return false; }
        }

        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="bundle">The bundle.</param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.RequestWindowFeature(WindowFeatures.CustomTitle);
            this.SetContentView(Resource.Layout.ViewControllerTimerDetails);
            this.Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.CustomTitle);

            ImageView imageback = FindViewById<ImageView>(Resource.Id.imageBack);
            RelativeLayout viewback = FindViewById<RelativeLayout>(Resource.Id.relativeheader);
           
                // The press feedback is tinted on Down, and the screen is closed on Up. Cancel
                // only clears the tint, so a drag that leaves the header does not close the
                // screen.
                viewback.Touch += delegate(object sender, View.TouchEventArgs args)
                    {
                        switch (args.Event.Action)
                        {
                            case MotionEventActions.Down:

                                imageback.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
                                imageback.PlaySoundEffect(SoundEffects.Click);
                                break;

                            case MotionEventActions.Up:

                                // The tint is cleared after Finish because the view is still
                                // visible while the screen closes.
                                this.Finish();
                                imageback.ClearColorFilter();

                                break;

                            case MotionEventActions.Cancel:

                                imageback.ClearColorFilter();
                                break;

                            case MotionEventActions.Move:
                                break;
                            default:
                                break;
                        }
                    };

                this._activitytitle = this.FindViewById<TextView>(Resource.Id.textViewTitle);
                this._activitytitle.Text = this.GetString(Resource.String.Edit);

                string timerRefIdFromPreviousActivity = this.Intent.GetStringExtra("Timer_ID");
            
                    // Timereventsarray is blank to force device based upon most up to date data
                    // no caching of data used here
                    TimerEvent[] timereventsarray = DataServiceLayer.GetTimerEvents(-1);
                    // A null result leaves _te unset and shows no alert. A non-null result with no
                    // matching id shows the note instead.
                    if (timereventsarray != null)
                    {                        
                        // The list of timers is sorted before the search. Only the first timer
                        // whose id matches is used.
                        Array.Sort(timereventsarray, new TimerEventComparer());

                        this._tes = timereventsarray;

                        foreach (TimerEvent ti in this._tes)
                        {
                            // The id is compared with Equals on the timer's id, so a missing
                            // "Timer_ID" extra matches nothing.
                            if (ti.id.Equals(timerRefIdFromPreviousActivity))
                            {
                                this._te = ti;
                                break;
                            }
                        }

                        // The note is shown without closing the screen; the set-up below stops
                        // without a timer.
                        if (this._te == null)
                        {
                            AlertDialog alert = new AlertDialog.Builder(this).Create();
                            alert.SetTitle(this.GetString(Resource.String.Note));
                        alert.SetMessage(this.GetString(Resource.String.NoTimerExistForID));
                        alert.SetButton(this.GetString(Resource.String.OK), (s, ev) =>{ });
                        alert.Show();
                    }
                }

                if (this._te == null)
                {
                    return;
                }

                this._time_name = this.FindViewById<TextView>(Resource.Id.textViewTimer);
                this._time_name.LongClick += this.OnTimerLongClick;

                this._time_name.Text = this._te.Description;

                this._tb_timer = this.FindViewById<ToggleButton>(Resource.Id.toggleButtonTimer);
                // The timer id is stored on the switch as its Tag.
                this._tb_timer.Tag = this._te.id;
                this._tb_timer.Checked = this._te.enabled;
                this._tb_timer.Click += this.Click_toggle;

                this._time_status = this.FindViewById<TextView>(Resource.Id.textViewTimerStatus);
                // Status text follows the loaded enabled flag. Afterwards it changes only after a
                // switch change has been accepted.
                this._time_status.Text = this._te.enabled ? this.GetString(Resource.String.TimerEnabled) : this.GetString(Resource.String.TimerDisabled);
                
                this._listView = this.FindViewById<ListView>(Resource.Id.listView2);                                
                
                this._listadapter = new ViewControllerTimerDetailsScreenAdapter(this, this._tableItems);
                this._listView.Adapter = this._listadapter;
                this._listView.ItemClick += this.TimerDetails_OnListItemClick;

    
                // Get the current time
                this._hour = DateTime.Now.Hour;
                this._minute = DateTime.Now.Minute;            
        }

        /// <summary>
        /// Called when [start].
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();            
            // RefreshData runs from OnStart, OnRestart and OnResume. Each call clears and rebuilds
            // the rows, so the repeats show the same data rather than adding duplicates.
            this.RefreshData();            
        }

        /// <summary>
        /// Called when [restart].
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            this.RefreshData();
        }

        /// <summary>
        /// Called when [resume].
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();            
            this.RefreshData();
        }

        /// <summary>
        /// Timers the details_ on list item click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="global::Android.Widget.AdapterView.ItemClickEventArgs"/> instance containing the event data.</param>
        private void TimerDetails_OnListItemClick(object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e)
        {                        
            var item = this._tableItems[e.Position];

            // Header and footer rows hold no time
            if (item.Firsttext == null)
            {
                return;
            }
                            
            this._selecteditem = item;
            // Kept for UpdateDisplay, which runs later from the picker callback and has no other
            // way to know which row was tapped.
            this._positionsupdate = e.Position;  // Used when call back from dialog
                
            try
            {
                // Trim removes any of the suffix's characters from both ends, not the suffix as a
                // whole string. Whatever is left must parse as a time, or the catch falls back to
                // the current time.
                DateTime t = DateTime.Parse(item.Firsttext.Trim(this.GetString(Resource.String.Timerstringlocation).ToCharArray()));
                this._hour = t.Hour;
                this._minute = t.Minute;
            }
            catch
            {
                // We did not parse, lets use current time
                this._hour = DateTime.Now.Hour;
                this._minute = DateTime.Now.Minute;
            }

            // The picker follows the device's 12 or 24 hour setting. It starts at the parsed row
            // time or at the current time.
            this._timerdialog = new TimePickerDialog(this, TimePickerCallback, this._hour, this._minute, DateFormat.Is24HourFormat(this));
                
            this._timerdialog.Show();            
        }
           
        /// <summary>
        /// Updates the name of the timer.
        /// </summary>
        /// <param name="newName">The new name.</param>
        private void UpdateTimerName(string newName)
        {            
            // The progress is shown before the worker starts and is cancelled on both the success
            // and failure paths.
            this.AppDelegate.RunOnUiThreadAsync(() => this.ShowProgress(this.GetString(Resource.String.Wait), false));
            
            this._time_name.Text = newName;
            // A clone is posted so that _te keeps the old name until the backend accepts the
            // change; on failure the label is set back from it.
            TimerEvent timerEventToPost = Helpers.UniversalClone<TimerEvent>(this._te);
            timerEventToPost.Description = this._time_name.Text;
            timerEventToPost.enabled = this._tb_timer.Checked;
                                
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                // Runs on a worker thread. Anything that touches views goes through
                // RunOnUiThreadAsync.
                if (DataServiceLayer.AddOrReplaceTimer(timerEventToPost, -1))
                {
                    this._te.enabled = timerEventToPost.enabled;
                    this._te.Description = timerEventToPost.Description;
                    this._te.Times = Helpers.UniversalClone<TimerEvent>(timerEventToPost).Times.ToArray();
                    this.AppDelegate.RunOnUiThreadAsync(() =>
                    {
                        this.CancelProgress();
                        this.RefreshData();                        
                    });
                }
                else
                {
                    this.AppDelegate.RunOnUiThreadAsync(() =>
                    {
                        AlertDialog alert = new AlertDialog.Builder(this).Create();
                        alert.SetTitle(this.GetString(Resource.String.Failed));
                        alert.SetMessage(this.GetString(Resource.String.TimerUpdateFailed));
                        alert.SetButton(this.GetString(Resource.String.OK), (s, ev) =>{ });
                        alert.Show();
                        this.CancelProgress();
                        // Failed revert back data shown
                        this._time_name.Text = this._te.Description;
                        this.RefreshData();
                    });
                }
            })).Start();
        }

        /// <summary>
        /// Updates the display.
        /// </summary>
        private void UpdateDisplay()
        {            
            // Builds an hour:minute string with the minute padded to two digits, so hour 7 and
            // minute 5 become "7:05". Parsing it gives today's date at that time.
            DateTime pickedTime = DateTime.Parse(string.Format("{0}:{1}", this._hour, this._minute.ToString().PadLeft(2, '0'))); 
            var item = this._tableItems[this._positionsupdate];
            // The row text is rewritten before the post. If the post fails, RefreshData shows the
            // old time again from _te.
            item.Firsttext = string.Format("{0} {1}", pickedTime.ToShortTimeString(), this.GetString(Resource.String.Timerstringlocation)); // Send to device in correct format
            
            // A clone is posted so that _te keeps the old times until the backend accepts the
            // change.
            TimerEvent timerEventToPost = Helpers.UniversalClone<TimerEvent>(this._te);
            timerEventToPost.Description = this._time_name.Text;
            timerEventToPost.enabled = this._tb_timer.Checked;

            // Times is indexed by row minus one because row 0 is the header. This only lines up
            // because RefreshData sorts _te.Times in place and builds rows in that same order. For
            // example, row 1 edits Times[0] and row 3 edits Times[2].
            timerEventToPost.Times[this._positionsupdate - 1].Description = item.Secondtext;
            // The stored time uses a 24-hour form whatever the display setting, so 7:05 PM is
            // stored as "19:05:00".
            timerEventToPost.Times[this._positionsupdate - 1].time = XmlConvert.ToString(pickedTime, "HH:mm:ss");
            
            // As for the rename and the switch, the post runs on a worker thread while the
            // progress is shown, and the result is handled back on the UI thread.
            this.ShowProgress(this.GetString(Resource.String.Wait), false);
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                bool success = DataServiceLayer.AddOrReplaceTimer(timerEventToPost, -1);
                this.AppDelegate.RunOnUiThreadAsync(() =>
                {
                    this.CancelProgress();
                    if (success)
                    {
                        this._te.enabled = timerEventToPost.enabled;
                        this._te.Description = timerEventToPost.Description;
                        this._te.Times = Helpers.UniversalClone<TimerEvent>(timerEventToPost).Times.ToArray();

                        this.RefreshData();
                    }
                    else
                    {
                        // Failed revert back data shown
                        this.RefreshData();

                        AlertDialog alert = new AlertDialog.Builder(this).Create();
                        alert.SetTitle(this.GetString(Resource.String.Failed));
                        alert.SetMessage(this.GetString(Resource.String.TimerUpdateFailed));
                        alert.SetButton(this.GetString(Resource.String.OK), (s, ev) =>{ });
                        alert.Show();
                    }
                });
            })).Start();
        }

        /// <summary>
        /// Times the picker callback.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="global::Android.App.TimePickerDialog.TimeSetEventArgs"/> instance containing the event data.</param>
        private void TimePickerCallback(object sender, TimePickerDialog.TimeSetEventArgs e)
        {                        
            // HourOfDay is always 0 to 23, whatever clock format the picker showed.
            this._hour = e.HourOfDay;
            this._minute = e.Minute;

            this.UpdateDisplay();            
        }

        /// <summary>
        /// Called when [timer_ long click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnTimerLongClick(object sender, EventArgs e)
        {
            TextView tv = sender as TextView;

            // Set up the input      
            EditText timeredittext = new EditText(this);
            // The editor starts with the current name.
            timeredittext.SetText(tv.Text, TextView.BufferType.Editable);

            AlertDialog alert = new AlertDialog.Builder(this).Create();
            alert.SetTitle(this.GetString(Resource.String.SetTimerName));
            alert.SetView(timeredittext);
            alert.SetButton(this.GetString(Resource.String.OK), (s, ev) =>
                {                    
                    // The name is read when the button is pressed, not when the dialog opens.
                    this.UpdateTimerName(timeredittext.Text);
                });

            // Cancel closes the dialog and keeps the old name.
            alert.SetButton2(this.GetString(Resource.String.Cancel), (s, ev) =>
                {                     
                 });

            alert.Show();
    }

        /// <summary>
        /// Clicks the toggle.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Click_toggle(object sender, EventArgs e)
        {
            ToggleButton toggleButton = sender as ToggleButton;
            this.AppDelegate.RunOnUiThreadAsync(() => this.ShowProgress(this.GetString(Resource.String.Wait), true));

            // A clone is posted so that _te keeps the old enabled value until the backend accepts
            // the change. On failure the switch is reset from that value.
            TimerEvent timerEventToPost = Helpers.UniversalClone<TimerEvent>(this._te);
            timerEventToPost.enabled = toggleButton.Checked;

                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        if (DataServiceLayer.AddOrReplaceTimer(timerEventToPost, -1))
                        {
                            this.AppDelegate.RunOnUiThreadAsync(() =>
                                {
                                    // _te and the status text change only after a successful post,
                                    // and that happens on the UI thread.
                                    this._te.enabled = timerEventToPost.enabled;
                                    this._time_status.Text = this._te.enabled ? this.GetString(Resource.String.TimerEnabled) : this.GetString(Resource.String.TimerDisabled);
                                    this.CancelProgress();
                                });
                        }
                        else
                        {
                            this.AppDelegate.RunOnUiThreadAsync(() =>
                                {
                                    // Puts the switch back to the last state the backend accepted,
                                    // because the tap has already flipped it.
                                    toggleButton.Checked = this._te.enabled; // Default backup

                                    AlertDialog alert = new AlertDialog.Builder(this).Create();
                                    alert.SetTitle(this.GetString(Resource.String.FailedUpdateTimer));
                                    alert.SetMessage(this.GetString(Resource.String.TimerCouldNotBeUpdated) + "\r" + this.GetString(Resource.String.TryLater));
                                    alert.SetButton(this.GetString(Resource.String.OK), (s, ev) => { });
                                    alert.Show();
                                    this.CancelProgress();
                                });
                        }
                    })).Start();
        }
            
        /// <summary>
        /// Refreshes the data.
        /// </summary>
        private void RefreshData()
        {
            // With no timer found, the rows are left as they were and only the adapter is
            // notified.
            if (this._te != null)
            {
                // _times is the same array as _te.Times, not a copy. The sort below therefore
                // reorders the timer's own Times, which is the order UpdateDisplay relies on when
                // it maps a row back to an index.
                this._times = this._te.Times;
                Array.Sort(this._times, new TimerEventTimeComparer());

                this._tableItems.Clear();

                // Row layout is the header at 0, one row per time at 1..n, then the footer at n+1.
                // For example, 3 times give 5 rows. Click handling and UpdateDisplay depend on
                // this layout.
                this._tableItems.Add(new ViewControllerTimerDetails_TableItem() { Headertext = this.GetString(Resource.String.TimerDetailHeader) });
                foreach (var resulttime in this._times)
                {                    
                    this._tableItems.Add(new ViewControllerTimerDetails_TableItem() { Firsttext = string.Format("{0} {1}", DateTime.Parse(resulttime.time).ToShortTimeString(), this.GetString(Resource.String.Timerstringlocation)), Secondtext = resulttime.Description });
                }

                // The footer text is a format string that receives the number of times, for
                // example "3".
                this._tableItems.Add(new ViewControllerTimerDetails_TableItem() { Footertext = string.Format(this.GetString(Resource.String.TimerDetailFoot), this._times.Length.ToString()) });        
            }

            // Adapter notifications are posted to the UI thread.
            this.AppDelegate.RunOnUiThreadAsync(() => { this._listadapter?.NotifyDataSetChanged(); });
        }

        /// <summary>
        /// Structure for holding header, footer and strings for tableview
        /// </summary>
        private class ViewControllerTimerDetails_TableItem 
        {
            public string Headertext { get; set; }

            public string Footertext { get; set; }

            public string Firsttext { get; set; }

            public string Secondtext { get; set; }
        }

        /// <summary>
        /// ViewControllerTimerDetailsScreenAdapter Class
        /// </summary>
        private class ViewControllerTimerDetailsScreenAdapter : BaseAdapter<ViewControllerTimerDetails_TableItem>
        {
            /// <summary>
            /// The _items
            /// </summary>
            private List<ViewControllerTimerDetails_TableItem> _items;

            /// <summary>
            /// The _context
            /// </summary>
            private Activity _context;

            /// <summary>
            /// Initializes a new instance of the <see cref="ViewControllerTimerDetailsScreenAdapter"/> class.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="items">The items.</param>
            public ViewControllerTimerDetailsScreenAdapter(Activity context, List<ViewControllerTimerDetails_TableItem> items)
            {
                // The adapter holds the activity's own list, so when RefreshData clears and
                // refills _tableItems, the adapter sees the new rows without being given a new
                // list.
                this._context = context;
                this._items = items;
            }

            /// <summary>
            /// When overridden in a derived class, gets the row id associated with the specified position in the list.
            /// </summary>
            /// <returns>
            /// The id of the item at the specified position. 
            ///   </returns>
            /// <param name="position">The zero-based position of the desired item.</param>
            public override long GetItemId(int position)
            {
                // The row id is just the position, so ids change whenever the rows are rebuilt.
                return position;
            }

            /// <summary>
            /// Gets the <see cref="ViewControllerTimerDetails_TableItem"/> with the specified position.
            /// </summary>
            /// <value>
            /// The <see cref="ViewControllerTimerDetails_TableItem"/>.
            /// </value>
            /// <param name="position">The position.</param>
            /// <returns>ViewControllerTimerDetails_TableItem</returns>
            public override ViewControllerTimerDetails_TableItem this[int position]
            {
                get { return this._items[position]; }
            }

            /// <summary>
            /// Gets the number of items.
            /// </summary>
            public override int Count
            {
                get { return this._items.Count; }
            }

            /// <summary>
            /// When overridden in a derived class, gets an <see cref="T:Android.Widget.AdapterView`1"/> that displays the data for the specified position in the data set.
            /// </summary>
            /// <returns>
            /// An <see cref="T:Android.Widget.AdapterView`1"/> corresponding to the data at the specified position.
            /// </returns>
            /// <param name="position">The zero-based position of the item whose data we want within the adapter's data set.</param>
            /// <param name="convertView">The <see cref="T:Android.Widget.AdapterView`1"/> to update (can be null).</param>
            /// <param name="parent">The <see cref="T:Android.Widget.AdapterView`1"/> that this item is ultimately going to be a part of.</param>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = this._items[position];

                View view = convertView;
                // A recycled view is only kept when no branch below replaces it, and every branch
                // below replaces it.
                if (view == null) // no view to re-use
                {                    
                    view = this._context.LayoutInflater.Inflate(Resource.Layout.ViewControllerTimerDetailsFieldFramet, null);
                }

                // Header is checked before footer, and any row with neither is drawn as a time
                // row. An item's kind therefore depends only on which text it has.
                if (item.Headertext != null)
                {                    
                    view = this._context.LayoutInflater.Inflate(Resource.Layout.ViewControllerTimerDetailsHeader, null);                    
                    view.FindViewById<TextView>(Resource.Id.textView).Text = item.Headertext;
                    view.Click += null;
                }
                else if (item.Footertext != null)
                {                
                    view = this._context.LayoutInflater.Inflate(Resource.Layout.ViewControllerTimerDetailsFooter, null);                    
                    view.FindViewById<TextView>(Resource.Id.textViewFooter).Text = item.Footertext;
                    view.Click += null;
                }
                else
                {
                    view = this._context.LayoutInflater.Inflate(Resource.Layout.ViewControllerTimerDetailsFieldFramet, null);                    
                    view.FindViewById<TextView>(Resource.Id.textView_time).Text = item.Firsttext;
                    view.FindViewById<TextView>(Resource.Id.textView_name).Text = item.Secondtext;
                }

                return view;
            }

            /// <summary>
            /// Timerupdates the specified updateitems.
            /// </summary>
            /// <param name="updateitems">The updateitems.</param>
            public void Timerupdate(List<ViewControllerTimerDetails_TableItem> updateitems)
            {
                // Replacing the list here stops the adapter from sharing the activity's
                // _tableItems, so later refreshes of that list would no longer show.
                this._items = updateitems;
                this.NotifyDataSetChanged();
            }
        }
    }
}
