/*
 * Code-behind for a WPF control that edits a list of targets: computers, and links to other
 * sources of computers. The list comes from the DataContext as a
 * ViewModelSortedList<TargetViewModel>. Commands add names typed in the box, link or import from
 * Active Directory, inventory, Spiceworks and target lists, read files, clipboard data and dropped
 * files, export, and copy, cut, paste and delete. Every addition passes through AddTarget(Target),
 * which skips duplicates, starts DNS lookups for computers, counts added and duplicate entries,
 * and starts a timer that shows those counts. Target lists are expanded on a BackgroundWorker and
 * added on the UI thread when it completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using QuabeNix.ActiveDirectory;
using QuabeNix.Bars;
using QuabeNix.Commands;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.Net;
using QuabeNix.QuaneVik.Commands;
using QuabeNix.QuaneVik.Integration;
using QuabeNix.QuaneVik.Preferences;
using QuabeNix.QuaneVik.Spiceworks;
using QuabeNix.Preferences;
using QuabeNix.Spiceworks;
using DevExpress.Xpf.Editors;
using ZALVOTOInventoryIntegration = QuabeNix.QuaneVik.Integration.ZALVOTOInventory.ZALVOTOInventoryIntegration;

namespace QuabeNix.QuaneVik.Targets
{
	internal sealed partial class TargetsEditor : AAUserControl
	{
		/// <summary>
		/// Defaults to true. When false, AddTarget expands any non-computer target into plain
		/// computer entries instead of keeping the link.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty AllowLinksProperty = DependencyProperty.Register(
			"AllowLinks",
			typeof(bool),
			typeof(TargetsEditor),
			new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Set by ComputerNameBox_TextChanged to whether AddItem can run, so it follows what is
		/// typed in the name box.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty HasDefaultButtonProperty = DependencyProperty.Register(
			"HasDefaultButton",
			typeof(bool),
			typeof(TargetsEditor),
			new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Defaults to true. Changes raise ShowBorderChanged through OnShowBorderChanged. The value
		/// is copied to List only when the control loads.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(
			"ShowBorder",
			typeof(bool),
			typeof(TargetsEditor),
			new FrameworkPropertyMetadata(
				true,
				OnShowBorderChanged));

		/// <summary>
		/// When true, UserControl_Loaded returns early and starts no DNS lookups.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
			"IsReadOnly",
			typeof(bool),
			typeof(TargetsEditor),
			new FrameworkPropertyMetadata(
				false));

		/// <summary>
		/// Holds progress entries for target list retrieval. RetrieveTargetsAsync adds one, and
		/// LinkedTargetsOnRunWorkerCompleted clears them all.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty NotificationsProperty = DependencyProperty.Register(
			"Notifications",
			typeof(WatchList<TargetRetrievalNotification>),
			typeof(TargetsEditor),
			new FrameworkPropertyMetadata(null));

		/// <summary>
		/// One-shot timer that makes ShowAddedCounts run 0.1 s after AddTarget starts it. The
		/// counters keep growing until that tick shows them and resets them.
		/// </summary>
		[NotNull]
		private readonly SafeDispatcherTimer _delayedShowAddedCounts = new SafeDispatcherTimer();

		/// <summary>
		/// Expands a target list into computer names off the UI thread.
		/// ImportTargetListCommand_Executed checks IsBusy so only one expansion runs at a time.
		/// </summary>
		private readonly BackgroundWorker _linkedTargetsWorker = new BackgroundWorker();

		/// <summary>
		/// Number of new targets added since the label last showed the counts.
		/// </summary>
		private int _addedTargets;
		/// <summary>
		/// Number of targets rejected as already present since the label last showed the counts.
		/// </summary>
		private int _duplicateTargets;

		public TargetsEditor()
		{
			// Notifications is assigned before InitializeComponent, so the dependency property
			// holds a list before the XAML is built.
			Notifications = new WatchList<TargetRetrievalNotification>();
			InitializeComponent();

			DnsLookup = new DnsLookup();

			_delayedShowAddedCounts.TickOnce = true;
			_delayedShowAddedCounts.Interval = TimeSpan.FromSeconds(0.1);
			// Each tick runs ShowAddedCounts. With TickOnce set, the timer fires once for each
			// start.
			_delayedShowAddedCounts.Tick.Published += (sender, e) => ShowAddedCounts();

			_linkedTargetsWorker.WorkerSupportsCancellation = true;
			_linkedTargetsWorker.DoWork += LinkedTargetsDoWork;
			_linkedTargetsWorker.RunWorkerCompleted += LinkedTargetsOnRunWorkerCompleted;

			// ShowBorder is applied to List only here. Later changes reach listeners only through
			// ShowBorderChanged.
			Loaded +=
				(sender, args) =>
				{
					List.ShowBorder = ShowBorder;
				};
		}

		public WatchList<TargetRetrievalNotification> Notifications
		{
			[DebuggerStepThrough]
			get { return (WatchList<TargetRetrievalNotification>) GetValue(NotificationsProperty); }
			[DebuggerStepThrough]
			set { SetValue(NotificationsProperty, value); }
		}

		/// <summary>
		///     Gets a value indicating whether users are allowed to add links to target lists, database objects, etc.
		///     Does not prevent drag/drop or paste
		/// </summary>
		public bool AllowLinks
		{
			get { return GetValue(AllowLinksProperty).Reflect().AsBool(); }
			set { SetValue(AllowLinksProperty, value); }
		}

		[NotNull]
		private DnsLookup DnsLookup { get; set; }

		[NotNull]
		private IEnumerable<TargetViewModel> SelectedTargets
		{
			// Evaluated lazily against List.SelectedItems. Callers that remove items take ToArray
			// first, because removing items changes the selection while it is being enumerated.
			get { return List.SelectedItems.Cast<TargetViewModel>(); }
		}

		[CanBeNull]
		private ViewModelSortedList<TargetViewModel> Targets
		{
			get
			{
				// Null whenever the DataContext is not a target list. Methods that read it then do
				// nothing or return null.
				return DataContext as ViewModelSortedList<TargetViewModel>;
			}
		}

		public bool IsReadOnly
		{
			[DebuggerStepThrough]
			get { return (bool) GetValue(IsReadOnlyProperty); }
			[DebuggerStepThrough]
			set { SetValue(IsReadOnlyProperty, value); }
		}

		public bool HasDefaultButton
		{
			get { return GetValue(HasDefaultButtonProperty).Reflect().AsBool(); }
			set { SetValue(HasDefaultButtonProperty, value); }
		}

		public bool ShowBorder
		{
			[DebuggerStepThrough]
			get { return (bool) GetValue(ShowBorderProperty); }
			[DebuggerStepThrough]
			set { SetValue(ShowBorderProperty, value); }
		}

		private void AddItemCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;

			if (!IsLoaded)
			{
				return;
			}
			try
			{
				var itemName = ComputerNameBox.Text.Trim();

				e.CanExecute = IsLoaded && Network.IsValidHostName(itemName) || Network.IsIpAddress(itemName);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				// Any exception while checking the name disables the command instead of
				// propagating out of the command system.
				e.CanExecute = false;
			}
		}

		private void AddItemCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			var target = new TargetComputer(ComputerNameBox.Text.Trim());

			// AddTarget returns the existing model for a duplicate name, so the selection moves to
			// the entry already in the list. It returns null when there is no Targets list.
			List.SelectedItem = AddTarget(target);
			ComputerNameBox.Text = string.Empty;
			ComputerNameBox.Focus();
		}

		private void AddLinkActiveDirectoryCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Boolean onlyGroupPolicyContainers;

				var adObject = ADLookup.LookupComputerContainer(out onlyGroupPolicyContainers);

				// A null result adds nothing.
				if (adObject != null)
				{
					AddTarget(new TargetActiveDirectory(adObject, onlyGroupPolicyContainers));
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void AddLinkZALVOTOInventoryCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();

				var inventory = ZALVOTOInventoryIntegration.BrowseCollection();
				if (inventory != null)
				{
					AddTarget(new TargetZALVOTOInventoryCollection(inventory.Path, inventory.Id));
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void AddLinkSpiceworksGroupCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();

				// When Spiceworks is not configured, the preferences panel opens instead and
				// nothing is added during this call.
				if (!SpiceworksSettings.Current.IsConfigured)
				{
					PreferencesWindow.ShowPanel(typeof (SpiceworksSettingsViewModel), null);
				}
				else
				{
					IEnumerable<SpiceworksGroupViewModel> groups = SelectSpiceworksGroupsWindow.SelectGroups();
					if (groups != null)
					{
						foreach (var group in groups)
						{
							// Each selected group becomes its own link entry, keyed by its
							// collection id.
							AddTarget(new TargetSpiceworksGroup(group.FriendlyName, group.CollectionId));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		/// <summary>
		/// Entry point for plain names, used by clipboard name arrays.
		/// </summary>
		internal TargetViewModel AddTarget(string name)
		{
			return AddTarget(new TargetComputer(name));
		}

		/// <summary>
		/// Central add path. It returns the model now in the list, or null when the target was
		/// expanded or there is no list.
		/// </summary>
		private TargetViewModel AddTarget([NotNull] Target target)
		{
			if (!AllowLinks && !(target is TargetComputer))
			{
				// Link targets are resolved to computer names at the current UTC time. Each name
				// re-enters AddTarget as a TargetComputer, so the recursion is only one level deep
				// and each name is counted as added or duplicate.
				IEnumerable<TargetComputer> targets = target.GetComputerNames(DateTime.UtcNow).Select(item => new TargetComputer(item));
				targets.ForEach(item => AddTarget(item.AssertNotNull()));

				return null;
			}

			if (Targets == null)
			{
				return null;
			}

			// Duplicates are found by Target.Equals on the underlying models, using a linear scan
			// of the list.
			var model = Targets.FirstOrDefault(item => item.Model.Equals(target));
			if (model == null)
			{
				model = TargetViewModel.Create(target);

				var targetComputerViewModel = model as TargetComputerViewModel;
				if (targetComputerViewModel != null)
				{
					// Only computer entries get a DNS lookup. RemoveTargets stops it when the
					// entry is removed.
					DnsLookup.Start(targetComputerViewModel);
				}

				Targets.Add(model);
				_addedTargets++;
			}
			else
			{
				_duplicateTargets++;
			}

			// Started on both the added and duplicate paths, so either outcome updates the label.
			_delayedShowAddedCounts.Start();

			return model;
		}

		private void AddLinkTargetListCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				var targetList = SelectTargetListWindow.GetTargetList(true);
				if (targetList != null)
				{
					// Adds the target list as a single link entry.
					// ImportTargetListCommand_Executed instead expands the list into computers.
					AddTarget(new TargetTargetList(targetList.Model));
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		[NotNull]
		private ImportResults AddTargets(IEnumerable<Target> targets)
		{
			// Only invalid names are tallied here. Valid targets are counted by AddTarget's own
			// added and duplicate counters.
			var results = new ImportResults();

			foreach (var target in targets)
			{
				if (!target.IsValidName)
				{
					results.InvalidNameCount++;
					continue;
				}

				AddTarget(target);
			}

			return results;
		}

		private void ComputerNameBox_OnKeyDown(object sender, [NotNull] KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// Enter is marked handled only when AddItem can run. Otherwise the key keeps its
				// normal routing.
				if (ConsoleCommands.AddItem.CanExecute(null, this))
				{
					e.Handled = true;
					ConsoleCommands.AddItem.Execute(null, this);
				}
			}
		}

		private void ComputerNameBox_TextChanged(object sender, EditValueChangedEventArgs editValueChangedEventArgs)
		{
			HasDefaultButton = ConsoleCommands.AddItem.CanExecute(null, this);
		}

		private void CopyCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			try
			{
				e.CanExecute = IsLoaded && SelectedTargets.IsNotEmpty();
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void CopyCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				CopyTargets();
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void CopyTargets()
		{
			var dataObject = new DataObject();

			// Serialises the selected targets as an XML export and places it on the clipboard as
			// text. PasteText reads that text back through AsXElement and ImportXml.
			var data = Exporter.Export(AppInfo.Entry, SelectedTargets).ToString();
			dataObject.SetText(data);

			ClipboardEx.SetDataObject(dataObject);
		}

		private void CutCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			try
			{
				e.CanExecute = IsLoaded && SelectedTargets.IsNotEmpty();
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void CutCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				// The copy happens first. If it throws, the catch block runs and nothing is
				// removed.
				CopyTargets();

				RemoveTargets(SelectedTargets.ToArray());
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void DeleteCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			// A TargetViewModel passed as the command parameter takes precedence over the
			// selection. For example, a row's own delete removes only that row.
			e.CanExecute = IsLoaded && (e.Parameter is TargetViewModel || SelectedTargets.IsNotEmpty());
		}

		private void DeleteCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			var targetViewModel = e.Parameter as TargetViewModel;
			if (targetViewModel != null)
			{
				RemoveTargets(targetViewModel);
				return;
			}

			RemoveTargets(SelectedTargets.ToArray());
		}

		private void ExportCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			// Exporting requires a loaded control and a non-empty list.
			e.CanExecute = IsLoaded && Targets != null && Targets.Count > 0;
		}

		private void ExportCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				ExportTargets(Targets);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		[SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "Byte doesn't require a locale.")]
		public static void ExportTargets(IEnumerable<TargetViewModel> targets)
		{
			Prompt.ShowWaitPointer();

			var dialog = new System.Windows.Forms.SaveFileDialog
				{
					Filter = @"Target List (*.xml)|*.xml|Text File (*.txt)|*.txt|All Files (*.*)|*.*",
					AddExtension = true,
					DefaultExt = "xml",
					OverwritePrompt = true,
					Title = "Export Targets",
					ValidateNames = true,
				};

			using (var settings = new UISettings(typeof (TargetsEditor)))
			{
				settings.ReadFileDialog(dialog, "Export Targets");
			}

			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					Prompt.ShowWaitPointer();

					// A lower-cased ".txt" or ".csv" extension selects plain text. Any other
					// extension, including ".xml", selects XML. For example, "list.CSV" gives
					// ".csv" and is written as text.
					var extension = FileSystem.TryGetExtension(dialog.FileName).ToLower();
					if (extension.IsOneOf(".txt", ".csv"))
					{
						ExportTargetsText(dialog.FileName, targets);
					}
					else
					{
						ExportTargetsXml(dialog.FileName, targets);
					}
				}
				catch (Exception ex)
				{
					Prompt.Warning(ex);
				}
			}
		}

		private static void ExportTargetsText(string fileName, IEnumerable<TargetViewModel> targets)
		{
			// Every target is expanded to computer names at the same UTC instant. Names are
			// de-duplicated ignoring case and then sorted. "PC1" and "pc1" from two links give a
			// single line, spelled as it was first added.
			var computerNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
			var date = DateTime.UtcNow;

			foreach (var target in targets)
			{
				computerNames.AddItems(target.Model.GetComputerNames(date));
			}

			File.WriteAllLines(fileName, computerNames.OrderBy(item => item.ToLower()).ToArray());
		}

		private static void ExportTargetsXml(string fileName, IEnumerable<TargetViewModel> targets)
		{
			// Exports with AppInfo.Executing, the identity that ImportXml checks by product code.
			var xml = Exporter.Export(AppInfo.Executing, targets);
			xml.Save(fileName);
		}

		private void ImportActiveDirectoryCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				IEnumerable<ADLookupComputer> computers = ADLookup.LookupComputers();

				Prompt.ShowWaitPointer();

				computers
					.ForEach(item => AddTarget(new TargetComputer(item.ADObject.DnsHostName.IfEmpty(item.AssertNotNull().Name))));
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		/// <summary>
		/// Returns the number of targets found in the file. It returns 0 when the file is missing
		/// and -1 when a CSV import is cancelled.
		/// </summary>
		private int ImportFile([NotNull] string fileName)
		{
			if (!File.Exists(fileName))
			{
				return 0;
			}
			var fileInfo = new FileInfo(fileName);
			// 0x4c4b40 is 5,000,000 bytes. A larger file throws, and the exception stops
			// ImportFiles before any remaining files.
			if (fileInfo.Length > 0x4c4b40L)
			{
				throw new InvalidOperationException("File is too large to import");
			}

			var data = File.ReadAllText(fileName);

			var count = PasteText(data);

			// Only files that produced targets are added to the recent files menu, so empty or
			// cancelled imports are left out.
			if (count > 0)
			{
				ImportFileRecentMenu.AddFile(fileName);
			}

			return count;
		}

		private void ImportFileCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();

				var fileName = e.Parameter as string;
				// A string parameter imports that file directly, without showing a dialog.
				if (fileName != null)
				{
					ImportFile(fileName);
				}
				else
				{
					var dialog = new System.Windows.Forms.OpenFileDialog
						{
							Title = @"Import Targets",
							Multiselect = true,
							Filter = @"All Target Lists|*.xml;*.txt;*.csv;*.aatargets|Target Lists (*.xml)|*.xml|Text Files (*.txt)|*.txt|CSV Files (*.csv)|*.csv|Legacy Target Files (*.aatargets)|*.aatargets|All Files (*.*)|*.*",
						};

					using (var settings = this.Settings())
					{
						settings.ReadFileDialog(dialog, "Import Dialog");
					}

					if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						Prompt.ShowWaitPointer();

						ImportFiles(dialog.FileNames);
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		/// <summary>
		/// Imports each file in turn and reports files that yielded no targets. A cancelled CSV
		/// returns -1, not 0, so it is not listed as empty.
		/// </summary>
		private void ImportFiles(IEnumerable<string> filenames)
		{
			var badFiles = new List<string>();
			var fileNamesList = filenames.AsList();
			fileNamesList.ForEach(
				filename =>
				{
					if (ImportFile(filename) == 0)
					{
						badFiles.Add(filename);
					}
				});

			if (!badFiles.Any())
			{
				return;
			}

			// If every file was empty, a short notice replaces the per-file list.
			if (fileNamesList.Count == badFiles.Count)
			{
				Prompt.Notify("No targets were found.");
				return;
			}

			var message = new StringBuilder("Targets were imported. The following files contained no targets:");
			message.AppendLine();
			badFiles.ForEach(s => message.AppendLine(s));
			Prompt.Notify(message.ToString());
		}

		private void ImportZALVOTOInventoryCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();

				var computers = ZALVOTOInventoryIntegration.BrowseComputers();
				if (computers != null)
				{
					// Materialised once, so the same first element can be read after the names are
					// added.
					var computerList = computers.ToList();
					if (computerList.IsNotEmpty())
					{
						Prompt.ShowWaitPointer();

						computerList
							.ForEach(item => AddTarget(new TargetComputer(item.AssertNotNull().HostName)));

						// Use the scan user of the first computer as the deployment user.
						var username = computerList[0].AssertNotNull().ScanUser;

						// The first computer's ScanUser is passed as the parameter to the
						// SetDeploymentUser command.
						ConsoleCommands.SetDeploymentUser.Execute(username, this);
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void ImportSpiceworksCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();

				if (!SpiceworksSettings.Current.IsConfigured)
				{
					PreferencesWindow.ShowPanel(typeof (SpiceworksSettingsViewModel), null);
				}
				else
				{
					IEnumerable<SpiceworksComputerViewModel> computers = SelectSpiceworksComputersWindow.SelectComputers();
					if (computers != null)
					{
						Prompt.ShowWaitPointer();

						computers
							.ForEach(item => AddTarget(new TargetComputer(item.AssertNotNull().HostName)));
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void ImportTargetListCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				// Second guard next to the CanExecute check. RunWorkerAsync cannot start while the
				// worker is busy.
				if (_linkedTargetsWorker.IsBusy)
				{
					PromptService.Current.PromptOK("Target List", "Only one target list can be added at a time.", MessageBoxImage.None, null);
					return;
				}

				Prompt.ShowWaitPointer();

				var targetList = SelectTargetListWindow.GetTargetList(false);
				if (targetList != null)
				{
					RetrieveTargetsAsync(targetList);
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void ImportTargetListCommandCanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			// Marked handled so outer command bindings cannot override this result.
			e.CanExecute = !_linkedTargetsWorker.IsBusy;
			e.Handled = true;
		}

		/// <summary>
		/// Parses plain or CSV text into computer names and returns the number of distinct names,
		/// or -1 on cancel. Blank lines are dropped first, and the text counts as CSV only when
		/// every remaining line contains a comma.
		/// </summary>
		private int ImportText([NotNull] string data)
		{
			var lines = data.SplitLines()
				.Where(item => item != null && item.Trim().IsNotEmpty())
				.ToArray();

			var isCsv = lines.Length > 0 && lines.All(item => item.Contains(","));

			if (isCsv)
			{
				string message = "The first line in a CSV file may be a header, do you want to skip it?\r\n\r\nData from file:\r\n\r\n";

				// The prompt shows up to the first four lines so the user can see whether a header
				// is present.
				message += lines.Take(4).JoinLines();

				var result = Prompt.YesNoCancel(message);
				// Yes drops the first line, Cancel aborts with -1, and No keeps every line.
				switch (result)
				{
					case MessageBoxResult.Yes:
						lines = lines.Skip(1)
							.ToArray();
						break;
					case MessageBoxResult.Cancel:
						return -1;
				}
			}

			var targets = new HashSet<TargetComputer>();

			foreach (var row in lines)
			{
				// For CSV, only the first field is used as the name.
				var computerName = isCsv ?
					ParseCsvLine(row.Trim()) :
					row.Trim();

				// Trim out the deployment policy
				var match = Regex.Match(computerName, @"(.+?)\s");
				if (match.Success)
				{
					computerName = match.Groups[1].Value;
				}

				if (computerName.IsNotEmpty())
				{
					targets.Add(new TargetComputer(computerName));
				}
			}

			var results = AddTargets(targets);

			ShowImportResults(results);

			// The count covers names with invalid syntax as well, since it is taken before
			// AddTargets filters them.
			return targets.Count;
		}

		private int ImportXml([NotNull] XElement xml)
		{
			// A "Targets" root element is read as a flat list of Computer elements. The
			// invalid-name results are not shown on this path.
			if (xml.Name == "Targets")
			{
				var xmlTargets = new List<TargetComputer>();
				xml.Elements("Computer")
					.Select(item => new TargetComputer(item.Value))
					.ForEach(item => xmlTargets.Add(item));

				AddTargets(xmlTargets);

				return xmlTargets.Count;
			}

			// XML that is neither form returns 0. PasteText does not retry it as plain text.
			if (!Exporter.IsExport(xml, AppInfo.Executing.ProductCode))
			{
				return 0;
			}

			// Only the Target types restored by Importer are kept. Other imported objects are
			// filtered out.
			var targets = Importer.Import(xml, null, new[] { "Target" })
				.OfType<Target>()
				.ToList();

			var results = AddTargets(targets);

			ShowImportResults(results);

			return targets.Count;
		}

		/// <summary>
		/// Runs on the worker thread. Exceptions are stored in the result instead of thrown, so
		/// completion reads e.Result rather than e.Error. The wait pointer is marshalled to the UI
		/// dispatcher.
		/// </summary>
		private static void LinkedTargetsDoWork(object sender, [NotNull] DoWorkEventArgs e)
		{
			Exception exception = null;
			var targets = new List<TargetComputer>();
			var worker = (BackgroundWorker) sender;
			try
			{
				var targetList = e.Argument as TargetListViewModel;
				if (targetList != null)
				{
					System.Windows.Application.Current.Dispatcher.BeginInvoke((Action) Prompt.ShowWaitPointer);

					var computers = targetList.GetComputers(worker);
					computers.ForEach(item => targets.Add(new TargetComputer(item)));
				}
			}
			catch (Exception ex)
			{
				exception = ex;
			}

			// A cancelled run returns an empty list, so nothing is added on completion.
			if (worker.CancellationPending)
			{
				targets.Clear();
			}

			e.Result = new LinkedTargetsRetrieved(targets, exception);
		}

		private void LinkedTargetsOnRunWorkerCompleted(object sender, [NotNull] RunWorkerCompletedEventArgs e)
		{
			var linkedTargets = (LinkedTargetsRetrieved) e.Result;
			// Clears the entry that RetrieveTargetsAsync added, whether the run succeeded or
			// failed.
			Notifications.Clear();

			if (linkedTargets.Error != null)
			{
				// Cancellation is silent. Any other stored exception is shown as a warning and
				// nothing is added.
				if (!(linkedTargets.Error is OperationCanceledException))
				{
					PromptService.Current.Warning(linkedTargets.Error);
				}
				return;
			}

			if (linkedTargets.Targets.IsNotEmpty())
			{
				linkedTargets.Targets
					.ForEach(item => AddTarget(item));
			}
		}

		private void List_DragOver(object sender, [NotNull] DragEventArgs e)
		{
			// Allow Filename drop
			if (e.Data.HasFileDrop())
			{
				// Only file drops get a drag effect. Other data keeps its existing effects.
				e.Effects |= DragDropEffects.Move;
			}
		}

		private void List_Drop(object sender, [NotNull] DragEventArgs e)
		{
			try
			{
				// Drop Filename - import the dropped files.
				if (e.Data.HasFileDrop())
				{
					ImportFiles(e.Data.GetFileDrop());
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private static void OnShowBorderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The handler is copied to a local before the null check, so it cannot change between
			// the check and the call.
			System.Windows.DependencyPropertyChangedEventHandler handler = ((TargetsEditor) d).ShowBorderChanged;
			if (handler != null)
			{
				handler(d, e);
			}
		}

		/// <summary>
		/// Returns the first CSV field, or an empty string for a line with no fields. ImportText
		/// then skips that row.
		/// </summary>
		[NotNull]
		private static string ParseCsvLine([NotNull] string line)
		{
			var values = line.ParseCsvLine();
			if (values.Length <= 0)
			{
				return string.Empty;
			}
			return values[0].AssertNotNull();
		}

		private void PasteCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;

			if (!IsLoaded)
			{
				return;
			}

			try
			{
				var data = ClipboardEx.GetDataObject();

				// Paste is enabled only when the clipboard holds text.
				if (data.HasText())
				{
					e.CanExecute = true;
					return;
				}
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void PasteCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				PasteTargets();
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void PasteTargets()
		{
			var data = ClipboardEx.GetDataObject();

			// A custom clipboard format carrying an array of names is checked before text. Its
			// names are added directly, without text parsing or prompts.
			if (data.HasObject<string[]>("QuabeNix.ZALVOTOInventory.Clipboard.ComputerNames"))
			{
				string[] computerNames = data.GetObject<string[]>("QuabeNix.ZALVOTOInventory.Clipboard.ComputerNames").AssertNotNull();

				computerNames
					.ForEach(item => AddTarget(item));

				return;
			}

			if (data.HasText())
			{
				PasteText(data.GetText().AsString());
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
		private int PasteText([NotNull] string text)
		{
			// Text that parses as XML goes to ImportXml. Anything else is treated as lines.
			// Returns the import count.
			var xml = text.AsXElement();
			if (xml != null)
			{
				return ImportXml(xml);
			}

			return ImportText(text);
		}

		/// <summary>
		/// DNS lookups are stopped for removed computer entries even when there is no Targets list
		/// to remove them from.
		/// </summary>
		private void RemoveTargets([NotNull] params TargetViewModel[] targets)
		{
			if (Targets != null)
			{
				Targets.RemoveItems(targets);
			}

			targets.OfType<TargetComputerViewModel>()
				.ForEach(item => DnsLookup.Stop(item));
		}

		/// <summary>
		/// Adds a progress notification tied to the worker, then starts it.
		/// BackgroundWorker.RunWorkerAsync throws if the worker is already busy.
		/// </summary>
		public void RetrieveTargetsAsync(TargetListViewModel targetList)
		{
			Notifications.Add(
				new TargetRetrievalNotification(
					_linkedTargetsWorker,
					string.Empty, 
					string.Empty));

			_linkedTargetsWorker.RunWorkerAsync(targetList);
		}

		/// <summary>
		/// With 3 added and 1 duplicate the label reads "3 added 1 duplicate". With only 2
		/// duplicates it reads " 2 duplicate", with a leading space. Both counters are then reset
		/// for the next batch.
		/// </summary>
		private void ShowAddedCounts()
		{
			string message = string.Empty;
			if (_addedTargets > 0)
			{
				message = "{0} added".FormatWith(_addedTargets);
			}

			if (_duplicateTargets > 0)
			{
				message += " {0} duplicate".FormatWith(_duplicateTargets);
			}

			AddedLabel.Text = message;
			_addedTargets = _duplicateTargets = 0;

			AddedLabel.Show();
		}

		/// <summary>
		/// Raised from OnShowBorderChanged whenever the ShowBorder property changes.
		/// </summary>
		public event DependencyPropertyChangedEventHandler ShowBorderChanged;

		private void ShowImportResults(ImportResults results)
		{
			// A warning appears only when at least one name was invalid. The message is worded in
			// singular or plural form by count.
			if (results.InvalidNameCount > 0)
			{
				Prompt.Warning("{0} couldn't be imported".FormatWith(results.InvalidNameCount.ToString("1 item had an invalid name", "{0} items had invalid names")));
			}
		}

		private void TargetsChanged(object sender, [NotNull] NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			// Asks WPF to re-query CanExecute, so commands such as Export follow changes to the
			// list.
			System.Windows.Input.CommandManager.InvalidateRequerySuggested();
		}

		private void TargetsEditor_OnDataContextChanged(object sender, [NotNull] System.Windows.DependencyPropertyChangedEventArgs e)
		{
			// Unsubscribing from the previous list stops it from triggering requeries after the
			// DataContext moves to another list.
			var oldSet = e.OldValue as INotifyCollectionChanged;
			if (oldSet != null)
			{
				oldSet.CollectionChanged -= TargetsChanged;
			}

			var newSet = e.NewValue as INotifyCollectionChanged;
			if (newSet != null)
			{
				newSet.CollectionChanged += TargetsChanged;
			}
		}

		/// <summary>
		/// Skipped in the designer and in read-only mode. Otherwise it recreates a DnsLookup
		/// disposed by an earlier unload and starts lookups for computers already in the list.
		/// </summary>
		private void UserControl_Loaded(object sender, [NotNull] RoutedEventArgs e)
		{
			if (this.GetIsDesignMode())
			{
				return;
			}

			if (IsReadOnly)
			{
				return;
			}

			if (DnsLookup.IsDisposed)
			{
				DnsLookup = new DnsLookup();
			}

			if (!ReferenceEquals(Targets, null))
			{
				// Start DNS lookup for existing entries.
				foreach (var model in Targets.OfType<TargetComputerViewModel>())
				{
					DnsLookup.Start(model);
				}
			}
		}

		private void UserControl_Unloaded(object sender, [NotNull] RoutedEventArgs e)
		{
			// Disposes the lookup. UserControl_Loaded creates a new one if the control is shown
			// again.
			DnsLookup.Dispose();
		}

		/// <summary>
		/// Holds import statistics. Only invalid names are tracked, and ShowImportResults reports
		/// them.
		/// </summary>
		private sealed class ImportResults
		{
			public int InvalidNameCount { get; set; }
		}
	}
}
