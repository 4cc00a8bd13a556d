/*
 * Code-behind for a WPF list of mail notification definitions that connects add, edit, delete, cut
 * and paste actions to the shared MailNotificationSettingsViewModel.Current. The view model pushes
 * selections into the list through the SelectDefinitions subscription, and the commands read the
 * view model's SelectedMailNotifications. Copy and cut turn each selected item's model into a
 * transfer entry and put the whole TransferList on the clipboard as JSON under a custom format.
 * Paste parses that JSON back, creates new definitions and saves them under distinct names. Delete
 * warns about schedules whose SendNotify matches a selected notification, then deletes the items
 * and moves the selection to a nearby row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.Data;
using System.Windows.Controls;

using QuabeNix.DevEx;
using QuabeNix.Net;
using QuabeNix.Output;
using QuabeNix.QuaneVik;

using QuabeNix.QuaneVik.Commands;
using QuabeNix.QuaneVik.Net;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Reports;


using StringCollection = System.Collections.Specialized.StringCollection;

namespace QuabeNix.QuaneVik.Preferences
{
    /// <summary>
    /// Interaction logic for MailNotificationsList.xaml
    /// </summary>
    [MailServerPreferencesPanel(typeof(MailNotificationSettingsViewModel))]
    public partial class MailNotificationsList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MailNotificationsList"/> class.
        /// </summary>
        public MailNotificationsList()
        {
            this.InitializeComponent();
            // The subscription lets the view model drive the list's selection, because the handler
            // passes the requested items straight to the grid.
            MailNotificationSettingsViewModel.Current.SelectDefinitions.Subscribe(this.SelectItems);
        }

        private void SelectItems(object sender, SelectDefinitionsEventArgs e)
        {
            this._listBox.SelectRows(e.SelectItems);
        }

        /// <summary>
        /// Copy and paste both use this format name, so clipboard data written by one is found by
        /// the other only while they share this exact string.
        /// </summary>
        private const string MailNotificationClipboardFormat = @"x-application/QuaneVikMailNotification";

        [CanBeNull]
        private RelayCommand _cutMailNotificationToClipboard;

        [NotNull]
        public RelayCommand CutMailNotificationToClipboard
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return this._cutMailNotificationToClipboard ??
                       (this._cutMailNotificationToClipboard = new RelayCommand(this.CutMailNotificationToClipboardExecuted, this.CutMailNotificationToClipboardCanExecute));
            }
        }

        [CanBeNull]
        private RelayCommand<DetailReportDefinitionViewModel> _pasteFromClipboard;

        [NotNull]
        public RelayCommand<DetailReportDefinitionViewModel> PasteFromClipboard
        {
            get
            {
                return this._pasteFromClipboard ??
                       (this._pasteFromClipboard = new RelayCommand<DetailReportDefinitionViewModel>(this.PasteFromClipboardExecuted, this.PasteFromClipboardCanExecute));
            }

        }

        public DetailReportDefinitionViewModel SelectedMailNotification
        {
            get
            {
                // Yields null when no row is focused or when the focused row is not a
                // DetailReportDefinitionViewModel.
                return this._listBox.GetFocusedRow() as DetailReportDefinitionViewModel;
            }

            set
            {
                this._listBox.View.SelectOneRow(value);
            }
        }

        private void _listBox_OnCopyToDataObject(object sender, CopyToDataObjectArgs e)
        {
            try
            {
                // Any exception thrown while building the clipboard data is shown as a warning
                // instead of escaping the event handler.
                Prompt.ShowWaitPointer();
                this.CopyDataObject(e.DataObject);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private Window _parentWindow;

        private Window ParentWindow
        {
            get
            {
                // The ancestor window is looked up on the first read and cached for later reads.
                if (this._parentWindow == null)
                {
                    this._parentWindow = this.GetAncestorOrSelf<Window>();
                }

                return this._parentWindow;
            }
        }

        private void Add_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The definition returned by AddNew(false) is cast to IPrintSourceDefinition so it can
            // be opened in the detail report window, owned by the parent window.
            var reportDefinition = (IPrintSourceDefinition)MailNotificationSettingsViewModel.Current.AddNew(false);

            DetailReportWindow.Open(reportDefinition, this.ParentWindow);
        }

        public void CopyDataObject(DataObject dataObject)
        {
            // Each selected notification adds one transfer entry, so three selected items produce
            // a three-element list that is serialized as a single JSON string.
            var transfer = new TransferList();

            MailNotificationSettingsViewModel.Current.SelectedMailNotifications.ForEach(item =>
                {
                    transfer.Add(item.Model.ToTransfer());
                });

            dataObject.SetData(MailNotificationClipboardFormat, transfer.ToJson());
        }

        private bool CutMailNotificationToClipboardCanExecute()
        {
            // Cut is available only while at least one notification is selected.
            return MailNotificationSettingsViewModel.Current.SelectedMailNotifications.Any();
        }


        private void CutMailNotificationToClipboardExecuted()
        {
            var dataObject = new DataObject();
            // The data goes onto the clipboard before the items are deleted, so that the cut items
            // can still be pasted afterwards.
            this.CopyDataObject(dataObject);
            ClipboardEx.SetDataObject(dataObject);
            this.DeleteSelectedItem();
        }


        private void Delete_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = MailNotificationSettingsViewModel.Current.SelectedMailNotifications.Any();
            e.Handled = true;
        }

        private void Delete_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var notificationsDeleted = MailNotificationSettingsViewModel.Current.SelectedMailNotifications.Count;

            // The suffix follows the count: one selected item gives "notification" and two or more
            // give "notifications".
            var deleteMessage = "Delete the selected notification{0}?".FormatWith(notificationsDeleted > 1 ? "s" : "");


            var notifyIds = MailNotificationSettingsViewModel.Current.SelectedMailNotifications.Select(item => item.Id);

            // This step keeps the SendNotify values of all schedules that equal a selected
            // notification's Id. The next statement collects those schedules so they can be listed
            // in the warning.
            var conflictingIds = ScheduleViewModel.AllSchedules.Select(item => item.SendNotify).Where(item => notifyIds.Contains(item));

            var conflictingSchedules = ScheduleViewModel.AllSchedules.Where(
                item => conflictingIds.Contains(item.SendNotify)).ToList();

            if (conflictingSchedules.Any())
            {
                // When schedules refer to the selection, the message is replaced with a warning
                // that lists their names, one per line after a blank line.
                deleteMessage = "The following schedules are set to use {0}. Are you sure you want to delete the selected notification{1}?".FormatWith(notificationsDeleted > 1 ? "these notifications" : "this notification", notificationsDeleted > 1 ? "s" : "");
                deleteMessage += Environment.NewLine + Environment.NewLine;
                deleteMessage += string.Join(Environment.NewLine, conflictingSchedules.Select(item => item.Name));
            }

            // Items are deleted only if the user confirms the prompt.
            if (Prompt.Ask(deleteMessage, false))

            {
                this.DeleteSelectedItem();
            }
        }

        private void DeleteSelectedItem()
        {
            // The lowest row handle among the selected items is captured before deletion, while
            // those items are still rows of the list.
            var minSelectedHandle = MailNotificationSettingsViewModel.Current.SelectedMailNotifications.Min(item => this._listBox.GetRowHandleByRowObject(item));
            MailNotificationSettingsViewModel.Current.SelectedMailNotifications.ToList().ForEach(item => item.Model.Delete());

            var allRows = this._listBox.AllRowHandles.ToList();

            // If deleting removed every row, nothing is left to select.
            if (!allRows.Any())
            {
                return;
            }

            // The lower of the captured handle and the highest remaining handle is chosen. For
            // example, if handles 0–2 remain and the lowest deleted handle was 3, handle 2 is
            // selected, which keeps the index in range when rows at the end were removed.
            var handleToSelect = Math.Min(allRows.Max(), minSelectedHandle);

            var rowData = this._listBox.AllRows.ElementAt(handleToSelect) as DetailReportDefinitionViewModel;

            // If the row at that position is not a DetailReportDefinitionViewModel, the first
            // notification definition is selected instead.
            this.SelectedMailNotification = rowData ?? MailNotificationSettingsViewModel.Current.NotificationDefinitions.FirstOrDefault();
        }

        private void Edit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Editing requires exactly one selected notification.
            e.CanExecute = MailNotificationSettingsViewModel.Current.SelectedMailNotifications.Count == 1;
            e.Handled = true;
        }

        private void Edit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var reportModel = MailNotificationSettingsViewModel.Current.SelectedMailNotifications.First;

            var result = DetailReportWindow.Open(reportModel, this.ParentWindow);
            
            // Reopen is called only when the detail window returns a non-null result.
            if (result != null)
            {
                reportModel.Reopen();
            }
        }

        
        private bool PasteFromClipboardCanExecute(DetailReportDefinitionViewModel detailReportDefinitionViewModel)
        {
            // Paste is enabled whenever the clipboard holds string data in the custom notification
            // format.
            return ClipboardEx.HasData<string>(MailNotificationClipboardFormat);
        }
        private void PasteFromClipboardExecuted(DetailReportDefinitionViewModel detailReportDefinitionViewModel)
        {
            var data = ClipboardEx.GetData(MailNotificationClipboardFormat).AsString();
            // If the clipboard text is missing or empty, paste ends without any change.
            if (!data.IsNotEmpty())
            {
                return;
            }
            // Text that does not parse into a TransferList is ignored as a whole.
            var transferList = TransferFormat.Json.Parse(data) as TransferList;

            if (transferList == null)
            {
                return;
            }

            transferList.ListItems.ForEach(item =>
            {
                // Entries that are not TransferMap objects, or that the type manager cannot turn
                // into an instance, are skipped one by one while the other entries still paste.
                var transferMap = item as TransferMap;
                if (transferMap == null)
                {
                    return;
                }
                var newItem = DeploymentDetailReportNotificationTypeManager.Current.CreateInstance(transferMap);
                if (newItem == null)
                {
                    return;
                }
                // The name is passed through GetDistinctName before saving, so a pasted copy does
                // not take the same name as an existing notification.
                newItem.Name = MailNotificationSettingsViewModel.Current.GetDistinctName(newItem.Name);
                newItem.Save();
            });
        }


    }
}
