/*
 * Lists tableau groups and their tableaus from the data service, plus a strip of recently used
 * tableaus, and acts on the one the user taps. In normal use a tap moves the tableau to the front
 * of the recent list, saves the user's custom data and opens the tableau's control page in a web
 * view. With the quickConfigOnly extra, a tap instead offers to store the tableau in a numbered
 * quick slot; with actionOpenTableauConfig, it writes the choice into StoreAction and finishes.
 * LoadView builds the layout and slot views for the current rotation, and OnResume reloads and
 * sorts the group data and refills the list and recent strip. The two Load*Level methods swap the
 * contents of _tableItems, which the list adapter reads directly, while _openTableauGroup records
 * which level is shown and _noReload keeps the return from the web view from reloading the data.
 */
namespace talvevik.jalratix.mobile.android.Screensactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Content.Res;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using talvevik.jalratix.mobile.android.DataSource;
    using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;
    using talvevik.jalratix.mobile.android.WebServiceAuthentification;
    using talvevik.jalratix.mobile.android.WebServiceTableau;

    using Uri = System.Uri;
    using Orientation = Android.Widget.Orientation;

    /// Activity display browser and control tableaus
    [Activity(Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = ConfigChanges.Orientation)]
    public class ViewBrowser : TalvevikActivity
    {
        /// <summary>
        /// Cleared at the end of the first OnResume; until then AllowSyncPendingNotifications
        /// returns false.
        /// </summary>
        private bool _isFirstOpen = true;

        /// <summary>
        /// Set from the quickConfigOnly intent extra; limits the lists and recent slots to AppQuick
        /// tableaus and turns a tap into a quick-slot assignment dialog.
        /// </summary>
        private bool _quickConfigOnly;

        /// <summary>
        /// Set from the actionOpenTableauConfig intent extra; a tap stores the tableau in
        /// StoreAction and finishes instead of opening it.
        /// </summary>
        private bool _actionOpenTableauConfig;

        /// To enable fast switch between these views, they contains all the same content
        private readonly List<ViewBrowser_TableItem> _tableItems = new List<ViewBrowser_TableItem>();

        /// <summary>
        /// Set just before opening the web view and cleared at the end of OnResume, so only the
        /// next resume skips reloading _tgs and rebuilding the list.
        /// </summary>
        private bool _noReload;

        /// <summary>
        /// Name of the group whose tableaus the list shows, or null while the group list is shown;
        /// OnResume reopens it and the Back key checks it.
        /// </summary>
        private string _openTableauGroup;

        /// <summary>
        /// Copy of the stored recent tableaus, refilled on each OnResume; OpenWebTableau removes
        /// the opened entry from it while building the new order.
        /// </summary>
        private readonly List<TableauUri> _recentUris = new List<TableauUri>();

        /// <summary>
        /// Rotation the current layout was inflated for; OnResume calls LoadView again when the
        /// display rotation differs.
        /// </summary>
        private SurfaceOrientation _currentRotation;

        /// <summary>
        /// Header above the list: a prompt at group level, the group name at tableau level.
        /// </summary>
        private TextView _tableausOverList;

        /// <summary>
        /// Reads _tableItems by reference, so the Load*Level methods only change that list and call
        /// NotifyDataSetChanged.
        /// </summary>
        private ViewBrowserScreenAdapter _listadapter;

        /// <summary>
        /// Slot views of the recent strip, indexed 0 to 11 for the resource ids numbered 1 to 12;
        /// filled by LoadView together with the two arrays below.
        /// </summary>
        private LinearLayout[] _linearLayout_lastusedNo;

        private TextView[] _lastusedTvNo;

        private ImageView[] _lastusedBtNo;

        /// <summary>
        /// Tableau groups from the data service, with groups sorted and each group's tableaus
        /// sorted; null when no visualization is available, which OnResume reports with a toast.
        /// </summary>
        private TableauGroupInfo[] _tgs;

        /// <summary>
        /// Set after the first OnResume; until then OnResume always builds the layout.
        /// </summary>
        private bool IsCreated { get; set; }

        /// <summary>
        /// Type values of ViewBrowser_TableItem rows, matched in OnListItemClick and in the
        /// adapter.
        /// </summary>
        private const string Typeback = "BackToGroups";

        private const string TypeTableau = "Tableaus";

        private const string TypeTableauGroups = "TableauGroups";

        /// <summary>
        /// Number of recent slots shown, set by LoadView: 11 on tablets and 5 otherwise, plus one
        /// in portrait, giving 12, 11, 6 or 5.
        /// </summary>
        private int numRecentTableaus;

        /// <summary>
        /// Number of quick slots the assignment dialog can offer: 6 on tablets, 2 otherwise.
        /// </summary>
        private int MaxNumQuickTableaus
        {
            get
            {
                return ! Helpers.isTablet() ? 2 : 6;
            }
        }

        /// <summary>
        /// Reads both mode extras before anything uses them. The custom title feature is requested
        /// here because Android only accepts window feature requests before SetContentView, which
        /// first runs from LoadView in OnResume.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _actionOpenTableauConfig = Intent.GetBooleanExtra("actionOpenTableauConfig", false);
            _quickConfigOnly = Intent.GetBooleanExtra("quickConfigOnly", false);
            CurrentRootTouchView = this;
            if (_quickConfigOnly || _actionOpenTableauConfig)
            {
                RequestWindowFeature(WindowFeatures.LeftIcon | WindowFeatures.CustomTitle);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Rebuilds the layout only on the first resume or after a rotation change, so
            // returning to the screen keeps the current views.
            if ( ! IsCreated || _currentRotation != WindowManager.DefaultDisplay.Rotation)
            {
                LoadView();
            }

            // Skipped once after OpenWebTableau, so coming back from the web view keeps the
            // current group and list.
            if ( ! _noReload)
            {
                _tgs = DataServiceLayer.HasTableauVisualization()
                    ? DataServiceLayer.GetTableaus() : null;

                if (_tgs != null)
                {
                    // Groups and, within each group, tableaus are sorted in place with the
                    // comparers, so list rows appear in that order.
                    Array.Sort(_tgs, new TableauGroupInfoComparer());
                    foreach (TableauGroupInfo t in _tgs)
                    {
                        Array.Sort(t.Tableaus, new TableauInfoComparer());
                    }
                }

                // Stays inside the previously opened group if it still exists after the reload.
                // Otherwise it falls back to the group list, which clears _openTableauGroup.
                if (_openTableauGroup != null && LoadTableauLevel(_openTableauGroup))
                {
                    //_openTableauGroup already setted by LoadTableauLevel
                }
                else
                {
                    LoadTableauGroupsLevel(); //_openTableauGroup already setted by LoadTableauGroupsLevel
                }
            }

            // The recent strip is refreshed even when _noReload is set, so a tableau just opened
            // shows first after returning from the web view.
            _recentUris.Clear();
            foreach (TableauUri s in GlobalSettings.GetRecentTableauUris(DataServiceLayer.GetCurrentUserCustomData()))
            {
                _recentUris.Add(s);
            }

            LoadViewRecentTableaus();

            if (_tgs == null)
            {
                Toast.MakeText(this, GetString(Resource.String.GENERAL_VALUE_NOTABLUEROLE), ToastLength.Long).Show();
            }

            // Marks the first resume as done for AllowSyncPendingNotifications and for the
            // LoadView check above.
            _isFirstOpen = false;
            IsCreated = true;
            _noReload = false;
        }

        /// <summary>
        /// ConfigChanges.Orientation on the Activity attribute keeps the activity alive across
        /// rotation, so the layout for the new rotation is built here and the recent strip
        /// refilled. LoadView also records the rotation, so the next OnResume does not rebuild it
        /// again.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            LoadView();
            LoadViewRecentTableaus();
        }

        /// <summary>
        /// Both picker modes turn off app exit and push alerts, while letting a child on push
        /// finish this screen.
        /// </summary>
        public override bool AllowAppExit
        {
            get { return ! _quickConfigOnly && ! _actionOpenTableauConfig; }
        }

        public override bool AllowPushAlerts
        {
            get { return ! _quickConfigOnly && ! _actionOpenTableauConfig; }
        }

        public override bool AllowFinishByChildOnPush
        {
            get { return _quickConfigOnly || _actionOpenTableauConfig; }
        }

        public override bool AllowSyncPendingNotifications
        {
            get { return ! _isFirstOpen; }
        }

        protected override bool AllowSwiping
        {
            get
            {
                // Swiping moves between tabs, so only as a tab's child (not as a picker).
                return Parent != null;
            }
        }

        /// <summary>
        /// Rows are resolved by position in _tableItems: a group row opens that group, a tableau
        /// row rebuilds its group\id path from Parent and Text, and the back row returns to the
        /// group list.
        /// </summary>
        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ViewBrowser_TableItem vbt = _tableItems[e.Position];

            switch (vbt.Type)
            {
                case TypeTableauGroups:
                    LoadTableauLevel(vbt.Text);
                    break;
                case TypeTableau:
                    TableauClicked(TableauUri.Parse(vbt.Parent + "\\" + vbt.Text));
                    break;
                case Typeback:
                    LoadTableauGroupsLevel();
                    break;
            }
        }

        /// <summary>
        /// Chooses the landscape or portrait layout from the display rotation and the device's
        /// natural orientation, then wires the title bar, recent slot views and list for that fresh
        /// layout. Portrait adds one recent slot: a tablet shows 12 in portrait and 11 in
        /// landscape, a phone 6 and 5.
        /// </summary>
        private void LoadView()
        {
            SurfaceOrientation currentRotation = WindowManager.DefaultDisplay.Rotation;

            numRecentTableaus = Helpers.isTablet() ? 11 : 5;

            // On devices whose natural orientation is portrait, 90/270 rotations are landscape.
            // On landscape-natural devices, 0/180 are.
            if (Helpers.DeviceDefaultOrientation(this) == Android.Content.Res.Orientation.Portrait)
            {
                if (currentRotation == SurfaceOrientation.Rotation90 || currentRotation == SurfaceOrientation.Rotation270)
                {
                    SetContentView(Resource.Layout.ViewBrowserLandscape);
                }
                else
                {
                    SetContentView(Resource.Layout.ViewBrowserPortrait);
                    numRecentTableaus++;
                }

            }
            else
            {
                if (currentRotation == SurfaceOrientation.Rotation0 || currentRotation == SurfaceOrientation.Rotation180)
                {
                    SetContentView(Resource.Layout.ViewBrowserLandscape);
                }
                else
                {
                    SetContentView(Resource.Layout.ViewBrowserPortrait);
                    numRecentTableaus++;
                }
            }

            this.FindViewById<LinearLayout>(Resource.Id.lockLinearLayout_borderTop).Visibility = ViewStates.Gone;

            // In either picker mode the custom title shows a back control that finishes the screen
            // and a title naming the mode.
            if (_quickConfigOnly || _actionOpenTableauConfig)
            {
                Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.SettingsTableauTitle);

                ImageView imageback = FindViewById<ImageView>(Resource.Id.imageButton_back);
                // Down tints the back icon and plays a click, Up clears the tint and finishes, and
                // Cancel only clears the tint, so a touch dragged away does nothing.
                FindViewById<RelativeLayout>(Resource.Id.linearLayout_back).Touch += (sender, args) =>
                {
                    switch (args.Event.Action)
                    {
                        case MotionEventActions.Down:
                            imageback.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
                            imageback.PlaySoundEffect(SoundEffects.Click);
                            break;
                        case MotionEventActions.Up:
                            imageback.ClearColorFilter();
                            Finish();
                            break;
                        case MotionEventActions.Move:
                            break;
                        case MotionEventActions.Cancel:
                            imageback.ClearColorFilter();
                            break;
                    }
                };

                FindViewById<TextView>(Resource.Id.tVsettingsTableauTitle).Text = (_quickConfigOnly ? GetString(Resource.String.TABLEAUUTIL_TITLE_CONFIGQUICK) : GetString(Resource.String.TABLEAUUTIL_TITLE_CONFIGACTION));
            }

            // For one specific package name, over-scroll effects are turned off on the recent
            // strip and tableau scroll views; the null checks allow layouts without them.
            if(Application.Context.PackageName.Equals("garriren.jalratix.mobile.android"))
            {
                var scrollView = FindViewById<HorizontalScrollView>(Resource.Id.scrollView1);
                if (scrollView != null)
                    scrollView.OverScrollMode = OverScrollMode.Never;

                var scrollViewTableaus = FindViewById<ScrollView>(Resource.Id.scrollViewTableaus);
                if (scrollViewTableaus != null)
                    scrollViewTableaus.OverScrollMode = OverScrollMode.Never;
            }

            // The arrays always hold 12 entries, the largest slot count, whatever
            // numRecentTableaus is.
            _linearLayout_lastusedNo = new LinearLayout[12];
            _lastusedBtNo = new ImageView[12];
            _lastusedTvNo = new TextView[12];
            int i;
            // Slots 1 to numRecentTableaus are looked up by generated resource id names, e.g.
            // button_lastusedNo3, and each button found gets a touch handler.
            for (i = 0; i < numRecentTableaus; i++)
            {
                int j = i + 1;
                string s = "linearLayout_lastusedNo" + j;
                int resID = Resources.GetIdentifier(s, "id", Application.Context.PackageName);
                _linearLayout_lastusedNo[i] = FindViewById<LinearLayout>(resID);

                s = "button_lastusedNo" + j;
                resID = Resources.GetIdentifier(s, "id", Application.Context.PackageName);
                _lastusedBtNo[i] = FindViewById<ImageView>(resID);

                s = "textView_lastusedNo" + j;
                resID = Resources.GetIdentifier(s, "id", Application.Context.PackageName);
                _lastusedTvNo[i] = FindViewById<TextView>(resID);

                if (_lastusedBtNo[i] != null)
                {
                    // Down tints and clicks, Up parses the button's Tag, set by
                    // LoadViewRecentTableaus as group\id, and opens it through TableauClicked, and
                    // Cancel just clears the tint.
                    _lastusedBtNo[i].Touch += (sender, args) =>
                    {
                        ImageView iv = (ImageView)sender;
                        switch (args.Event.Action)
                        {
                            case MotionEventActions.Down:
                                iv.SetColorFilter(Color.LightSlateGray, PorterDuff.Mode.Multiply);
                                iv.PlaySoundEffect(SoundEffects.Click);
                                break;
                            case MotionEventActions.Up:
                                TableauClicked(TableauUri.Parse(iv.Tag.ToString()));
                                iv.ClearColorFilter();
                                break;
                            case MotionEventActions.Move:
                                break;
                            case MotionEventActions.Cancel:
                                iv.ClearColorFilter();
                                break;
                        }
                    };
                }
            }

            // The remaining slots up to 12 are found the same way and hidden, so the layout shows
            // no unused slot; i carries over from the loop above.
            for (int j = i; j < 12; j++)
            {
                int k = j + 1;
                string s = "linearLayout_lastusedNo" + k;
                int resID = Resources.GetIdentifier(s, "id", Application.Context.PackageName);
                _linearLayout_lastusedNo[j] = FindViewById<LinearLayout>(resID);
                _linearLayout_lastusedNo[j].Visibility = ViewStates.Gone;

                s = "button_lastusedNo" + k;
                resID = Resources.GetIdentifier(s, "id", Application.Context.PackageName);
                _lastusedBtNo[j] = FindViewById<ImageView>(resID);
                _lastusedBtNo[j].Visibility = ViewStates.Gone;

                s = "textView_lastusedNo" + k;
                resID = Resources.GetIdentifier(s, "id", Application.Context.PackageName);
                _lastusedTvNo[j] = FindViewById<TextView>(resID);
                _lastusedTvNo[j].Visibility = ViewStates.Gone;
            }

            _tableausOverList = FindViewById<TextView>(Resource.Id.textView_tableausOverList);
            ListView list = FindViewById<ListView>(Resource.Id.listView);
            // A new adapter is bound to the same _tableItems list, so rows survive a layout
            // rebuild.
            _listadapter = new ViewBrowserScreenAdapter(this, _tableItems);
            list.Adapter = _listadapter;
            list.ItemClick += OnListItemClick;

            // Recorded last, so OnResume compares against the rotation this layout was built for.
            _currentRotation = currentRotation;
        }

        /// <summary>
        /// Acts on a chosen tableau according to the screen's mode: quick-slot dialog, StoreAction
        /// hand-off, or opening it in the web view.
        /// </summary>
        private void TableauClicked(TableauUri uri)
        {
            // select tableau 
            if (_quickConfigOnly)
            {
                CustomData customData = DataServiceLayer.GetCurrentUserCustomData();
                List<TableauUri> uris = GlobalSettings.GetQuickTableauUris(customData);

                List<string> list = new List<string>();
                // Offers one entry per stored quick tableau plus one free slot, capped at
                // MaxNumQuickTableaus; e.g. on a phone (cap 2) with one stored, the entries are
                // positions 1 and 2, and position 2 appends.
                for (int i = 0; i <= uris.Count && i < MaxNumQuickTableaus; i++)
                {
                    list.Add(string.Format(GetString(Resource.String.TABLEAUUTIL_BUTTON_REPLACEPOSX), (i + 1)));
                }

                // Erase-all only appears when something is stored; Cancel is always the last item.
                if (uris.Count > 0)
                {
                    list.Add(GetString(Resource.String.TABLEAUUTIL_BUTTON_ERASEALLQT));
                }

                list.Add(GetString(Resource.String.GENERAL_BUTTON_CANCEL));
                string[] alertdialogitems = list.ToArray();

                // Custom dialog title: a heading plus the chosen tableau's path in italics.
                LinearLayout linear = new LinearLayout(Application.Context);
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linear.LayoutParameters = layoutParams;
                linear.Orientation = Orientation.Vertical;

                TextView tvHead = new TextView(Application.Context);
                tvHead.Text = GetString(Resource.String.TABLEAUUTIL_TITLE_MESSAGEQUICK);
                tvHead.SetTextSize(ComplexUnitType.Sp, 22);
                tvHead.Gravity = GravityFlags.Center;

                TextView tvHeadBody = new TextView(Application.Context);
                tvHeadBody.Text = uri.ToString();
                tvHeadBody.Gravity = GravityFlags.Center;
                tvHeadBody.SetTypeface(Typeface.Default, TypefaceStyle.Italic);
                tvHeadBody.SetMinHeight(tvHead.Height);
                tvHeadBody.SetTextSize(ComplexUnitType.Sp, 18);

                linear.AddView(tvHead);
                linear.AddView(tvHeadBody);

                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetCustomTitle(linear);
                builder.SetItems(alertdialogitems, (sender, args) =>
                {
                    // The last item is Cancel and does nothing. Erase-all is recognised by
                    // comparing the item text, and any other index is a slot number.
                    if (args.Which != alertdialogitems.Length - 1)
                    {
                        if (alertdialogitems[args.Which] == GetString(Resource.String.TABLEAUUTIL_BUTTON_ERASEALLQT))
                        {
                            // Clears all quick tableaus, stores the custom data and sends it to
                            // the server; a failed transfer shows an error dialog whose OK button
                            // only dismisses it.
                            GlobalSettings.SetQuickTableauUris(customData, new List<TableauUri>());
                            DataServiceLayer.SetCurrentUserCustomData(customData);
                            if (!DataServiceLayer.TransferCurrentUserCustomDataToServer())
                            {
                                AlertDialog errormessage = new AlertDialog.Builder(this).Create();
                                errormessage.SetTitle(GetString(Resource.String.GENERAL_TITLE_ERROR));
                                errormessage.SetMessage(GetString(Resource.String.GENERAL_MESSAGE_ERROR));
                                errormessage.SetButton(GetString(Resource.String.GENERAL_BUTTON_OK), (s, ev) => 
                                    {                                     
                                    });
                                errormessage.Show();
                            }
                        }
                        else
                        {
                            int number = args.Which;
                            // An index equal to the stored count is the free slot the dialog
                            // offered, so it appends; a lower index replaces that slot.
                            if (number == uris.Count)
                            {
                                uris.Add(uri.Clone());
                            }
                            else
                            {
                                uris[number] = uri.Clone();
                            }

                            // Also marks the tableau as last used and sets fetchFromParent to
                            // false before saving and sending to the server, with the same error
                            // dialog on failure.
                            GlobalSettings.SetQuickTableauUris(customData, uris);
                            GlobalSettings.SetLastTableau(customData, uri);
                            customData.fetchFromParent = false;
                            DataServiceLayer.SetCurrentUserCustomData(customData);
                            if (!DataServiceLayer.TransferCurrentUserCustomDataToServer())
                            {
                                AlertDialog errormessage = new AlertDialog.Builder(this).Create();
                                errormessage.SetTitle(GetString(Resource.String.GENERAL_TITLE_ERROR));
                                errormessage.SetMessage(GetString(Resource.String.GENERAL_MESSAGE_ERROR));
                                errormessage.SetButton(GetString(Resource.String.GENERAL_BUTTON_OK), (s, ev) => 
                                    { 
                                    });
                                errormessage.Show();
                            }
                        }
                    }
                });
                builder.Show();
            }
            else
            {
                if (_actionOpenTableauConfig)
                {
                    // Hands the choice over through the StoreAction singleton (high priority,
                    // open-tableau action with group and id, edit flag set), then closes this
                    // screen.
                    StoreAction.Instance.StorePriority = GetString(Resource.String.EVENTDETAILS_BUTTON_PR_HIGH);
                    StoreAction.Instance.StoreMonitoringActionOpenTableau = true;
                    StoreAction.Instance.StoreMonitoringActionOpenView = false;
                    StoreAction.Instance.StoreMonitoringActionOpenUrl = false;
                    StoreAction.Instance.StoreTableauGroup = uri.TableauGroupName;
                    StoreAction.Instance.StoreTableauId = uri.TableauId;
                    StoreAction.Instance.StoreEditAction = true;

                    Finish();
                }
                else
                {
                    OpenWebTableau(uri);
                }
            }
        }

        /// <summary>
        /// Fills each shown recent slot from _recentUris in order; URIs beyond numRecentTableaus
        /// are not shown and slots without a URI are hidden. LoadView must have run first so the
        /// slot arrays match numRecentTableaus.
        /// </summary>
        private void LoadViewRecentTableaus()
        {
            IEnumerator<TableauUri> enumerator = _recentUris.GetEnumerator();
            for (int i = 0; i < numRecentTableaus; i++)
            {
                if (enumerator.MoveNext())
                {
                    _linearLayout_lastusedNo[i].Visibility = ViewStates.Gone;
                    _lastusedTvNo[i].Visibility = ViewStates.Invisible;

                    string text = null, path = null;
                    bool isAppQuick = false;
                    // Looks the URI up in the loaded groups for a display name, a path and whether
                    // it is AppQuick; when _tgs is null or the tableau is not found, label and tag
                    // fall back to the URI's own id and group\id.
                    if (_tgs != null)
                    {
                        foreach (TableauGroupInfo t in _tgs)
                        {
                            if (t.name == enumerator.Current.TableauGroupName)
                            {
                                foreach (TableauInfo s in t.Tableaus)
                                {
                                    if (s.tableauId == enumerator.Current.TableauId)
                                    {
                                        // An empty name falls back to the tableau id for the
                                        // label; the tap path always uses the id.
                                        text = (s.Name != string.Empty ? s.Name : s.tableauId);
                                        path = t.name + "\\" + s.tableauId;
                                        isAppQuick = (s.type == "AppQuick");
                                        break;
                                    }
                                }
                                // Stops at the first matching group once its tableau is found.
                                if (text != null)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    _lastusedTvNo[i].Text = (text != null
                                          ? text : enumerator.Current.TableauId);
                    _lastusedBtNo[i].Tag = (path != null
                                          ? path : enumerator.Current.TableauGroupName + "\\" + enumerator.Current.TableauId);
                    _lastusedBtNo[i].SetImageResource((isAppQuick
                        ? Resource.Drawable.btn_bookmark_blue_selector
                        : Resource.Drawable.btn_bookmark_grayish_selector));
                    // In quick-config mode only AppQuick entries stay visible; otherwise every
                    // filled slot is shown.
                    _lastusedBtNo[i].Visibility = (!_quickConfigOnly || (_quickConfigOnly & isAppQuick)
                        ? ViewStates.Visible : ViewStates.Gone);
                    _linearLayout_lastusedNo[i].Visibility = ViewStates.Visible;
                }
                else
                {
                    _lastusedBtNo[i].Visibility = ViewStates.Gone;
                }
                // The label and container follow the button, so a hidden button leaves no empty
                // slot behind.
                _lastusedTvNo[i].Visibility = _lastusedBtNo[i].Visibility;
                _linearLayout_lastusedNo[i].Visibility = _lastusedBtNo[i].Visibility;
            }
        }

        /// <summary>
        /// Moves the opened tableau to the front of the recent list and saves it: with recent A, B,
        /// C, opening B stores B, A, C and opening D stores D, A, B, C. The stored list is not
        /// trimmed here.
        /// </summary>
        private void OpenWebTableau(TableauUri uri)
        {
            List<TableauUri> recentUris = new List<TableauUri>();
            if (! _recentUris.Contains(uri))
            {
                recentUris.Add(uri.Clone());
            }
            else
            {
                _recentUris.Remove(uri);
                recentUris.Add(uri.Clone());
            }
            recentUris.AddRange(_recentUris);
            CustomData customData = DataServiceLayer.GetCurrentUserCustomData();
            GlobalSettings.SetRecentTableauUris(customData, recentUris);
            GlobalSettings.SetLastTableau(customData, uri);
            customData.fetchFromParent = false;
            DataServiceLayer.SetCurrentUserCustomData(customData);
            // The server is updated only when the custom data reports a change.
            if ( DataServiceLayer.HasCurrentUserCustomDataChange() )
            {
                DataServiceLayer.TransferCurrentUserCustomDataToServer();
            }
            // The control page URL is the server's absolute URI plus control.aspx, with the group
            // name and tableau id escaped as the proj and ui query values.
            string openUri = String.Format("{0}control.aspx?proj={1}&ui={2}", DataServiceLayer.ServerUri.AbsoluteUri, Uri.EscapeDataString(uri.TableauGroupName), Uri.EscapeDataString(uri.TableauId));

            _noReload = true; //Avoid endless recursion, causalted by child returning to this activity
            AppDelegate.OpenWebView(this, openUri);
        }

        /// <summary>
        /// Shows the group list: a group is listed when it has at least one tableau, or, in
        /// quick-config mode, at least one AppQuick tableau. Clearing _openTableauGroup at the end
        /// tells OnResume and the Back key that the group level is shown.
        /// </summary>
        private void LoadTableauGroupsLevel()
        {
            _tableausOverList.Text = GetString(Resource.String.TABLEAUUTIL_TEXTINFO_SELECTT);

            _tableItems.Clear();
            if( _tgs != null )
            {
                var foundQt = false;
                bool addGroup;
                foreach (TableauGroupInfo t in _tgs)
                {
                    // only show lock tableau groups, which contains at last one visualization
                    addGroup = false;
                    foreach (TableauInfo s in t.Tableaus)
                    {
                        // foundQt only matters in quick-config mode, where the loop breaks on the
                        // first AppQuick tableau, so it is set whenever any group has one.
                        var isAppQuick = (s.type == "AppQuick");
                        if (isAppQuick)
                        {
                            foundQt = true;
                        }

                        if (!_quickConfigOnly || isAppQuick)
                        {
                            addGroup = true;
                            break;
                        }
                    }

                    if (addGroup)
                        _tableItems.Add(new ViewBrowser_TableItem { ImageResource = GetDrawable(Resource.Drawable.icon_folder_generic_selector), Text = t.name, Type = TypeTableauGroups });
                }

                if (_quickConfigOnly && !foundQt)  // At least one AppQuick tableau is needed
                {
                    // With no AppQuick tableau anywhere, a dialog that cannot be cancelled
                    // explains this, and its OK finishes the screen.
                    var noqtmessage = new AlertDialog.Builder(this).Create();
                    noqtmessage.SetCancelable(false);
                    noqtmessage.SetCanceledOnTouchOutside(false);
                    noqtmessage.SetTitle(GetString(Resource.String.TABLEAUUTIL_MESSAGE_NOQUICKT));
                    noqtmessage.SetMessage(GetString(Resource.String.TABLEAUUTIL_MESSAGE_NOQUICKTX));
                    noqtmessage.SetButton(GetString(Resource.String.GENERAL_BUTTON_OK), (s, ev) =>
                    {
                        Finish();
                    });
                    noqtmessage.Show();
                }
            }
            // _tableItems was cleared above, so with _tgs null the list ends up empty.
            _listadapter.NotifyDataSetChanged();
            _openTableauGroup = null;
        }

        /// <summary>
        /// Shows one group's tableaus and returns true; returns false without changing anything
        /// when groups are loaded but none has that name. With _tgs null it still switches, showing
        /// only the back row, and returns true.
        /// </summary>
        private bool LoadTableauLevel(string tableaugroup)
        {
            TableauGroupInfo tg = null;
            if (_tgs != null)
            {
                foreach (TableauGroupInfo t in _tgs)
                {
                    if (t.name == tableaugroup)
                    {
                        tg = t;
                        break;
                    }
                }
                if (tg == null)
                {
                    return false;
                }
            }

            _tableausOverList.Text = tableaugroup;

            _tableItems.Clear();
            // The back row is always at position 0, ahead of the tableaus.
            _tableItems.Add(new ViewBrowser_TableItem { Text = GetString(Resource.String.TABLEAUUTIL_BUTTON_BTOPER), Type = Typeback});
            if (tg != null)
            {
                foreach (TableauInfo s in tg.Tableaus)
                {
                    if (s.type == "AppQuick" || !_quickConfigOnly) // tableau is a quicklock or tableau is not needed to be a quicklock
                    {
                        // Each row keeps the tableau id as Text, its type as Info (the adapter
                        // tints AppQuick) and the group as Parent, which OnListItemClick joins
                        // into the path.
                        _tableItems.Add(new ViewBrowser_TableItem { ImageResource = (s.type == "AppQuick" ? GetDrawable(Resource.Drawable.silverish_tableau_64) : GetDrawable(Resource.Drawable.grayish_tableau_64)), Text = s.tableauId, Info = s.type, Type = TypeTableau, Parent = tg.name });
                    }
                }
            }
            _listadapter.NotifyDataSetChanged();
            _openTableauGroup = tableaugroup;
            return true;
        }

        /// <summary>
        /// Menu switches the navigation controller to the Functions tab. Back inside a group goes
        /// up to the group list on key release; any other key, or Back at group level, goes to the
        /// base handler.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Menu)
            {
                AppDelegate.CurrentNavigationController.TabHost.SetCurrentTabByTag(TalvevikNavigationController.Tab.Functions.ToString());
                return true;
            }

            if (keyCode == Keycode.Back && _openTableauGroup != null)
            {
                switch (e.Action)
                {
                    case KeyEventActions.Up:
                        LoadTableauGroupsLevel();
                        return true;
                }
            }

            return base.OnKeyUp(keyCode, e);
        }

        /// <summary>
        /// List adapter over the shared _tableItems list; count and items follow that list
        /// directly, and an item's id is its position.
        /// </summary>
        private class ViewBrowserScreenAdapter : BaseAdapter<ViewBrowser_TableItem>
        {
            private readonly List<ViewBrowser_TableItem> _items;

            private readonly Activity _context;

            public ViewBrowserScreenAdapter(Activity context, List<ViewBrowser_TableItem> items)
            {
                _context = context;
                _items = items;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override ViewBrowser_TableItem this[int position]
            {
                get { return _items[position]; }
            }

            public override int Count
            {
                get { return _items.Count; }
            }

            /// <summary>
            /// Recycles row views: a new row inflates the template and keeps its child views in a
            /// ViewBrowser_ViewHolder stored in Tag, and a reused row reads them back. The back row
            /// hides its icon; AppQuick rows get a custom text colour and all others white, set
            /// every time because rows are reused.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                ViewBrowser_ViewHolder holder;

                if (convertView == null)
                {
                    convertView = _context.LayoutInflater.Inflate(Resource.Layout.ViewBrowserLineTemplate, null);

                    holder = new ViewBrowser_ViewHolder
                    {
                        text_Tableau = convertView.FindViewById<TextView>(Resource.Id.textView_item),
                        image_Tableau = convertView.FindViewById<ImageView>(Resource.Id.imageView_item),
                    };

                    convertView.Tag = holder;
                }
                else
                {
                    holder = (ViewBrowser_ViewHolder) convertView.Tag;
                }

                ViewBrowser_TableItem vb = _items[position];
                holder.text_Tableau.Text = vb.Text;
                if (vb.Type == Typeback)
                {
                    holder.image_Tableau.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.image_Tableau.Visibility = ViewStates.Visible;
                    holder.image_Tableau.SetImageDrawable(vb.ImageResource);
                }
                if (vb.Info == "AppQuick")
                {
                    holder.text_Tableau.SetTextColor(Color.Argb(255, 214, 229, 252));
                }
                else
                {
                    holder.text_Tableau.SetTextColor(Color.White);
                }
                return convertView;
            }
        }

        /// <summary>
        /// One list row. Type is one of the three type constants; Parent is set only on tableau
        /// rows, and Info holds the tableau type.
        /// </summary>
        private class ViewBrowser_TableItem
        {
            public string Text { get; set; }
            public string Type { get; set; }
            public string Info { get; set; }
            public string Parent { get; set; }
            public Drawable ImageResource { get; set; }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag, which takes a Java object
        /// in Xamarin.Android.
        /// </summary>
        private class ViewBrowser_ViewHolder : Java.Lang.Object
        {
            public TextView text_Tableau { get; set; }
            public ImageView image_Tableau { get; set; }
        }
    }
}
