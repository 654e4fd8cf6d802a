/*
 * Hosts the app's main tab screen: six quick tabs for tableaus, a browser tab and a functions tab,
 * all inside a horizontally scrolling strip. OnCreate builds all eight tabs and hides the quick
 * ones. UpdateQuickTabs then shows and titles those listed in the user's custom data, and
 * OpenInitialTab picks the starting tab from intent extras or the last tableau. The selected tab
 * index is saved to the "tabhost" preferences on pause and read back on resume. While resumed, the
 * activity is registered on the application object, and data layer callbacks are forwarded to
 * CurrentView.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Content.PM;

using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.Controls;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	[Activity (ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation,Theme = "@style/CustomTheme")]
	public class TalvevikNavigationController : TabActivity, IDataLayerServiceDelegate, TabHost.IOnTabChangeListener
	{
		/// <summary>
		/// Each value equals the tab's position in the order tabs are added, and its name is the
		/// tab tag. UpdateQuickTabs casts an index to Tab, and OpenInitialTab builds "Quick" plus a
		/// number, so names and order must stay aligned.
		/// </summary>
		public enum Tab
		{
			Quick1 = 0,
			Quick2 = 1,
			Quick3 = 2,
			Quick4 = 3,
			Quick5 = 4,
			Quick6 = 5,
			Browser = 6,
			Functions = 7
		}

		private HorizontalScrollView _horizontalScrollView;
		/// <summary>
		/// Index of the selected tab. OnTabChanged updates it, OnPause persists it and OnResume
		/// reloads it.
		/// </summary>
		private int _currentTab;
		private CustomBadgeView _badge;

		/// <summary>
		/// Delegate callbacks are forwarded here; a non-null value that does not implement
		/// IDataLayerServiceDelegate makes the forwarding cast throw.
		/// </summary>
		public Activity CurrentView { get; set; }

		public string TabHostTag { get; set; }

		public string TabHostLabel { get; set; }

		protected override void OnCreate (Bundle bundle)
        {
			base.OnCreate(bundle);

            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
            {
				Window.AddFlags (WindowManagerFlags.KeepScreenOn);
			}

			AppDelegate appDelegate = (AppDelegate)this.Application;

            // Window features must be requested before SetContentView, otherwise Android throws.
            this.RequestWindowFeature(WindowFeatures.NoTitle);

            this.SetContentView(Resource.Layout.TabHostLayout);
			_horizontalScrollView = FindViewById<HorizontalScrollView>(Resource.Id.horizontalScrollView);

			bool isFirstStart = this.Intent.GetBooleanExtra("isFirstStart", false);

			// Tableaus
			List<TableauUri> quicks = GlobalSettings.GetQuickTableauUris(appDelegate.DataServiceLayer.GetCurrentUserCustomData());
		
            // Quick tabs start with an empty title and no extras; UpdateQuickTabs sets their
            // titles and tableaus later.
            CreateTab(typeof(ViewTalvevikControl), Tab.Quick1, "", Resource.Drawable.tab_jalratix, null);
            CreateTab(typeof(ViewTalvevikControl), Tab.Quick2, "", Resource.Drawable.tab_jalratix, null);
            CreateTab(typeof(ViewTalvevikControl), Tab.Quick3, "", Resource.Drawable.tab_jalratix, null);
            CreateTab(typeof(ViewTalvevikControl), Tab.Quick4, "", Resource.Drawable.tab_jalratix, null);
            CreateTab(typeof(ViewTalvevikControl), Tab.Quick5, "", Resource.Drawable.tab_jalratix, null);
            CreateTab(typeof(ViewTalvevikControl), Tab.Quick6, "", Resource.Drawable.tab_jalratix, null);
            // All six quick tab indicators start hidden, and UpdateQuickTabs decides which ones
            // become visible.
            for (int i = 0; i < 6; i++)
                TabHost.TabWidget.GetChildAt(i).Visibility = ViewStates.Gone;
            CreateTab(typeof(ViewBrowser), Tab.Browser, GetString(Resource.String.TalvevikTab_Configuration), Resource.Drawable.tab_configuration, new Bundle());

            Bundle functionsBundle = new Bundle();
            // The functions tab asks for quick configuration only on a first start with no quick
            // tableaus configured.
            functionsBundle.PutBoolean("askQuickConfig", isFirstStart && quicks.Count == 0);

            CreateTab(typeof(ViewTalvevikJalratixFunctions), Tab.Functions, GetString(Resource.String.JumpTo_Title), Resource.Drawable.tab_jumpto, functionsBundle);

			// Selecting every tab by tag starts each tab's activity, so
			// LocalActivityManager.GetActivity can return them in UpdateQuickTabs and
			// OpenInitialTab. The change listener is not set yet, so OnTabChanged does not fire
			// here.
			for(int i = 0; i < 8; i++)
				TabHost.SetCurrentTabByTag(((Tab)i).ToString());
            
            // The badge is attached to the functions tab by its index.
            _badge = new CustomBadgeView(this, TabHost.TabWidget, (int)Tab.Functions);
            _badge.SetBadgeWithBorder(true);
            _badge.SetBadgeBackgroundWithShining(true);
            _badge.SetBadgeScaleFactor(0.8f);
            _badge.SetBadgeMargin(18,0);
            UpdateQuickTabs();

			DisplayMetrics displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;

			// quickWidth is a quarter of the screen's short side, taken as width in portrait and
			// height in landscape. A 1080x1920 screen gives 270 in either orientation, so each tab
			// shows four tabs' worth of width.
			int quickWidth;
            if (this.GetDisplayOrientation() == Android.Content.Res.Orientation.Portrait)
                quickWidth = displayMetrics.WidthPixels / 4;
			else
                quickWidth = displayMetrics.HeightPixels / 4;

            for (int i = 0; i < TabHost.TabWidget.ChildCount; i++)
            {
                TabHost.TabWidget.GetChildAt(i).LayoutParameters.Width = quickWidth;
                // Extra styling applies only when the app's package name equals this value.
                if (Android.App.Application.Context.PackageName.Equals("garriren.jalratix.mobile.android"))
                {
                    TabHost.TabWidget.GetChildAt(i).SetBackgroundResource(Resource.Drawable.tab_indicator_with_farbe);
                    int height = TabHost.TabWidget.GetChildAt(i).LayoutParameters.Height;

                    View textView = TabHost.TabWidget.GetChildAt(i).FindViewById<TextView>(Android.Resource.Id.Title);
                    ImageView iconView = TabHost.TabWidget.GetChildAt(i).FindViewById<ImageView>(Android.Resource.Id.Icon);

                    // The casts assume the tab indicator's title and icon sit in a RelativeLayout,
                    // otherwise an InvalidCastException is thrown.
                    RelativeLayout.LayoutParams textlayoutParams = (RelativeLayout.LayoutParams)textView.LayoutParameters;
                    textlayoutParams.AddRule(LayoutRules.AlignParentBottom); // Allineato in basso
                    // With a tab height of 150 the text gets 60 and the icon 100. With quickWidth
                    // 270 each side margin is 18.
                    textlayoutParams.Height = height * 2 / 5; // il 40% dell'altezza del tab
                    textlayoutParams.LeftMargin = (quickWidth / 15);
                    textlayoutParams.RightMargin = (quickWidth / 15);
                    textView.LayoutParameters = textlayoutParams;

                    RelativeLayout.LayoutParams iconlayoutParams = (RelativeLayout.LayoutParams)iconView.LayoutParameters;
                    iconlayoutParams.AddRule(LayoutRules.AlignParentTop); // Allineato in alto
                    iconlayoutParams.Height = height * 2 / 3;
                    iconView.LayoutParameters = iconlayoutParams;
                    

                    // The strip settings belong to the whole widget, so repeating them for each
                    // tab has the same effect as setting them once.
                    TabHost.TabWidget.StripEnabled = true;
                    TabHost.TabWidget.SetRightStripDrawable(Resource.Drawable.tab_strip);
                    TabHost.TabWidget.SetLeftStripDrawable(Resource.Drawable.tab_strip);
                }
            }

            string openViewName = this.Intent.GetStringExtra("PushNote_Open_View_Name");
            string openUrl = this.Intent.GetStringExtra("PushNote_Open_Url");
            // The initial tab is chosen in create mode. The listener is registered afterwards, so
            // switches made during setup do not reach OnTabChanged.
            OpenInitialTab(isFirstStart,openViewName,openUrl,true);
            TabHost.SetOnTabChangedListener(this);	
		}

        protected override void OnResume ()
        {
			base.OnResume();
			
            // Restores the last saved tab index, defaulting to 0. The badge is refreshed because
            // notifications may have been read or received while paused.
            _currentTab = GetSharedPreferences("tabhost", FileCreationMode.Private).GetInt("currentTab", 0);
            ((AppDelegate)this.Application).CurrentNavigationController = this;
            UpdateBadge();

        }

	    protected override void OnPause ()
    	{
			base.OnPause();
			// Commit writes the index synchronously before the activity is paused.
			GetSharedPreferences("tabhost", FileCreationMode.Private).Edit().PutInt("currentTab", _currentTab).Commit();
		}
	
		protected override void OnDestroy ()
		{
			base.OnDestroy();
			((AppDelegate)this.Application).CurrentNavigationController = null;
		}
	
		public void OnTabChanged(string tabId)
		{
			// Indices above 4 (Quick6, Browser, Functions) scroll the strip to its right end, and
			// the rest to its left end. Post defers the scroll until the view has been laid out.
			_currentTab = TabHost.CurrentTab;
			Tab tab = (Tab)Enum.Parse(typeof(Tab),tabId);
			if (_currentTab > 4) {
				_horizontalScrollView.Post(delegate{ _horizontalScrollView.FullScroll(FocusSearchDirection.Right); });
			} else {
				_horizontalScrollView.Post(delegate{ _horizontalScrollView.FullScroll(FocusSearchDirection.Left); });
			}
		}

		private Animation InFromRightAnimation()
		{
			// The view slides in from one full parent width to the right; the other three builders
			// use the same pattern with other start and end offsets.
			Animation inFromRight = new TranslateAnimation(Dimension.RelativeToParent, +1.0f, Dimension.RelativeToParent, 0.0f, Dimension.RelativeToParent, 0.0f, Dimension.RelativeToParent, 0.0f);
			return SetProperties(inFromRight);
		}

		private Animation OutToRightAnimation()
		{
			Animation outToRight = new TranslateAnimation( Dimension.RelativeToParent, 0.0f, Dimension.RelativeToParent, +1.0f, Dimension.RelativeToParent, 0.0f, Dimension.RelativeToParent, 0.0f);
			return SetProperties(outToRight);
		}

		private Animation InFromLeftAnimation()
		{
			Animation inFromLeft = new TranslateAnimation(Dimension.RelativeToParent, -1.0f, Dimension.RelativeToParent, 0.0f, Dimension.RelativeToParent, 0.0f, Dimension.RelativeToParent, 0.0f);
			return SetProperties(inFromLeft);
		}

		private Animation OutToLeftAnimation()
		{
			Animation outToLeft = new TranslateAnimation (Dimension.RelativeToParent, 0.0f, Dimension.RelativeToParent, -1.0f, Dimension.RelativeToParent, 0.0f,Dimension.RelativeToParent, 0.0f);
			return SetProperties(outToLeft);
		}

		private Animation SetProperties(Animation animation)
		{
			// Sets 240 ms with an accelerating curve on the passed instance, which is also
			// returned.
			animation.Duration = 240;
			animation.Interpolator = new AccelerateInterpolator();
			return animation;
		}

		private void CreateTab(Type activityType, Tab tab, string title, int drawableId, Bundle extras) 
		{
			Intent intent = new Intent (this, activityType);
			if (extras != null) {
				intent.PutExtras (extras);
			}
			// The tab tag is the enum name, and a null extras bundle adds no extras to the intent.
			TabHost.TabSpec spec = TabHost.NewTabSpec (tab.ToString ());
			Drawable drawable = this.GetDrawable (drawableId);
			spec.SetIndicator (title, drawable);
			spec.SetContent (intent);
			TabHost.AddTab (spec);
		}

		public void OpenInitialTab(bool isInitialTalvevikJalratixUrlSetup, string openViewName, string openUrl, bool isCreate = false)
		{
			AppDelegate appDelegate = (AppDelegate)this.Application;

			DataServiceLayer dsl = appDelegate.DataServiceLayer;

			var quicks = GlobalSettings.GetQuickTableauUris (dsl.GetCurrentUserCustomData ());
			var lastTableau = GlobalSettings.GetLastTableau (dsl.GetCurrentUserCustomData());

			// 7 acts as a "not found" marker when looking up the last tableau among the quick
			// tableaus.
			int activeTab = 7;	
			// Priority order: a "Tableaus" view or a URL at creation opens Browser. Otherwise a
			// first start or any view name routes to Functions. Otherwise, only at creation, the
			// last tableau is restored. In any other case the current tab stays.
			if (openViewName == "Tableaus" || (isCreate && !string.IsNullOrEmpty(openUrl)))
				TabHost.SetCurrentTabByTag(Tab.Browser.ToString());
            else if (isInitialTalvevikJalratixUrlSetup || !string.IsNullOrEmpty(openViewName))
			{
				((ViewTalvevikJalratixFunctions)LocalActivityManager.GetActivity(Tab.Functions.ToString())).Intent.PutExtra("PushNote_Open_View_Name", openViewName);
				
				var currentActivity = appDelegate.CurrentActivity;
				// If Functions is already showing as the current activity, switching tabs would
				// change nothing, so the extras are processed directly.
				if (TabHost.CurrentTabTag == Tab.Functions.ToString() && currentActivity != null && currentActivity is ViewTalvevikJalratixFunctions)
				{
					((ViewTalvevikJalratixFunctions)currentActivity).ProcessPushNotificationExtras ();
				}
				else
				{
					TabHost.SetCurrentTabByTag (Tab.Functions.ToString());
				}
			}
			else if (isCreate)
			{
				if (lastTableau != null && quicks.Count > 0)
				{
					for (int i = 0; i < quicks.Count; i++)
					{
						// The loop does not break, so the last matching index wins.
						if (lastTableau.TableauGroupName == quicks.ElementAt(i).TableauGroupName && lastTableau.TableauId == quicks.ElementAt(i).TableauId)
							activeTab = i;
					}
					// A match at index 2 becomes 3 and selects "Quick3". An unmatched 7 falls
					// through to opening the tableau as a web page instead.
					if (activeTab <= 5) 
					{
						activeTab++;
						TabHost.SetCurrentTabByTag("Quick" + activeTab.ToString());
					} 
					else 
					{
						// The group name and id are escaped so they form valid query values.
						var url = string.Format ("{0}control.aspx?proj={1}&ui={2}", dsl.ServerUri.AbsoluteUri, Uri.EscapeDataString(lastTableau.TableauGroupName), Uri.EscapeDataString(lastTableau.TableauId));
						try 
						{
							// Any exception from opening the page is swallowed, so the current tab
							// stays as it is.
							AppDelegate.OpenWebView (this, url);
						} 
						catch (Exception){}
					}
				}
				else
                    TabHost.SetCurrentTabByTag((quicks.Count > 0 ? Tab.Quick1 : Tab.Browser).ToString());
				
			}

			// Browser and Functions sit at the right end of the strip, so the strip is scrolled
			// there to keep them in view.
			if (TabHost.CurrentTabTag == Tab.Browser.ToString () || TabHost.CurrentTabTag == Tab.Functions.ToString()) 
				_horizontalScrollView.Post(delegate{ _horizontalScrollView.FullScroll(FocusSearchDirection.Right); });

            // A pushed URL is opened in a web view whichever tab was chosen above.
            if (!string.IsNullOrEmpty (openUrl))
            {
                AppDelegate.OpenWebView(this, openUrl);
            }
		}

		private Android.Content.Res.Orientation GetDisplayOrientation()
		{
			// Rotation is relative to the device's natural orientation. On a device whose natural
			// orientation is landscape, 90 or 270 means portrait. On a natural portrait device, 0
			// or 180 means portrait.
			var rotation = this.WindowManager.DefaultDisplay.Rotation;
			if (Helpers.DeviceDefaultOrientation(this) == Android.Content.Res.Orientation.Landscape) 
			{
				if (rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270)
					return Android.Content.Res.Orientation.Portrait;
				return Android.Content.Res.Orientation.Landscape;
			}
			else
			{
				if (rotation == SurfaceOrientation.Rotation0 || rotation == SurfaceOrientation.Rotation180)
					return Android.Content.Res.Orientation.Portrait;
				return Android.Content.Res.Orientation.Landscape;
			}
		}

		public void UpdateBadge()
		{
			// _badge is null until OnCreate has built it.
			if (_badge != null)
			{
				// With 5 stored notifications and 3 read, the badge shows "2". A count of zero or
				// below hides it.
				int unseenNotificationsCount = GlobalSettings.NumPushNotificationsInStore - GlobalSettings.ReadPushNotificationInStore();
				_badge.SetText(unseenNotificationsCount.ToString(), TextView.BufferType.Normal);
                if (unseenNotificationsCount > 0)
                    _badge.Show();
                else
                    _badge.Hide();

            }
		}

        public void UpdateQuickTabs()
        {
            List<ViewTalvevikControl> newActivitiesList = new List<ViewTalvevikControl>();
            int i = 0;
            bool first = false;
            var newQuicks = GlobalSettings.GetQuickTableauUris(((AppDelegate)this.Application).DataServiceLayer.GetCurrentUserCustomData());
            // The position in the quick list maps to the tab index, so entry i fills Quick(i+1).
            foreach (var newQuick in newQuicks)
            {
                var tabView = TabHost.TabWidget.GetChildAt(i);
                ViewTalvevikControl view;
                if (i >= newActivitiesList.Count)
                {
                    view = (ViewTalvevikControl)LocalActivityManager.GetActivity(((Tab)i).ToString());
                }
                else
                {
                    view = newActivitiesList[i];
                }
                // A tab is only reopened and retitled when its tableau differs from the new one.
                // Unchanged tabs keep their current visibility.
                if (view.TableauUri == null || !view.TableauUri.Equals(newQuick))
                {
                    view.OpenTableau(newQuick);
                    // From the third entry on, first becomes true on non-tablets. Phones therefore
                    // show at most two quick tabs, while tablets show all of them.
                    if (i > 1)
                        first = !Helpers.isTablet();
                    tabView.Visibility = first ? ViewStates.Gone : ViewStates.Visible;
                    view.Title = newQuick.TableauId;
                    // Uses the platform title view when the indicator has one, otherwise the app's
                    // own title view.
                    if (tabView.FindViewById<TextView>(Android.Resource.Id.Title) != null)
                        tabView.FindViewById<TextView>(Android.Resource.Id.Title).Text = newQuick.TableauId;
                    else
                        tabView.FindViewById<TextView>(Resource.Id.title).Text = newQuick.TableauId;
                }
                newActivitiesList.Add(view);
                i++;
            }
            // Quick tabs beyond the number of configured tableaus are hidden, while the others
            // keep the visibility set above.
            for (int j = 0; j < 6; j++)
            {
                var tabView = TabHost.TabWidget.GetChildAt(j);
                tabView.Visibility = j < newQuicks.Count ? tabView.Visibility : ViewStates.Gone;
            }
        }

        #region IDataLayerServiceDelegate implementation

        /// <summary>
        /// Forwarded only when a CurrentView is set; otherwise the callback is dropped.
        /// </summary>
        public void LoginStateChanged(bool connectionState,bool allowAutoLogin)
        {
			if (CurrentView != null)
				((IDataLayerServiceDelegate)CurrentView).LoginStateChanged(connectionState,allowAutoLogin);
        }

        public void ErrorOccured (string errorMessage, bool isFatal)
		{
			if (CurrentView != null)
				((IDataLayerServiceDelegate)CurrentView).ErrorOccured(errorMessage,isFatal);
		}

		#endregion
	}
}
