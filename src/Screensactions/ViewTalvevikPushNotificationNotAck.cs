/*
 * Shows the app's stored push notifications in a list and lets the user open or delete them.
 * OnCreate binds the list view to an adapter that shares the activity's _notes list. RefreshData
 * refills that list from GlobalSettings.PushNotificationStore, both in OnResume and whenever
 * UpdateViewsAfterPushNoteProcessed is called from another thread. A tap marks the notification
 * read and may hand navigation to the tab screen. A long press removes it from the store and then
 * asks AppDelegate to update the views.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using talvevik.jalratix.mobile.android.DataSource;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	/// <summary>
	/// The received notifications of GlobalSettings.PushNotificationStore, newest first, unread
	/// ones marked. A tap opens one as a tapped notification does, a long press removes it.
	/// </summary>
	[Activity (Theme = "@style/CustomTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ViewTalvevikPushNotificationNotAck : TalvevikActivity
	{
		/// <summary>
		/// Kept in convertView.Tag, so a recycled row reuses its three views without calling
		/// FindViewById again.
		/// </summary>
		private class ViewTalvevikPushNotificationNotAck_ViewHolder : Java.Lang.Object
		{
			public TextView FirstRowText { get; set; }
			public TextView SecondRowText { get; set; }
			public ImageView ReadedImage { get; set; }
		}

		/// <summary>
		/// Holds the same List instance as the activity, not a copy, so Count and the indexer
		/// always read the current contents of _notes.
		/// </summary>
		private class ViewTalvevikPushNotificationNotAckScreenAdapter : BaseAdapter<AndroidNotification>
		{
			private readonly List<AndroidNotification> _items;
			private readonly Activity _context;

			public ViewTalvevikPushNotificationNotAckScreenAdapter (Activity context, List<AndroidNotification> items)
			{
				_context = context;
				_items = items;
			}

			public override long GetItemId (int position)
			{
				// The id is just the position, so it names a different notification after each
				// refresh.
				return position;
			}

			public override AndroidNotification this [int position] {
				get { return _items [position]; }
			}

			public override int Count {
				get { return _items.Count; }
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				ViewTalvevikPushNotificationNotAck_ViewHolder viewholder;
				if (convertView == null) {
					convertView = _context.LayoutInflater.Inflate (Resource.Layout.ListView_Item_TalvevikPushNotificationNotAck, null);
					viewholder = new ViewTalvevikPushNotificationNotAck_ViewHolder {
						FirstRowText = convertView.FindViewById<TextView> (Resource.Id.text_Firstrow),
						SecondRowText = convertView.FindViewById<TextView> (Resource.Id.text_Secoundrow),
						ReadedImage = convertView.FindViewById<ImageView> (Resource.Id.imageView_Readed)
					};
					// Every row shows the same icon, so it is set once at inflation; only its
					// visibility changes from row to row.
					viewholder.ReadedImage.SetImageResource (Resource.Drawable.message);
					convertView.Tag = viewholder;
				} else {
					// A recycled row still shows its previous notification until the three fields
					// below are overwritten.
					viewholder = (ViewTalvevikPushNotificationNotAck_ViewHolder)convertView.Tag;
				}
				var note = _items [position];
				viewholder.FirstRowText.Text = note.title;
				viewholder.SecondRowText.Text = note.message;
				// The mark shows only on unread notifications.
				viewholder.ReadedImage.Visibility = note.isread ? ViewStates.Invisible : ViewStates.Visible;
				return convertView;
			}
		}

		ViewTalvevikPushNotificationNotAckScreenAdapter _listadapter;
		/// <summary>
		/// Shared with the adapter: refilled in place, then NotifyDataSetChanged.
		/// </summary>
		List<AndroidNotification> _notes = new List<AndroidNotification> ();

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			RequestWindowFeature (WindowFeatures.CustomTitle);
			SetContentView (Resource.Layout.ViewTalvevikPushNotificationNotAck);
			ViewControllerMacro.SetBackTitleBar (this, Resource.String.ActivitylabelPushNotificationNotAck);

			var listView = FindViewById<ListView> (Resource.Id.listView_TalvevikPushNotificationNotAck);
			_listadapter = new ViewTalvevikPushNotificationNotAckScreenAdapter (this, _notes);
			listView.Adapter = _listadapter;
			listView.ItemClick += Note_OnListItemClick;
			listView.ItemLongClick += Note_OnListItemLongClick;
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			RefreshData ();
		}

		private void RefreshData ()
		{
			_notes.Clear ();
			// Sorted by time, newest first; ties go to the higher id, so of two notes with equal
			// time and ids 5 and 7, note 7 comes first.
			_notes.AddRange (GlobalSettings.PushNotificationStore.Values.OrderByDescending (n => n.time).ThenByDescending (n => n.amonitoringid));
			_listadapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Marks the notification read and, when it has a target, closes this screen and the
		/// monitoring hub (AllowFinishByChildOnPush) and opens the target through the tab
		/// screen's OpenInitialTab, the path a tapped notification takes.
		/// </summary>
		private void Note_OnListItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// e.Position indexes _notes directly, which is valid because the adapter shows this
			// same list in the same order.
			var note = _notes [e.Position];
			// On the UI thread, as sign-in does: OnPushNotificationRead also updates the badges.
			AppDelegate.OnPushNotificationRead (note.amonitoringid);
			AppDelegate.GetPushNotificationTarget (note.actionId, note.eventId, out var viewName, out var viewUrl);
			var navigation = AppDelegate.CurrentNavigationController;
			// Without a target or a navigation controller the screen stays open, but the
			// notification is still marked read.
			if (navigation != null && (!string.IsNullOrEmpty (viewName) || !string.IsNullOrEmpty (viewUrl))) {
				// The result is set before Finish so that it reaches the caller.
				SetResult (Result.Ok);
				Finish ();
				navigation.OpenInitialTab (false, viewName, viewUrl);
			}
		}

		private void Note_OnListItemLongClick (object sender, AdapterView.ItemLongClickEventArgs e)
		{
			var amonitoringid = _notes [e.Position].amonitoringid;
			// Removal goes by amonitoringid rather than by position; _notes itself changes only
			// when the views are refreshed.
			if (!AppDelegate.RemovePushNotificationInStore (new int[] { amonitoringid }, true)) {
				Toast.MakeText (this, GetString (Resource.String.Common_Error_Webserver), ToastLength.Long).Show ();
			}
			// Runs whether or not removal succeeded, so the list always matches the store
			// afterwards.
			AppDelegate.UpdateViewsAfterPushNoteProcessed ();
		}

		/// <summary>
		/// May be called from any thread (AppDelegate, push receiver).
		/// </summary>
		public override void UpdateViewsAfterPushNoteProcessed ()
		{
			// Changes to _notes and the call to NotifyDataSetChanged both happen on the UI thread,
			// where the ListView reads the adapter.
			RunOnUiThread (RefreshData);
		}

		#region Overrides
		public override bool AllowAppExit {
			get { return false; }
		}

		public override bool AllowPushAlerts {
			get { return false; }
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
