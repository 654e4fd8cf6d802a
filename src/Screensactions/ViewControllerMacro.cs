/*
 * A screen that lists the server's macro names in a ListView and runs the tapped one. OnResume
 * reloads the names from the data layer into a list the adapter shares, and the adapter's GetView
 * recycles row views through a view holder. A tap shows a progress message, calls ExecuteMacro on
 * a background thread and reports the result in a toast back on the UI thread. SetBackTitleBar
 * fills the custom title bar with a back arrow and is also used by another screen.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// The server's macros by name; a tap runs one and says whether it worked.
	/// </summary>
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.User)]
	public class ViewControllerMacro : TalvevikActivity
	{
		private class ViewControllerMacro_TableItem
		{
			public string Firsttext { get; set; }
		}

		private class ViewControllerMacro_ViewHolder : Java.Lang.Object
		{
			public TextView FirstRowText { get; set; }
		}

		private class ViewControllerMacroScreenAdapter : BaseAdapter<ViewControllerMacro_TableItem>
		{
			private readonly List<ViewControllerMacro_TableItem> _items;
			private readonly Activity _context;

			public ViewControllerMacroScreenAdapter (Activity context, List<ViewControllerMacro_TableItem> items)
			{
				_context = context;
				_items = items;
			}

			public override long GetItemId (int position)
			{
				return position;
			}

			public override ViewControllerMacro_TableItem this [int position] {
				get { return _items [position]; }
			}

			public override int Count {
				get { return _items.Count; }
			}

			/// <summary>
			/// A recycled row keeps its TextView in the Tag, so FindViewById runs only when a row
			/// is first inflated.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				ViewControllerMacro_ViewHolder viewholder;
				if (convertView == null) {
					convertView = _context.LayoutInflater.Inflate (Resource.Layout.ListView_Item_Macro, null);
					viewholder = new ViewControllerMacro_ViewHolder {
						FirstRowText = convertView.FindViewById<TextView> (Resource.Id.text_Firstrow)
					};
					convertView.Tag = viewholder;
				} else {
					viewholder = (ViewControllerMacro_ViewHolder)convertView.Tag;
				}
				viewholder.FirstRowText.Text = _items [position].Firsttext;
				return convertView;
			}
		}

		ViewControllerMacroScreenAdapter _listadapter;
		/// <summary>
		/// Shared with the adapter: refilled in place, then NotifyDataSetChanged.
		/// </summary>
		List<ViewControllerMacro_TableItem> _tableItems = new List<ViewControllerMacro_TableItem> ();

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// The custom title feature must be requested before SetContentView. SetBackTitleBar
			// must run after it, because it sets the title layout through SetFeatureInt.
			RequestWindowFeature (WindowFeatures.CustomTitle);
			SetContentView (Resource.Layout.ViewControllerMacro);
			SetBackTitleBar (this, Resource.String.MacroScreenTitle);

			var listView = FindViewById<ListView> (Resource.Id.ListView_Macro);
			_listadapter = new ViewControllerMacroScreenAdapter (this, _tableItems);
			listView.Adapter = _listadapter;
			listView.ItemClick += Macro_OnListItemClick;
		}

		/// <summary>
		/// Fills the TitleBar custom title (also ViewTalvevikPushNotificationNotAck's): the text, and
		/// the back arrow, which darkens while touched and closes the screen on release.
		/// </summary>
		internal static void SetBackTitleBar (Activity activity, int titleId)
		{
			activity.Window.SetFeatureInt (WindowFeatures.CustomTitle, Resource.Layout.TitleBar);
			var imageback = activity.FindViewById<ImageView> (Resource.Id.backarrow);
			// A touch anywhere on the title container acts as the button: Down darkens the arrow
			// and plays a click, and Up clears the tint and finishes the activity. Move and Cancel
			// only clear the tint, so a finger that moves still closes the screen when lifted,
			// while a cancelled gesture does not.
			activity.FindViewById<RelativeLayout> (Resource.Id.custom_title_container_relative_layout).Touch += (sender, args) => {
				switch (args.Event.Action) {
				case MotionEventActions.Down:
					imageback.SetColorFilter (Color.LightSlateGray, PorterDuff.Mode.Multiply);
					imageback.PlaySoundEffect (SoundEffects.Click);
					break;
				case MotionEventActions.Up:
					imageback.ClearColorFilter ();
					activity.Finish ();
					break;
				case MotionEventActions.Cancel:
				case MotionEventActions.Move:
					imageback.ClearColorFilter ();
					break;
				}
			};
			activity.FindViewById<TextView> (Resource.Id.custom_title).Text = activity.GetString (titleId);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			// Reloading on every resume picks up macros that changed while the screen was away.
			RefreshData ();
		}

		private void RefreshData ()
		{
			// A null list means the server could not be reached; the rows stay as they are.
			var macros = DataServiceLayer.GetMacros ();
			if (macros != null) {
				_tableItems.Clear ();
				foreach (var m in macros) {
					_tableItems.Add (new ViewControllerMacro_TableItem { Firsttext = m.name });
				}
			} else {
				Toast.MakeText (this, GetString (Resource.String.Common_Error_Webserver), ToastLength.Long).Show ();
			}
			// This is called in both cases so the list redraws from _tableItems, which the adapter
			// reads directly.
			_listadapter.NotifyDataSetChanged ();
		}

		private void Macro_OnListItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// The name is read before the thread starts, so a refresh of _tableItems during
			// execution cannot change which name is reported.
			var name = _tableItems [e.Position].Firsttext;
			ShowProgress (GetString (Resource.String.Common_WaitMessage), false);
			new Thread (() => {
				bool success = DataServiceLayer.ExecuteMacro (name);
				RunOnUiThread (() => {
					CancelProgress ();
					// The message resources are format strings that take the macro name as {0}.
					Toast.MakeText (this, string.Format (GetString (success ? Resource.String.MacroExecutedMessage : Resource.String.MacroNotExecutedMessage), name), ToastLength.Long).Show ();
				});
			}).Start ();
		}

		#region implemented abstract members of TalvevikActivity
		public override bool AllowAppExit {
			get { return false; }
		}

		public override bool AllowPushAlerts {
			get { return true; }
		}

		public override bool AllowFinishByChildOnPush {
			get { return true; }
		}

		public override bool AllowSyncPendingNotifications {
			get { return false; }
		}
		#endregion
	}
}
