/*
 * Shows the stored push device tokens in a list and lets the user clear the whole store. On each
 * resume and each long press, _tableItems is rebuilt as a header row, one row per stored
 * identifier with its token and last registration time, and a footer with the count. The adapter
 * is then notified on the UI thread. A long press toggles the trash menu, and releasing on that
 * menu sets the store to null and rebuilds the list. The nested adapter chooses a header, footer
 * or two-text cell from whichever text an item carries.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	[Activity (Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ViewTalvevikPushIdentifierInStore : TalvevikActivity
	{
		/// <summary>
		/// The adapter is given this same list instance, so clearing and refilling it here changes
		/// what the list shows once NotifyDataSetChanged runs.
		/// </summary>
		private List<ViewTalvevikPushIdentifierInStore_TableItem> _tableItems = new List<ViewTalvevikPushIdentifierInStore_TableItem> ();
		/// <summary>
		/// Flips on each long press and drives the visibility of the trash menu.
		/// </summary>
		bool _selectorTrash;
		ListView _listView;
		ViewTalvevikPushIdentifierInStoreScreenAdapter _listadapter;
		RelativeLayout _relativeLayout_MenueRight;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// RequestWindowFeature has to come before SetContentView, otherwise Android throws.
			// SetFeatureInt then installs the custom title layout.
			this.RequestWindowFeature (WindowFeatures.CustomTitle);
			this.SetContentView (Resource.Layout.ViewTalvevikJalratixPush);
			this.Window.SetFeatureInt (WindowFeatures.CustomTitle, Resource.Layout.ViewTalvevikTableaus_NavigationBar);

			//schließt die graue Leistemanzeige            
			RelativeLayout relativeLayout_lastone = FindViewById<RelativeLayout> (Resource.Id.RelativeLayout_LightGreyNavigationBar_lastone);
			relativeLayout_lastone.Visibility = ViewStates.Gone;

			// back        
			ImageView imageback = FindViewById<ImageView> (Resource.Id.ImageViewBack);
			RelativeLayout relativeLayout_back = FindViewById<RelativeLayout> (Resource.Id.LinearLayout_Back);
			relativeLayout_back.Touch += (sender, args) => {
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					imageback.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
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


			// trash menü
			ImageView imageView_Trash = FindViewById<ImageView> (Resource.Id.imageView_menue_trash);
			imageView_Trash.SetBackgroundResource (Resource.Drawable.circluar_background);
			_relativeLayout_MenueRight = FindViewById<RelativeLayout> (Resource.Id.RelativeLayout_Menue);
			// Hidden until a long press makes it visible.
			_relativeLayout_MenueRight.Visibility = ViewStates.Invisible;

			_relativeLayout_MenueRight.Touch += (sender, args) => {
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					imageView_Trash.SetColorFilter (Android.Graphics.Color.LightSlateGray, Android.Graphics.PorterDuff.Mode.Multiply);
					imageView_Trash.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:
					// Clears every stored identifier at once, not just the row that was
					// long-pressed.
					DataSource.GlobalSettings.PushDeviceIdentifierStore = null;
					RefreshData ();
					imageView_Trash.ClearColorFilter ();
					break;
				case MotionEventActions.Cancel:
					imageView_Trash.ClearColorFilter ();
					break;					
				}
			};

			// Build the screen            
			var headertext = FindViewById<TextView> (Resource.Id.TextView_Header);          
			headertext.Text = "Registered on GCM";           
            
			_listView = FindViewById<ListView> (Resource.Id.ListView_Main);
			_listadapter = new ViewTalvevikPushIdentifierInStoreScreenAdapter (this, this._tableItems);

			_listView.Adapter = _listadapter;
			_listView.ItemLongClick += LongClick_Selected;            
		}



		protected override void OnResume ()
		{
			base.OnResume ();
			// The list is rebuilt on every resume so it matches the current store.
			this.RefreshData ();
		}

		private void RefreshData ()
		{
			// Row order matters: index 0 is the header and the last index is the footer. For
			// example, two stored tokens give four rows.
			_tableItems.Clear ();
			_tableItems.Add (new ViewTalvevikPushIdentifierInStore_TableItem () { Headertext = "GCM Tokens" });
			foreach (var identifier in DataSource.GlobalSettings.PushDeviceIdentifierStore)
				_tableItems.Add (new ViewTalvevikPushIdentifierInStore_TableItem { Firsttext = identifier.DeviceToken, Secondtext = identifier.LastGCMRegistered.ToString () });
			_tableItems.Add (new ViewTalvevikPushIdentifierInStore_TableItem{ Footertext = string.Format ("Registered on GCM {0}", DataSource.GlobalSettings.PushDeviceIdentifierStore.Length) });
			// The adapter is always notified through the UI thread.
			this.AppDelegate.RunOnUiThreadAsync (() => {
				_listadapter.NotifyDataSetChanged ();
			});
		}

		private void LongClick_Selected (object sender, AdapterView.ItemLongClickEventArgs e)
		{
			var tableItem = _tableItems [e.Position];
			// Any row, including the header or footer, toggles the menu; the pressed position
			// plays no part in the toggle.
			_selectorTrash = !_selectorTrash;
			//Löschknopf... Einblenden wenn eine zell selektiert ist.
			_relativeLayout_MenueRight.Visibility = _selectorTrash ? ViewStates.Visible : ViewStates.Invisible;           
			RefreshData ();
		}

		#region Overrides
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
        
        #region Subclasses


		/// <summary>
		/// Reads straight from the list passed in by the activity. Positions map directly to
		/// indices of that list.
		/// </summary>
		private class ViewTalvevikPushIdentifierInStoreScreenAdapter : BaseAdapter<ViewTalvevikPushIdentifierInStore_TableItem>
		{
			List<ViewTalvevikPushIdentifierInStore_TableItem> _items;
			Activity _context;
			public ViewTalvevikPushIdentifierInStoreScreenAdapter (Activity context, List<ViewTalvevikPushIdentifierInStore_TableItem> items)
		    {
		        this._context = context;
		        this._items = items;
		    }

			public override long GetItemId (int position)
			{
				// The row position also serves as the item id.
				return position;
			}		    

			public override ViewTalvevikPushIdentifierInStore_TableItem this [int position] {
				get {
					return _items [position];
				}
			}

			public override int Count {
				get {
					return _items.Count;
				}
			}

		    public override View GetView(int position, View convertView, ViewGroup parent)
		    {       		        
		        // the ScreenTableItem object that will store the 
		        // properties of the ListView items
				ViewTalvevikPushIdentifierInStore_TableItem item = _items [position];
		        // get the reference to the view object being used
		        // to display the list item
				View view = convertView;

				// Daten aufbereiten        


				if (view == null)
				{     					
					view = _context.LayoutInflater.Inflate(Resource.Layout.ViewTalvevikFunctions_TableCell, null);
				}

				// Header takes priority over footer, and footer over text. Each branch inflates
				// its own cell, so the row type always matches the item regardless of any recycled
				// view.
				if (item.Headertext != null) {                    					
					view = _context.LayoutInflater.Inflate (Resource.Layout.ViewTalvevikFunctions_TableCell_Header, null);

					var text1 = view.FindViewById<TextView> (Resource.Id.TextView_Header);
					text1.Text = item.Headertext;
					view.Click += null;
				} else if (item.Footertext != null) {
					view = _context.LayoutInflater.Inflate (Resource.Layout.ViewTalvevikFunctions_TableCell_Footer, null);
					var text1 = view.FindViewById<TextView> (Resource.Id.TextView_Footer);
					text1.Text = item.Footertext;
					view.Click += null;
				} else {
					// Plain rows show the token as the first line and the registration time as the
					// second.
					view = _context.LayoutInflater.Inflate (Resource.Layout.ViewTalvevikFunctions_TableCell, null);

					var text1 = view.FindViewById<TextView> (Resource.Id.TextView_Text1);
					text1.Text = item.Firsttext;
					text1.Selected = true; // auf selected damit das marquee basierte Laufen geht

					var text2 = view.FindViewById<TextView> (Resource.Id.TextView_Text2);
					text2.Text = item.Secondtext;
				}
		       
		        return view;
		    }
		} 

		private class ViewTalvevikPushIdentifierInStore_TableItem
		{
			public string Headertext {
				get;
				set;
			}

			public string Footertext {
				get;
				set;
			}

			public string Firsttext {
				get;
				set;
			}

			public string Secondtext {
				get;
				set;
			}

			public EventHandler SelectedClick {
				get;
				set;
			}
		}

		#endregion

	}
}
