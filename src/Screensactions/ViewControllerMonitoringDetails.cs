/*
 * Shows one monitoring rule in an edit mode, a push-setup mode or both, as chosen by the
 * "monitoringedit" and "monitoringpushsetup" intent extras. In edit mode it switches the rule on
 * or off and renames it. Each change sends a clone of the rule to DataServiceLayer and is copied
 * into the shown rule only after the server accepts it. In push-setup mode it edits the action
 * tied to the rule, whose fields live in the shared StoreAction singleton. Each field handler
 * calls NewAction first, so the store holds an action being edited before a child screen opens;
 * OnResume then redraws from the store through RefreshData and UpdateView. Leaving with edits goes
 * through SaveBeforeExit, which sends the store to the server before finishing.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Media;
using System.Threading;
using Android.Graphics;
using talvevik.jalratix.mobile.android.WebServiceMonitoringServer;
using talvevik.jalratix.mobile.android.DataSource;
using talvevik.jalratix.mobile.android.DeviceUtils.Comparer;


namespace talvevik.jalratix.mobile.android.Screensactions
{
    /// <summary>
    /// Orientation and screen-size changes are declared as handled, so rotating the device keeps
    /// this activity instance and its fields instead of recreating it and running OnCreate again.
    /// </summary>
    [Activity(Theme = "@style/CustomTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.User, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class ViewControllerMonitoringDetails : TalvevikActivity
    {
        /// <summary>
        /// Right title button, drawn with the trash drawable, that saves the action; UpdateView
        /// decides when it is visible.
        /// </summary>
        private RelativeLayout _relativeLayout_MenueRight;

        /// <summary>
        /// Sections for the two modes; OnCreate shows each one only when its intent extra is true.
        /// </summary>
        private RelativeLayout _relativeLayout_MonitoringEdit;
        private RelativeLayout _relativeLayout_MonitoringPushSetup;

        private RelativeLayout _relativeLayout_ActionName;
        private RelativeLayout _relativeLayout_ActionPriority;
        private RelativeLayout _relativeLayout_ActionMessage;
        private RelativeLayout _relativeLayout_ActionSoundprofile;

        private LinearLayout _linearLayout_HasAction;

        private ToggleButton _monitoringEditToggleButton;
        private TextView _monitoringEditActiv;
        private TextView _monitoringEditTag;

        private TextView _actionNameHeader;
        private TextView _actionNameRow;
        private TextView _actionPriorityHeader;
        private TextView _actionPriorityRow;
        private TextView _actionMessageHeader;
        private TextView _actionMessageRow;
        private TextView _actionSoundprofileHeader;
        private TextView _actionSoundprofileRow;

        /// <summary>
        /// Read once in OnCreate from the intent extras. Both may be true, and UpdateView then
        /// fills both sections.
        /// </summary>
        private bool _monitoringEdit;
        private bool _monitoringPushSetup;

        /// <summary>
        /// Rule being shown, matched by the "monitoringid" extra. In edit mode OnCreate closes the
        /// screen when this stays null, so the edit handlers and UpdateView's edit branch use it
        /// without a null check.
        /// </summary>
        private MonitoringEvent _me;
        /// <summary>
        /// Labels of the menu built by ActionChanged, kept so ListEditItemClicked can turn the
        /// clicked index back into its label.
        /// </summary>
        private string[] _alertdialogitems;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // RequestWindowFeature has to be called before SetContentView, and SetFeatureInt after
            // it, for the custom title bar layout to take effect.
            RequestWindowFeature(WindowFeatures.CustomTitle);
            SetContentView(Resource.Layout.ViewControllerMonitoringDetails);
            Window.SetFeatureInt(WindowFeatures.CustomTitle, Resource.Layout.ScreenTitlebar);

            //----------
            //Title left

            FindViewById<RelativeLayout>(Resource.Id.MonitoringForwardActionPath).Visibility = ViewStates.Gone;

            ImageView imageback = FindViewById<ImageView>(Resource.Id.MonitoringForwardActionTitleBack);

            RelativeLayout relativeLayout_MenueLeft = FindViewById<RelativeLayout>(Resource.Id.MonitoringForwardActionTitleBackLayout);

            // Back arrow in the title. Down tints the icon and plays a click, Up performs the same
            // exit as the hardware Back key, and Cancel only clears the tint without leaving.
            relativeLayout_MenueLeft.Touch += (sender, args) =>
                {
                    switch (args.Event.Action)
                    {
                        case MotionEventActions.Up:

                            // With push setup on, leaving may first ask to save; StoreEditAction
                            // tells SaveBeforeExit whether the store holds edits.
                            if (Intent.GetBooleanExtra("monitoringpushsetup", false) == true)
                            {
                                SaveBeforeExit(StoreAction.Instance.StoreEditAction);
                            }
                            else
                            {
                                this.Finish();
                            }

                            imageback.ClearColorFilter();
                            break;

                        case MotionEventActions.Cancel:
                            imageback.ClearColorFilter();
                            break;

                        case MotionEventActions.Down:
                            imageback.SetColorFilter(Android.Graphics.Color.LightSlateGray, PorterDuff.Mode.Multiply);
                            imageback.PlaySoundEffect(Android.Views.SoundEffects.Click);
                            break;

                        case MotionEventActions.Move:
                            break;
                    }
                };

            //Title right

            ImageView imageView_Trash = FindViewById<ImageView>(Resource.Id.DevicesTableAdd);
            imageView_Trash.SetBackgroundResource(Resource.Drawable.trashbutton);

            _relativeLayout_MenueRight = FindViewById<RelativeLayout>(Resource.Id.DevicesTableAddLayout);
            // Hidden at first; UpdateView shows it in push-setup mode once StoreEditAction is
            // true.
            _relativeLayout_MenueRight.Visibility = ViewStates.Invisible;

            _relativeLayout_MenueRight.Touch += (sender, args) =>
            {
                    switch (args.Event.Action)
                    {
                        case MotionEventActions.Up:
                            // Without a name the action is not saved; SetName makes the user enter
                            // one, and the button must then be pressed again.
                            if (String.IsNullOrEmpty(StoreAction.Instance.StoreName))
                            {
                                SetName();
                            }
                            else
                            {
                                this.AppDelegate.RunOnUiThreadAsync(() =>
                                {
                                    base.ShowProgress(GetString(Resource.String.view_controller_monitoring_trash), false);
                                });

                                // The trash/save button follows the same order as the back-button
                                // save: copy the device state into the store, then send it on a
                                // worker thread. A failed send keeps the screen open with its error.
                                if (StoreAction.Instance.SetDeviceAMonitoringAction2Store(null) != null)
                                {
                                    StoreAction.Instance.StoreHasAction = true;
                                }

                                // Only the server call runs off the UI thread. Its result goes
                                // back through RunOnUiThreadAsync because Finish and dialogs need
                                // the UI thread.
                                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                                {
                                    // A null result is treated as a failed send; any other result
                                    // counts as saved.
                                    bool saved = StoreAction.Instance.AddOrReplaceAMonitoringActionFromStore() != null;

                                    this.AppDelegate.RunOnUiThreadAsync(() =>
                                    {
                                        base.CancelProgress();
                                        if (saved)
                                            this.Finish();
                                        else
                                            SaveAction2ServerError(GetString(Resource.String.view_controller_monitoring_void_httperror) + '\r' + GetString(Resource.String.view_controller_monitoring_addMonitoringevent));
                                    });
                                })).Start();
                            }

                            imageView_Trash.ClearColorFilter();
                            break;

                        case MotionEventActions.Cancel:
                            imageView_Trash.ClearColorFilter();
                            break;

                        case MotionEventActions.Down:
                            imageView_Trash.SetColorFilter(Android.Graphics.Color.LightSlateGray, PorterDuff.Mode.Multiply);
                            imageView_Trash.PlaySoundEffect(Android.Views.SoundEffects.Click);
                            break;

                        case MotionEventActions.Move:
                            break;
                    }
                };

            //--------------
            //Main view

            TextView actionbarHeadtitle = FindViewById<TextView>(Resource.Id.MonitoringForwardActionTitleText);

            _monitoringEdit = Intent.GetBooleanExtra("monitoringedit", false);

            _relativeLayout_MonitoringEdit = FindViewById<RelativeLayout>(Resource.Id.MonitoringListRelativeLayout);
            _relativeLayout_MonitoringEdit.Visibility = (_monitoringEdit == true) ? ViewStates.Visible : ViewStates.Gone;

            // _me is the event whose id equals the "monitoringid" extra. A rule that is no longer
            // on the server closes the screen, back to the list.
            MonitoringEvent[] monitoringevents = DataServiceLayer.GetMonitoringEvents(-1);

            if (monitoringevents != null)
            {
                // The loop stops at the first id match, so if ids repeated, the first event in
                // MonitoringEventComparer order would be chosen.
                Array.Sort(monitoringevents, new MonitoringEventComparer());

                foreach (MonitoringEvent me in monitoringevents)
                {
                    string id = Intent.GetStringExtra("monitoringid");

                    // Events are matched by id, so two rules with the same Description stay apart.
                    if (me.id.Equals(id))
                    {
                        _me = me;
                        break;
                    }
                }
            }

            // Edit mode needs _me. Without it the screen closes before any handler below is wired.
            // In push-setup-only mode the screen goes on even when _me is null.
            if (_monitoringEdit && _me == null)
            {
                this.Finish();
                return;
            }

            _monitoringEditActiv = FindViewById<TextView>(Resource.Id.MonitoringListActiv);
            _monitoringEditToggleButton = FindViewById<ToggleButton>(Resource.Id.MonitoringListToggleButton);
            // Toggling sends a clone carrying the new enabled value, so _me keeps its old state
            // until the server confirms. On success _me takes the value and the view is redrawn;
            // on failure the switch is set back to _me.enabled and an error dialog is shown.
            _monitoringEditToggleButton.Click += (s, ev) =>
            {
                this.AppDelegate.RunOnUiThreadAsync(() =>
                {
                    base.ShowProgress(GetString(Resource.String.view_controller_monitoring_trash), false);
                });

                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    MonitoringEvent mecloned = Helpers.UniversalClone(_me);
                    mecloned.enabled = _monitoringEditToggleButton.Checked;

                    if (DataServiceLayer.AddOrReplaceMonitoringEvent(mecloned, -1) == true)
                    {
                        _me.enabled = mecloned.enabled;

                        this.AppDelegate.RunOnUiThreadAsync(() =>
                        {
                            UpdateView();
                            base.CancelProgress();
                        });   
                    }
                    else
                    {
                        this.AppDelegate.RunOnUiThreadAsync(() =>
                        {
                            // Puts the switch back to the last value the server accepted.
                            _monitoringEditToggleButton.Checked = _me.enabled;

                            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
                            alertDialog.SetTitle(GetString(Resource.String.view_controller_monitoring_void_sendconfigerror));
                            alertDialog.SetMessage(GetString(Resource.String.view_controller_monitoring_void_httperror) + '\r' + GetString(Resource.String.view_controller_monitoring_addMonitoringevent));
                            alertDialog.SetButton(GetString(Resource.String.view_controller_monitoring_void_cancel), (sender, args) =>
                            {
                                return;
                            });
                            alertDialog.Show();

                            base.CancelProgress();
                        });
                    }

                })).Start();
            };

            _monitoringEditTag = FindViewById<TextView>(Resource.Id.MonitoringListTag);
            // A long press on the rule's description opens the rename dialog.
            _monitoringEditTag.LongClick += OnMonitoringEditTagLongClick;

            //----------
            // Main push setup

            _monitoringPushSetup = Intent.GetBooleanExtra("monitoringpushsetup", false);

            _relativeLayout_MonitoringPushSetup = FindViewById<RelativeLayout>(Resource.Id.MonitoringPushSetupRelativeLayout);
            _relativeLayout_MonitoringPushSetup.Visibility = (_monitoringPushSetup == true) ? ViewStates.Visible : ViewStates.Gone;

            _linearLayout_HasAction = FindViewById<LinearLayout>(Resource.Id.MonitoringPushSetupHasActionLinearLayout);

            _relativeLayout_ActionName = FindViewById<RelativeLayout>(Resource.Id.MonitoringPushSetupActionLayout);
            _relativeLayout_ActionName.Click += ActionChanged;
            // A long press skips the ActionChanged menu and goes straight to renaming, after
            // NewAction has prepared the store.
            _relativeLayout_ActionName.LongClick += (sender, args) =>
            {
                NewAction();
                ActionNameEdit(StoreAction.Instance.StoreName, true);
            };

            _actionNameHeader = FindViewById<TextView>(Resource.Id.ActionTextHeader);
            _actionNameRow = FindViewById<TextView>(Resource.Id.ActionViewFirstRow);

            _relativeLayout_ActionPriority = FindViewById<RelativeLayout>(Resource.Id.MonitoringPushSetupPriorityLayout);
            // Priority, alert and sound rows each call NewAction and then open their child screen.
            // When that screen closes, OnResume redraws this one from the store.
            _relativeLayout_ActionPriority.Click += (sender, args) =>
            {
                NewAction();
                Intent viewcontrollermonitoringdetailspriority = new Intent(this, typeof(ViewControllerMonitoringDetailsPriority));
                StartActivityForResult(viewcontrollermonitoringdetailspriority, 0);
            };

            _actionPriorityHeader = FindViewById<TextView>(Resource.Id.PriorityTextHeader);
            _actionPriorityRow = FindViewById<TextView>(Resource.Id.PriorityValuesFistRow);

            _relativeLayout_ActionMessage = FindViewById<RelativeLayout>(Resource.Id.MonitoringPushSetupAlertLayout);
            _relativeLayout_ActionMessage.Click += (sender, args) =>
            {
                NewAction();
                Intent viewcontrollermonitoringdetailsalert = new Intent(this, typeof(ViewControllerMonitoringDetailsAlert));
                StartActivityForResult(viewcontrollermonitoringdetailsalert, 0);
            };

            _actionMessageHeader = FindViewById<TextView>(Resource.Id.AlertTextHeader);
            _actionMessageRow = FindViewById<TextView>(Resource.Id.AlertValueFirstRow);

            _relativeLayout_ActionSoundprofile = FindViewById<RelativeLayout>(Resource.Id.MonitoringPushSetupSoundLayout);
            _relativeLayout_ActionSoundprofile.Click += (sender, args) =>
            {
                NewAction();
                Intent viewcontrollermonitoringdetailssound = new Intent(this, typeof(ViewControllerMonitoringDetailsSound));
                StartActivityForResult(viewcontrollermonitoringdetailssound, 0);
            };

            _actionSoundprofileHeader = FindViewById<TextView>(Resource.Id.SoundTextHeader);
            _actionSoundprofileRow = FindViewById<TextView>(Resource.Id.SoundValuesFistRow);

            // The title reflects edit mode only; push-setup-only screens get the setup heading.
            actionbarHeadtitle.Text = (_monitoringEdit == true) ? GetString(Resource.String.view_controller_monitoring_heading_edit) : GetString(Resource.String.action_monitoring_setup);

        }

        protected override void OnResume()
        {
            base.OnResume();

            // RefreshData comes first because it may load or reset the store that UpdateView then
            // shows. Both run again each time a child screen closes and this one resumes.
            RefreshData();
            UpdateView();
        }

        /// <summary>
        /// Constant answers to the TalvevikActivity base; none of them depends on this screen's
        /// state.
        /// </summary>
        public override Boolean AllowAppExit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Back is handled on key up, and base.OnKeyUp is not called for it. The default back
        /// handling therefore does not run, and SaveBeforeExit or Finish alone decides whether the
        /// screen closes.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Up)
            {
                if (Intent.GetBooleanExtra("monitoringpushsetup", false) == true)
                {
                    SaveBeforeExit(StoreAction.Instance.StoreEditAction);
                }
                else
                {
                    this.Finish();
                }

                return false;
            }

            return base.OnKeyUp(keyCode, e);
        }

        //---------

        public override bool AllowPushAlerts
        {
            get
            {
                return false;
            }
        }

        public override bool AllowFinishByChildOnPush
        {
            get
            {
                return true;
            }
        }

        public override bool AllowSyncPendingNotifications
        {
            get
            {
                return false;
            }
        } 


        //---------

        private void UpdateView()
        {
            // In edit mode the save button stays hidden, since toggling and renaming send at once.
            // The push-setup branch runs after this one and sets the button again when both modes
            // are on.
            if (_monitoringEdit == true)
            {
                // Menu

                _relativeLayout_MenueRight.Visibility = ViewStates.Invisible;

                // View

                _monitoringEditToggleButton.Checked = _me.enabled;
                _monitoringEditActiv.Text = (_me.enabled == true) ? GetString(Resource.String.general_on) : GetString(Resource.String.general_off);

                _monitoringEditTag.Text = _me.Description;
            }

            // Every row is drawn from the StoreAction singleton, so the view matches whatever the
            // child screens or dialogs last left in the store.
            if (_monitoringPushSetup == true)
            {
                // Menu

                _relativeLayout_MenueRight.Visibility = (StoreAction.Instance.StoreEditAction == false) ? ViewStates.Invisible : ViewStates.Visible;

                // View

                _actionNameHeader.Text = GetString(Resource.String.view_controller_monitoring_actionname);
                // An action without a name shows the view_controller_monitoring_noload string
                // instead of an empty row.
                _actionNameRow.Text = (!String.IsNullOrEmpty(StoreAction.Instance.StoreName)) ? StoreAction.Instance.StoreName : GetString(Resource.String.view_controller_monitoring_noload);
                _actionNameRow.Selected = true;

                _actionPriorityHeader.Text = GetString(Resource.String.view_controller_monitoring_action_priority);

                // The stored priority text is shown unless an open-view, open-URL or open-tableau
                // option applies; that option and its target then replace it.
                string priorityText = StoreAction.Instance.StorePriority;

                // && binds tighter than ||. The first group is true when the store has neither an
                // action nor pending edits, or when the priority differs from the
                // monitoringaction_open string; the second group needs at least one open option.
                // Example: HasAction true, EditAction false, StorePriority equal to that string
                // and OpenUrl true give false, so StorePriority is shown unchanged.
                if ((StoreAction.Instance.StoreHasAction == false && StoreAction.Instance.StoreEditAction == false || !StoreAction.Instance.StorePriority.Equals(GetString(Resource.String.view_controller_monitoring_monitoringaction_open)))
                    && (StoreAction.Instance.StoreMonitoringActionOpenView == true || StoreAction.Instance.StoreMonitoringActionOpenUrl == true || StoreAction.Instance.StoreMonitoringActionOpenTableau == true))
                {
                    // Options are tried in the order view, URL, tableau, so when several flags are
                    // set only the first is shown. Example: OpenUrl true with StoreUrl "x" gives
                    // the openurl label, a colon, a space and "x".
                    if (StoreAction.Instance.StoreMonitoringActionOpenView == true)
                    {
                        priorityText = String.Format("{0}: {1}", GetString(Resource.String.view_controller_monitoring_prior_openview), this.AppDelegate.GetOpenViewName2I18N(StoreAction.Instance.StoreViewName));
                    }
                    else if (StoreAction.Instance.StoreMonitoringActionOpenUrl == true)
                    {
                        priorityText = String.Format("{0}: {1}", GetString(Resource.String.view_controller_monitoring_prior_openurl), StoreAction.Instance.StoreUrl);
                    }
                    else
                    {
                        // The \\ in this ordinary string literal is a single backslash, so the row
                        // reads "label: group \ id".
                        priorityText = String.Format("{0}: {1} \\ {2}", GetString(Resource.String.view_controller_monitoring_prior_opentabledepict), StoreAction.Instance.StoreTableauGroup, StoreAction.Instance.StoreTableauId);
                    }
                }

                _actionPriorityRow.Text = priorityText;

                _actionPriorityRow.Selected = true;

                _actionMessageHeader.Text = GetString(Resource.String.view_controller_monitoring_actionmessage);
                _actionMessageRow.Text = (String.IsNullOrEmpty(StoreAction.Instance.StoreAlert)) ? GetString(Resource.String.target_page_noalert) : StoreAction.Instance.StoreAlert;

                _actionMessageRow.Selected = true;

                _actionSoundprofileHeader.Text = GetString(Resource.String.view_controller_monitoring_actionsound);
                // If the stored sound has no title, the title of the system default notification
                // ringtone is shown instead.
                _actionSoundprofileRow.Text = (String.IsNullOrEmpty(Helpers.GetRingtoneTitle(StoreAction.Instance.StoreSound))) ? Helpers.GetRingtoneTitle(RingtoneManager.GetDefaultUri(RingtoneType.Notification)) : Helpers.GetRingtoneTitle(StoreAction.Instance.StoreSound);

                _actionSoundprofileRow.Selected = true;
            }
        }

        /// <summary>
        /// Acts only in push-setup mode and only while nothing is being edited, so returning from a
        /// child screen after NewAction has set StoreEditAction does not reload. It first asks the
        /// store for the server action tied to the rule. If that gives null, it looks up an action
        /// by the rule's Description and hands the result, null included, to LoadOrNew. A non-null
        /// first result is not handled further here.
        /// </summary>
        private void RefreshData()
        {
            if (_monitoringPushSetup == true && StoreAction.Instance.StoreEditAction == false)
            {
                AMonitoringAction aMonitoringAction = StoreAction.Instance.GetServerAMonitoringAction2Store();

                if (aMonitoringAction == null)
                {
                    aMonitoringAction = StoreAction.Instance.GetServerAMonitoringActionStartsWithName(StoreAction.Instance.StoreMonitoringEvent.Description);

                    LoadOrNew(aMonitoringAction);
                }
            }
        }

        /// <summary>
        /// Opens a dialog prefilled with the shown description. Save sends a clone of _me with the
        /// new Description on a worker thread and copies the text into _me only after the server
        /// accepts it. A failure puts the old description back into the edit box.
        /// </summary>
        private void OnMonitoringEditTagLongClick(object sender, EventArgs e)
        {
            // The sender is the tag TextView that OnCreate attached this handler to.
            TextView tagView = sender as TextView;
            EditText monitoringeventedittext = new EditText(this);
            monitoringeventedittext.SetText(tagView.Text, TextView.BufferType.Editable);

            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            alertDialog.SetTitle(GetString(Resource.String.view_controller_monitoring_id));
            alertDialog.SetView(monitoringeventedittext);
            alertDialog.SetButton(GetString(Resource.String.view_controller_monitoring_save), (s, ev) =>
            {
                this.AppDelegate.RunOnUiThreadAsync(() =>
                {
                    base.ShowProgress(GetString(Resource.String.view_controller_monitoring_trash), false);
                });

                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    // An empty text changes nothing; only the progress dialog is closed.
                    if (!String.IsNullOrEmpty(monitoringeventedittext.Text))
                    {
                        MonitoringEvent mecloned = Helpers.UniversalClone(_me);
                        mecloned.Description = monitoringeventedittext.Text;

                        if (DataServiceLayer.AddOrReplaceMonitoringEvent(mecloned, -1) == true)
                        {
                            _me.Description = monitoringeventedittext.Text;
                            this.AppDelegate.RunOnUiThreadAsync(() =>
                            {
                                UpdateView();
                                base.CancelProgress();
                            });
                        }
                        else
                        {
                            this.AppDelegate.RunOnUiThreadAsync(() =>
                            {
                                monitoringeventedittext.Text = _me.Description;
                                base.CancelProgress();
                            });
                        }
                    }
                    else
                        this.AppDelegate.RunOnUiThreadAsync(() => base.CancelProgress());
                })).Start();
            });
            alertDialog.SetButton2(GetString(Resource.String.view_controller_monitoring_cancel), (s, ev) =>
            {
                return;
            });
            alertDialog.Show();
        }

        /// <summary>
        /// Tapping the action row first prepares the store with NewAction. It then fetches the
        /// server's actions only to learn whether any exist, and builds a menu from the state after
        /// NewAction: edit name only when the store has a name, new action always, load actions
        /// only when the server returned at least one, cancel always. Example: no name and an empty
        /// server list give just new action and cancel.
        /// </summary>
        private void ActionChanged(object sender, EventArgs e)
        {
            NewAction();

            AMonitoringAction[] aMonitoringAction = DataServiceLayer.GetMonitoringActions(-1);

            if (aMonitoringAction != null)
            {
                Array.Sort(aMonitoringAction, new MonitoringActionComparer());
            }

            List<string> dialogItems = new List<string> { };

            if (!String.IsNullOrEmpty(StoreAction.Instance.StoreName))
            {
                dialogItems.Add(GetString(Resource.String.view_controller_monitoring_edit_name));
            }

            dialogItems.Add(GetString(Resource.String.view_controller_monitoring_new_action));

            if (aMonitoringAction != null && aMonitoringAction.Length > 0)
            {
                dialogItems.Add(GetString(Resource.String.view_controller_monitoring_load_actions));
            }

            dialogItems.Add(GetString(Resource.String.view_controller_monitoring_cancel));

            // Kept in a field because the click handler receives only the index.
            _alertdialogitems = dialogItems.ToArray();

            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(GetString(Resource.String.view_controller_monitoring_choose));
            builder.SetItems(_alertdialogitems, ListEditItemClicked);
            builder.Create();
            builder.Show();
        }

        /// <summary>
        /// Matches the clicked label against the localized strings. The cancel entry matches none
        /// of them, so choosing it just closes the menu.
        /// </summary>
        private void ListEditItemClicked(object sender, DialogClickEventArgs args)
        {
            if (_alertdialogitems[args.Which].Equals(GetString(Resource.String.view_controller_monitoring_edit_name)))
            {
                ActionNameEdit(StoreAction.Instance.StoreName, true);
            }
            else if (_alertdialogitems[args.Which].Equals(GetString(Resource.String.view_controller_monitoring_new_action)))
            {
                // The rule is read before StoreClear is set and written back after the reset, so
                // the new action starts from reset flags but stays tied to the same rule.
                // NewAction then runs with StoreEditAction false, and the name dialog opens with a
                // generated unique name.
                MonitoringEvent keptEvent = StoreAction.Instance.StoreMonitoringEvent;

                StoreAction.Instance.StoreClear = true;
                StoreAction.Instance.StoreNewAction = true;
                StoreAction.Instance.StoreEditAction = false;
                StoreAction.Instance.StoreHasAction = false;
                StoreAction.Instance.StoreAMonitoringAction = null;
                StoreAction.Instance.StoreMonitoringEvent = keptEvent;

                NewAction();

                ActionNameEdit(StoreAction.Instance.GenerateUniqueMonitoringActionName(StoreAction.Instance.StoreMonitoringEvent.Description), true);
            }
            else if (_alertdialogitems[args.Which].Equals(GetString(Resource.String.view_controller_monitoring_load_actions)))
            {
                // When the list screen closes, OnResume redraws this screen from the store.
                Intent viewControllerMonitoringDetailsAction = new Intent(this, typeof(ViewControllerMonitoringDetailsAction));
                StartActivityForResult(viewControllerMonitoringDetailsAction, 0);
            }
        }

        /// <summary>
        /// usersetname decides whether a cancel button is offered. SetName passes false, so on that
        /// path the dialog has no cancel button.
        /// </summary>
        private void ActionNameEdit(string name, Boolean usersetname)
        {
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            alertDialog.SetTitle(GetString(Resource.String.view_controller_monitoring_name));

            EditText edittext = new EditText(this);
            edittext.InputType = Android.Text.InputTypes.ClassText;
            edittext.Text = name;
            alertDialog.SetView(edittext);
            alertDialog.Window.SetSoftInputMode(SoftInput.StateVisible);
            // The positive button gets a null handler here and its real listener after Show,
            // because GetButton returns the button only once the dialog is shown. With the
            // listener on the button itself, a tap no longer closes the dialog on its own, so an
            // empty or taken name leaves it open.
            alertDialog.SetButton(GetString(Resource.String.view_controller_monitoring_void_cancel), (EventHandler<DialogClickEventArgs>)null);

            if (usersetname == true)
            {
                alertDialog.SetButton2(GetString(Resource.String.view_controller_monitoring_cancel), (s, a) =>
                {
                    return;
                });
            }
            alertDialog.Show();

            alertDialog.GetButton((int)DialogButtonType.Positive).Click += (s, a) =>
             {
                 // A name is accepted only when the server's action list could be read and no
                 // action in it has exactly this name (case-sensitive ==). It then becomes the
                 // store's name, StoreEditAction turns on so the save button appears, and the
                 // dialog is closed with Cancel. Otherwise the tap does nothing.
                 if (!String.IsNullOrEmpty(edittext.Text))
                 {
                     AMonitoringAction[] aMonitoringAction = DataServiceLayer.GetMonitoringActions(-1);

                     if (aMonitoringAction != null)
                     {
                         foreach (AMonitoringAction item in aMonitoringAction)
                         {
                             if (item.name == edittext.Text)
                             {
                                 return;
                             }
                         }

                         StoreAction.Instance.StoreName = edittext.Text;
                         StoreAction.Instance.StoreEditAction = true;

                         UpdateView();
                         alertDialog.Cancel();
                     }
                 }
            };
        }

        /// <summary>
        /// Acts only when the store has no name and is not being edited. After its first run
        /// StoreEditAction is true, so later calls from the row handlers do nothing until that flag
        /// is reset. It marks a new action, fills defaults when StoreSoundVolume is 0, turns
        /// StoreEditAction on and copies device state into the store. A non-null result from that
        /// copy clears StoreNewAction again.
        /// </summary>
        private void NewAction()
        {
            if (String.IsNullOrEmpty(StoreAction.Instance.StoreName) && StoreAction.Instance.StoreEditAction == false)
            {
                StoreAction.Instance.StoreNewAction = true;

                // Example: a store with volume 0 for a rule described "Door" gets volume 100,
                // vibration on, alert text "Door" and a name generated from "Door".
                if (StoreAction.Instance.StoreSoundVolume == 0 && StoreAction.Instance.StoreEditAction == false)
                {
                    StoreAction.Instance.StoreSoundVolume = 100;
                    StoreAction.Instance.StoreVibration = true;
                    StoreAction.Instance.StoreAlert = StoreAction.Instance.StoreMonitoringEvent.Description;
                    StoreAction.Instance.StoreName = StoreAction.Instance.GenerateUniqueMonitoringActionName(StoreAction.Instance.StoreMonitoringEvent.Description);
                }

                StoreAction.Instance.StoreEditAction = true;

                if (StoreAction.Instance.SetDeviceAMonitoringAction2Store(null) != null)
                {
                    StoreAction.Instance.StoreNewAction = false;
                }
            }
        }

        /// <summary>
        /// A notice that the action has no name, which can be left neither by Back nor by an
        /// outside touch. Its single button opens ActionNameEdit with a generated name and no
        /// cancel button.
        /// </summary>
        private void SetName()
        {
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            alertDialog.SetCancelable(false);
            alertDialog.SetCanceledOnTouchOutside(false);
            alertDialog.SetTitle(GetString(Resource.String.view_controller_monitoring_trashtext));
            alertDialog.SetMessage(GetString(Resource.String.view_controller_monitoring_noname));
            alertDialog.SetButton(GetString(Resource.String.view_controller_monitoring_void_cancel), (s, ev) =>
            {
                ActionNameEdit(StoreAction.Instance.GenerateUniqueMonitoringActionName(StoreAction.Instance.StoreMonitoringEvent.Description), false);
            });
            alertDialog.Show();
        }

        /// <summary>
        /// Error dialog shared by both save paths; its button only closes it.
        /// </summary>
        private void SaveAction2ServerError(string error)
        {
            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            alertDialog.SetTitle(GetString(Resource.String.view_controller_monitoring_void_sendconfigerror));
            alertDialog.SetMessage(error);
            alertDialog.SetButton(GetString(Resource.String.view_controller_monitoring_void_cancel), (s, ev) =>
            {
                return;
            });
            alertDialog.Show();
        }

        /// <summary>
        /// A found action is offered in a dialog that neither Back nor an outside touch dismisses,
        /// so the user must answer. Yes copies it into the store and redraws. No resets the store
        /// like the new-action menu entry and asks for a name. With null there is no dialog: the
        /// store is reset, NewAction runs and the view is redrawn.
        /// </summary>
        private void LoadOrNew(AMonitoringAction aMonitoringAction)
        {
            if (aMonitoringAction != null)
            {
                AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
                alertDialog.SetCancelable(false);
                alertDialog.SetCanceledOnTouchOutside(false);
                alertDialog.SetTitle(GetString(Resource.String.view_controller_monitoring_load_action));
                alertDialog.SetMessage(aMonitoringAction.name);
                alertDialog.SetButton(GetString(Resource.String.view_controller_monitoring_yes), (s, ev) =>
                {
                    StoreAction.Instance.SetDeviceAMonitoringAction2Store(aMonitoringAction);

                    NewAction();

                    // Set after NewAction because NewAction does nothing when the store already
                    // has a name. StoreEditAction must be on either way, both for the save button
                    // and for RefreshData to skip reloading.
                    StoreAction.Instance.StoreEditAction = true;

                    UpdateView();
                });
                alertDialog.SetButton2(GetString(Resource.String.view_controller_monitoring_no), (s, ev) =>
                {
                    // The same reset as the new-action menu entry: the rule survives StoreClear
                    // because it is written back afterwards.
                    MonitoringEvent keptEvent = StoreAction.Instance.StoreMonitoringEvent;

                    StoreAction.Instance.StoreClear = true;
                    StoreAction.Instance.StoreNewAction = true;
                    StoreAction.Instance.StoreEditAction = false;
                    StoreAction.Instance.StoreHasAction = false;
                    StoreAction.Instance.StoreAMonitoringAction = null;
                    StoreAction.Instance.StoreMonitoringEvent = keptEvent;

                    NewAction();

                    ActionNameEdit(StoreAction.Instance.GenerateUniqueMonitoringActionName(StoreAction.Instance.StoreMonitoringEvent.Description), true);
                });
                alertDialog.Show();
            }
            else
            {
                MonitoringEvent keptEvent = StoreAction.Instance.StoreMonitoringEvent;

                StoreAction.Instance.StoreClear = true;
                StoreAction.Instance.StoreNewAction = true;
                StoreAction.Instance.StoreEditAction = false;
                StoreAction.Instance.StoreHasAction = false;
                StoreAction.Instance.StoreAMonitoringAction = null;
                StoreAction.Instance.StoreMonitoringEvent = keptEvent;

                NewAction();

                UpdateView();
            }
        }

        /// <summary>
        /// isedited is the caller's StoreEditAction, and a store without edits closes at once.
        /// Otherwise a dialog showing the action name asks to save. No closes without sending. Yes
        /// without a name goes through SetName and leaves the screen open. Yes with a name sends
        /// the store and closes only on success.
        /// </summary>
        private void SaveBeforeExit(Boolean isedited)
        {
            if (isedited == true)
            {
                AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
                alertDialog.SetTitle(GetString(Resource.String.view_controller_monitoring_trashtext));
                alertDialog.SetMessage(StoreAction.Instance.StoreName);
                alertDialog.SetButton(GetString(Resource.String.view_controller_monitoring_yes), (s, ev) =>
                {
                    if (String.IsNullOrEmpty(StoreAction.Instance.StoreName))
                    {
                        SetName();
                    }
                    else
                    {
                        base.ShowProgress(GetString(Resource.String.view_controller_monitoring_trash), false);

                        new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                        {
                            // The worker thread only waits 100 ms after the progress dialog is
                            // requested, then posts the whole save back to the UI thread. The copy
                            // and the server call below therefore run on the UI thread.
                            System.Threading.Thread.Sleep(100);

                            this.AppDelegate.RunOnUiThreadAsync(() =>
                            {
                                // Device state is copied into the store before sending, so the
                                // server receives the current values; a non-null copy marks the
                                // store as holding an action.
                                if (StoreAction.Instance.SetDeviceAMonitoringAction2Store(null) != null)
                                {
                                    StoreAction.Instance.StoreHasAction = true;
                                }

                                // On failure the screen stays open with the error and a redrawn
                                // view, so the user can try again or leave with No.
                                if (StoreAction.Instance.AddOrReplaceAMonitoringActionFromStore() == null)
                                {
                                    base.CancelProgress();
                                    SaveAction2ServerError(GetString(Resource.String.view_controller_monitoring_void_httperror) + '\r' + GetString(Resource.String.view_controller_monitoring_addMonitoringevent));
                                    UpdateView();
                                }
                                else
                                {
                                    this.Finish();
                                }
                            });

                        })).Start();
                    }
                });
                alertDialog.SetButton2(GetString(Resource.String.view_controller_monitoring_no), (s, ev) =>
                {
                    this.Finish();
                });
                alertDialog.Show();
            }
            else
            {
                this.Finish();
            }
        }
    }

}
