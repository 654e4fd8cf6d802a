/*
 * Shows the stored monitoring actions as a list with one header row, one row per action and one
 * footer row, and lets the user pick, rename or delete an action. RefreshData rebuilds the shared
 * _tableItems list on each resume and after a rename or delete. The adapter reads that same list
 * instance, so it only has to be told the data changed. A tap writes the chosen action and edit
 * flags into the StoreAction singleton and closes the screen. A long tap remembers the row in
 * StoreAction.Instance.EditAMonitoringAction and opens a menu whose handler, listEditItemClicked,
 * reads the menu texts back from _alertdialogitems.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;

namespace talvevik.jalratix.mobile.android.Screensactions
{
	[Activity (
		Theme = "@style/CustomTheme",
		ScreenOrientation = ScreenOrientation.Portrait,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]			
	public class ViewControllerMonitoringDetailsAction : TalvevikActivity
	{
		/// <summary>
		/// Holds header, action and footer rows in display order. The adapter keeps a reference to
		/// this same instance, so the list is cleared and refilled in place; assigning a new list
		/// would leave the adapter showing the old rows.
		/// </summary>
		private List <ViewControllerMonitoringDetailsAction_TableItem> _tableItems = new	List <ViewControllerMonitoringDetailsAction_TableItem>();
		
		private ListView _listView;
		
		private ViewControllerMonitoringDetailsActionScreenAdapter _listadapter;
		
		/// <summary>
		/// Menu texts of the open long-tap dialog; listEditItemClicked maps the tapped index back
		/// to its text through this array.
		/// </summary>
		private String[] _alertdialogitems;
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// Create your application here
			this.RequestWindowFeature (WindowFeatures.CustomTitle);
			
			// Android rejects requesting a window feature once content exists, so the custom title
			// is requested before SetContentView and its layout is installed after it.
			this.SetContentView(Resource.Layout.TALVEVIK_MonitoringDetailsAction);
			
			// Achtung: Trick 17: Ueber die xml-Datei anlegen.
			this.Window.SetFeatureInt(
				WindowFeatures.CustomTitle,
				Resource.Layout.TALVEVIK_TitleBar_Header);
			
			// Set the color 1
			ImageView imageback = FindViewById<ImageView> (Resource.Id.imageBackClickarea);
			// Back area: pressing down tints the arrow and plays a click, lifting closes the
			// screen, and a cancelled gesture only removes the tint.
			FindViewById <RelativeLayout>(Resource.Id.imageBackClick).Touch += (sender, args) =>
			{
				switch (args.Event.Action)
				{
					case MotionEventActions.Down:
						imageback.SetColorFilter (
							Android.Graphics.Color.LightSlateGray,
							PorterDuff.Mode.Multiply);
						imageback.PlaySoundEffect (SoundEffects.Click);
						break;
					case MotionEventActions.Up:
						this.Finish ();
						imageback.ClearColorFilter ();
						break;
					case MotionEventActions.Cancel:
						imageback.ClearColorFilter ();
						break;
					default:
						break;
				}
			};
			TextView title = FindViewById<TextView> (Resource.Id.titleBarText);
			title.Text = /*"Bearbeite die ausgewählte Meldungsdetails"*/
				GetString (Resource.String.action_monitoringDetails);
			
			_listView = FindViewById <ListView> (Resource.Id.MonitoringDetailsActionList);
			// The adapter gets the list object itself, not a copy, so it starts empty; rows appear
			// once RefreshData fills the list during OnResume.
			_listadapter = new ViewControllerMonitoringDetailsActionScreenAdapter (this, this._tableItems);
			
			_listView.Adapter = _listadapter;
			_listView.ItemClick += MonitoringDetailsActionSelect_OnListItemClick;
			_listView.ItemLongClick += MonitoringDetailsActionRemove_OnListItemLongClick;
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
			
			// Rebuilding here picks up changes made while another screen was in front, including
			// which row carries the check mark.
			RefreshData();
		}
		
		private void MonitoringDetailsActionSelect_OnListItemClick (
			object sender,
			AdapterView.ItemClickEventArgs e)
		{
			// Positions count the header row, so position 1 is the first action; header and footer
			// rows take their own taps (GetView), so only action rows reach here.
			ViewControllerMonitoringDetailsAction_TableItem row = this._tableItems [e.Position];
			
			// Marks the stored action as an edit of an existing selection rather than a new one,
			// then puts it both into the in-memory store and the device store.
			StoreAction.Instance.StoreNewAction = false;
			StoreAction.Instance.StoreEditAction = true;
			StoreAction.Instance.StoreHasAction = true;
			
			StoreAction.Instance.StoreAMonitoringAction = row.AMonitoringActionRow;
			StoreAction.Instance.SetDeviceAMonitoringAction2Store (row.AMonitoringActionRow);
			
			// Finish only schedules closing, so the following RefreshData still runs and rebuilds
			// the list.
			this.Finish ();
			RefreshData();
		}
		
		private void MonitoringDetailsActionRemove_OnListItemLongClick (
			object sender,
			AdapterView.ItemLongClickEventArgs e)
		{
			// Position 0 is the header and the last position the footer; their
			// AMonitoringActionRow is null, so the check below ignores long taps on them.
			ViewControllerMonitoringDetailsAction_TableItem row = this._tableItems [e.Position];
			
			if (row.AMonitoringActionRow != null)
			{
				StoreAction.Instance.EditAMonitoringAction = row.AMonitoringActionRow;
				
				List <String> dialogitems = new List <String>();
				// The rename entry is always item 0, and listEditItemClicked relies on that index.
				dialogitems.Add (
					string.Format (
						GetString (
							Resource.String.monitoringRename),
						row.Firsttext));
				
				// Delete is offered only when the row is not the currently selected action; with
				// no selection every action can be deleted. For example, with the action of id 5
				// selected, a long tap on it gives a one-item menu holding only the rename entry.
				if (StoreAction.Instance.StoreAMonitoringAction == null)
				{
					dialogitems.Add (
						/*"Aktion löschen"*/
						GetString (
							Resource.String.monitoringDelete));
				}
				else
				{
					if (!StoreAction.Instance.StoreAMonitoringAction.id.Equals(
	                    row.AMonitoringActionRow.id))
					{
						dialogitems.Add (
							/*"Aktion löschen"*/
							GetString (
								Resource.String.monitoringDelete));
					}
				}
				
				_alertdialogitems = dialogitems.ToArray ();
				
				AlertDialog.Builder builder = new AlertDialog.Builder (
                	this);
				builder.SetTitle (
					/*"Auswahl"*/
					GetString (
						Resource.String.selection));
				builder.SetItems (_alertdialogitems, listEditItemClicked);
				AlertDialog d = builder.Create ();
				// The dialog cannot be cancelled or dismissed by touching outside it, so it only
				// closes when the user chooses an item.
				d.SetCancelable (false);
				d.SetCanceledOnTouchOutside (false);
				d.Show ();
			}
		}
		
		/// <summary>
		/// Handles the long-tap menu. Index 0 opens a rename dialog, and any other index is
		/// compared with the delete text and opens a delete confirmation. Both paths work on
		/// StoreAction.Instance.EditAMonitoringAction, which the long tap set.
		/// </summary>
		void listEditItemClicked (object sender, DialogClickEventArgs args)
		{
			String item = _alertdialogitems [args.Which];
			if (args.Which == 0)
			{
				// Aktion umzubenennen
				AppDelegate del = (talvevik.jalratix.mobile.android.AppDelegate)
					Android.App.Application.Context; 
				
				// Den String 'Aktion "##########" umbenennen' zerlegen
				String name = _alertdialogitems [args.Which].Remove (
					0,
					string.Format (
						GetString (
							Resource.String.monitoringRename),
						string.Empty).Length);
				
				// The name above is recovered by formatting the rename text with an empty name and
				// cutting that many leading characters. For example, "Rename {0}" with "Pump"
				// gives "Rename Pump"; "Rename " has 7 characters, which leaves "Pump". This
				// assumes the placeholder ends the rename text.
				AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
				alertDialog.SetTitle(/*"Aktion umbenennen"*/GetString (
					Resource.String.monitoringDialogRename));
				EditText edittext = new EditText (this);
				edittext.InputType = Android.Text.InputTypes.ClassText;
				edittext.Text = name;
				alertDialog.SetView (edittext);
				alertDialog.Window.SetSoftInputMode (SoftInput.StateVisible);
				// This OK handler does nothing; the real OK logic is attached to the button after
				// Show.
				alertDialog.SetButton(
					/*"OK"*/
					GetString (
						Resource.String.buttonPositiv), 
					(s_al, e_al) =>
				{
					return;
				});
				alertDialog.SetButton2(
					/*"ABBRECHEN"*/
					GetString (
						Resource.String.buttonNegative),
					(s, e) =>
				{
					/* Implementierung ist nach der Instanzierung 
					 * Dialog.SetOnDismissListener(DialogInterface.IOnDismissListener) 
					 * noetig, damit bei ABBRECHEN die Standartaktion, nämlich das Schliessen
					 * des Dialog, nicht verzögert wird. */
				});
				alertDialog.Show();
				// GetButton returns the button only after Show. A handler attached directly to the
				// button keeps the dialog open, so an empty or duplicate name leaves the dialog on
				// screen for another try.
				alertDialog.GetButton((int)DialogButtonType.Positive).Click += delegate(object s, EventArgs e)
				{
					if (!String.IsNullOrEmpty (edittext.Text) &&
					    (StoreAction.Instance.EditAMonitoringAction != null))
					{
						AMonitoringAction[] monitoringActions =
							this.DataServiceLayer.GetMonitoringActions (
								-1);
						if (monitoringActions != null)
						{
							// An unchanged name skips the duplicate check and the save, and just
							// closes the dialog.
							if (!edittext.Text.Equals (
								StoreAction.Instance.EditAMonitoringAction.name))
							{
								// Names must be unique, so a match among all actions returns
								// without closing the dialog. The edited action's stored name
								// differs from the new text here, so it cannot match itself.
								foreach (AMonitoringAction action in monitoringActions) 
									if (action.name == edittext.Text)
										return; // Doppelter Name! Das ist NIE erlaubt!
								
								// The name is changed on the stored object before saving. If
								// saving fails, the object keeps the new name, and the dialog
								// closes without a refresh.
								StoreAction.Instance.EditAMonitoringAction.name = edittext.Text;
								
								// Aktualisiere Arrayliste und DBase
								if (
									del.DataServiceLayer.AddOrReplaceMonitoringAction (
											StoreAction.Instance.EditAMonitoringAction,
											-1))
								{
									StoreAction.Instance.EditAMonitoringAction = null;
									
									// Reread
									this.RefreshData();
								}
							}
							
							alertDialog.Cancel();
						}
					}
				};
			}
			else
			{
				// Aktion loeschen!
				if (item.Equals (
					/*"Aktion löschen"*/
					GetString (
						Resource.String.monitoringDelete)))
				{
					// Frage auf Loeschen
					AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
					alertDialog.SetTitle(/*"Achtung!"*/GetString (Resource.String.attention));
					alertDialog.SetMessage (/*"Soll die Aktion \"xxxxx\" wirklich geloescht werden?"*/
						string.Format (
							GetString (
								Resource.String.monitoringDelete2),
							StoreAction.Instance.EditAMonitoringAction.name));
					alertDialog.SetButton(
						/*"Loeschen"*/
						GetString (
							Resource.String.buttonDelete), 
						(s_al, ev) =>
						{
							// After a successful delete the list is reloaded; when no action is
							// left, the screen closes instead of showing an empty list.
							if (StoreAction.Instance.DeleteAMonitoringAction (
								StoreAction.Instance.EditAMonitoringAction,
								false))
							{
								AMonitoringAction[] actions =
									this.DataServiceLayer.GetMonitoringActions (
									-1);
								if (actions != null)
								{
									Array.Sort (
								       	actions,
								           new DeviceUtils.Comparer.MonitoringActionComparer ());
									
									if (actions.Length > 0)
									{
										// Reread
										this.RefreshData();
									}
									else
										this.Finish ();
								}
							}
							else
							{
								// A failed delete shows a message whose OK button only closes it.
								AlertDialog alert = new AlertDialog.Builder (
									this).Create ();
								alert.SetTitle (
									/*"Achtung!"*/
									GetString (
										Resource.String.attention));
								alert.SetMessage (
									GetString (
										Resource.String.storeActionDeleteError)); // "Aktion konnte NICHT geloescht werden!"
								alert.SetButton (
									/*"OK"*/
									GetString (
										Resource.String.buttonPositiv), 
									(s_al2, eva) =>
								{
									return;
								});
								alert.Show ();
							}
						});
					alertDialog.SetButton2(
						/*"Abbrechen"*/
						GetString (
							Resource.String.buttonCancel),
						(s, ev) =>
					{
						/* Implementierung ist nach der Instanzierung 
						 * Dialog.SetOnDismissListener(DialogInterface.IOnDismissListener) 
						 * noetig, damit bei ABBRECHEN die Standartaktion, nämlich das Schliessen
						 * des Dialog, nicht verzögert wird. */
					});
					alertDialog.Show();
				}
			}
		}
		
		/// <summary>
		/// Loads every action (argument -1), sorts them with MonitoringActionComparer, and rebuilds
		/// _tableItems in place as a header, one row per action and a footer with the count. If
		/// loading returns null, the old rows stay. For example, 3 actions give 5 rows at positions
		/// 0 to 4.
		/// </summary>
		private void RefreshData ()
		{
			AMonitoringAction[] actions =
				this.DataServiceLayer.GetMonitoringActions (
					-1);
			if (actions != null)
			{
				// Sort monitoringActions
				Array.Sort (
					actions,
					new DeviceUtils.Comparer.MonitoringActionComparer ());
				
				this._tableItems.Clear ();
				
				// HEADER *********************
				this._tableItems.Add (new ViewControllerMonitoringDetailsAction_TableItem () {
					Headertext = /*Mitteilungsaktionen*/
						GetString (
							Resource.String.monitoringActions)
				});
				
				// Alle Records Auflisten
				foreach (AMonitoringAction action in actions)
				{
					// A row is marked when its id equals the selected action's id; with no stored
					// selection, no row is marked.
					bool isSelected;
					if (StoreAction.Instance.StoreAMonitoringAction != null)
					{
						if (StoreAction.Instance.StoreAMonitoringAction.id.Equals (
							action.id))
							isSelected = true;
						else
							isSelected = false;
					}
					else
						isSelected = false;
					
					// Unselected rows get a transparent drawable, so the image slot stays blank
					// but keeps its place.
					this._tableItems.Add (new ViewControllerMonitoringDetailsAction_TableItem (){
						Firsttext = action.name,
						Selected = isSelected,
						ImageResource = isSelected ? GetDrawable (Resource.Drawable.check) : GetDrawable (Android.Resource.Color.Transparent),
						AMonitoringActionRow = action
					});
				}
				
				// FOOTER *********************
				this._tableItems.Add (new ViewControllerMonitoringDetailsAction_TableItem (){
					Footertext = String.Format (
						/*"Es wurde(n) 'xx' Aktion(en) geladen."*/
						GetString (
							Resource.String.monitoringActions2),
						actions.Length.ToString ())
				});
				
				// The adapter is notified through the app's UI-thread helper, so the list view
				// redraws from the refilled list.
				this.AppDelegate.RunOnUiThreadAsync (() =>
				{
					_listadapter.NotifyDataSetChanged ();
				});
			}
		}
		
		/// <summary>
		/// This screen reports false for app exit, push alerts and pending-notification sync, and
		/// true only for being finished on an incoming push.
		/// </summary>
		public override bool AllowAppExit
		{
			get
			{
				return false;
			}
		}
		
		#region public override bool AllowPushAlerts 'on = true -> schaltet Pushmeldungen wirklich ein'
		public override bool AllowPushAlerts
		{
			get
			{
				return false;
			}
		}
		#endregion
		
		#region public override bool AllowFinishByChildOnPush 'on = true -> ermöglich Activity zu beenden bei eingehenden Pushmeldungen'
		public override bool AllowFinishByChildOnPush
		{
			get
			{
				return true;
			}
		}
		#endregion
		
		#region public override bool AllowSyncPendingNotifications 'on = true -> ruft Activity eine abzuarbeitende Benachrichtigung auf'
		public override bool AllowSyncPendingNotifications
		{
			get
			{
				return false;
			}
		}
		#endregion
		
		/// <summary>
		/// Row model: the text that is set decides the row kind. A header text wins over a footer
		/// text, and a row with neither is an action row.
		/// </summary>
		private class ViewControllerMonitoringDetailsAction_TableItem
		{
			/// <summary>
			/// The values 0 for header, 1 for footer and 2 for action serve directly as the
			/// adapter's view types, so they must stay below ViewTypeCount of 3.
			/// </summary>
			public int Type
			{
				get
				{
					if (Headertext != null)
						return 0;
					else if (Footertext != null)
						return 1;
					else return 2;
				}
			}
			
			public string Headertext { get; set; }
			
			public string Footertext { get; set; }
			
			public string Firsttext { get; set; }
			
			public bool Selected { get; set; }
			
			public Drawable ImageResource { get; set; }
			
			public AMonitoringAction AMonitoringActionRow { get; set; }
		}
		
		/// <summary>
		/// Caches a row's child views in the view's Tag, which needs a Java object; only the fields
		/// for that row's kind are set.
		/// </summary>
		private class ViewControllerMonitoringDetailsAction_ViewHolder : Java.Lang.Object
		{
			// Header
			public TextView HeaderText { get; set; }

			// Footer
			public TextView FooterText { get; set; }
			
			// Cell1
			public TextView FirstRowText { get; set; }
			
			public ImageView ImageRow { get; set; }
		}
		
		private class ViewControllerMonitoringDetailsActionScreenAdapter : BaseAdapter<ViewControllerMonitoringDetailsAction_TableItem>
		{
			private readonly List <ViewControllerMonitoringDetailsAction_TableItem> _items;
			private readonly Activity _context;
			
			public ViewControllerMonitoringDetailsActionScreenAdapter (
				Activity context,
				List <ViewControllerMonitoringDetailsAction_TableItem> items)
			{
				_context = context;
				_items = items;
			}
			
			public override long GetItemId (int position)
			{
				return position;
			}
			
			public override ViewControllerMonitoringDetailsAction_TableItem this [int position] {
				get { return this._items[position]; }
			}
			
			public override int Count {
				get {
					return this._items.Count;
				}
			}

			public override int ViewTypeCount {
				get {
					// Three layouts match the Type values 0, 1 and 2, so ListView hands a recycled
					// view back only for a row of the same kind.
					return 3;
				}
			}
			
			public override int GetItemViewType (int position)
			{
				return this._items[position].Type;
			}

			/// <summary>
			/// Inflates the layout for the row kind on first use and stores a holder in the Tag. A
			/// recycled view already has the right layout because views are recycled per view type,
			/// so its holder is reused and only the texts and image are set.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
			{	
				int type = GetItemViewType (position);
				ViewControllerMonitoringDetailsAction_ViewHolder holder;
				if (convertView == null)
				{
					switch (type)
					{
						case 0:
							convertView = _context.LayoutInflater.Inflate (
								Resource.Layout.TALVEVIK_MonitoringDetailsAction_RowHeader,
								null);
							holder = new ViewControllerMonitoringDetailsAction_ViewHolder (){
								HeaderText = convertView.FindViewById <TextView> (Resource.Id.MonitoringDetailsActionHeaderText),
							};
							break;
						case 1:
							convertView = _context.LayoutInflater.Inflate (
								Resource.Layout.TALVEVIK_MonitoringDetailsAction_RowFooter,
								null);
							holder = new ViewControllerMonitoringDetailsAction_ViewHolder (){
								FooterText = convertView.FindViewById <TextView> (Resource.Id.MonitoringDetailsActionFooterText),
							};
							break;
						default:
							convertView = _context.LayoutInflater.Inflate (
								Resource.Layout.TALVEVIK_MonitoringDetailsAction_RowSingle,
								null);
							holder = new ViewControllerMonitoringDetailsAction_ViewHolder (){
								FirstRowText = convertView.FindViewById <TextView> (Resource.Id.MonitoringDetailsActionFirstRowText),
								ImageRow = convertView.FindViewById <ImageView> (Resource.Id.MonitoringDetailsActionImage)
							};
							break;
					}
					
					convertView.Tag = holder;
				}
				else
				{
					// Reuse
					holder = (ViewControllerMonitoringDetailsAction_ViewHolder)convertView.Tag;
				}
				
				ViewControllerMonitoringDetailsAction_TableItem t = _items [position];
				
				// Fill in the data:
				switch (type)
				{
					case 0:
						holder.HeaderText.Text = t.Headertext;
						
						convertView.Click += null;
						break;
					case 1:
						holder.FooterText.Text = t.Footertext;
						
						convertView.Click += null;
						break;
					default:
						holder.FirstRowText.Text = t.Firsttext;
						holder.ImageRow.SetImageDrawable (t.ImageResource);
						
						break;
				}
				return convertView;
			}
		}
	}
}
