/*
 * Code-behind for the application's main window: it handles the WPF routed commands that act on
 * nodes of the main tree (delete, duplicate, export, import, open, rename, create, sharing,
 * navigation) and shows one page control for the current tree selection. A selection change calls
 * ShowPage, which stores the node to show in _nextPage and either calls ShowNextPage directly or
 * defers it to idle time; ShowNextPage then reuses or builds a page control, hides the other pages
 * and sets CurrentPage. Every CanExecute handler starts at false, stays false until the window is
 * loaded, and logs exceptions at debug level, while Executed handlers report failures through
 * Prompt.Warning. The constructor restores the window size and subscribes to license and
 * deployment events. Window_Loaded restores tree state, queues startup prompts and hooks the
 * window procedure for single-instance activation.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Commands;
using QuabeNix.Output;
using QuabeNix.Controls;
using QuabeNix.MainTree;
using QuabeNix.Preferences;
using QuabeNix.QA;
using QuabeNix.Issues;
using System.Windows.Input;
using QuabeNix.Sharing;
using QuabeNix.QuaneVik.Sharing;
using QuabeNix.ViewModel;
using System.ComponentModel;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Deployments;
using QuabeNix.QuaneVik.Integration;
using QuabeNix.QuaneVik.Library;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.General;
using QuabeNix.QuaneVik.Targets;
using QuabeNix.Services;
using QuabeNix.Diagnostics;
using QuabeNix.License;

namespace QuabeNix.QuaneVik
{
	/// <summary>Interaction logic for MainWindow.xaml</summary>
	[PublicAPI]
	public sealed partial class MainWindow : Window, IReportSourceProvider
	{
		/// <summary>Identifies the <see cref="CurrentPage"/> dependency property, indicating the currently displayed page (hidden or visible).</summary>
		[NotNull]
		public static readonly DependencyProperty CurrentPageProperty =
			DependencyProperty.Register("CurrentPage", typeof(FrameworkElement), typeof(MainWindow), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Node that the next ShowNextPage call will display, written by ShowPage and read only
		/// when ShowNextPage runs, so a deferred call shows whatever node was requested last; null
		/// falls back to the welcome page.
		/// </summary>
		MainTreeNode _nextPage;

		/// <summary>Initializes a new instance of the MainWindow class.</summary>
		public MainWindow()
		{
			// InitializeComponent must run before the settings are read, because ReadWindowSize
			// works on the window's sizing properties; the settings object lives only for the
			// using block.
			this.InitializeComponent();
			using (var settings = this.Settings())
			{
				settings.ReadWindowSize(this);
			}
			// The title includes the license mode, so it is rebuilt on every license change, with
			// the call routed through this window's Dispatcher.
			ProductLicense.Current.LicenseChanged.Subscribe(() => Dispatcher.SafeInvoke(ShowTitle));
			// Deployment view models publish StartPrompt; the handler opens a DeploymentWindow for
			// that deployment and target list.
			DeploymentViewModel.CommandHandlers.StartPrompt.Published += Deployment_StartPrompt;

			PrintManager.EnableReportPrinting(this);
		}

		/// <summary>Gets or sets the currently displayed page (hidden or visible).</summary>
		public FrameworkElement CurrentPage
		{
			// Backed by CurrentPageProperty; it holds the page last chosen by ShowNextPage, which
			// stays in the Page panel even when hidden.
			get { return (FrameworkElement)this.GetValue(CurrentPageProperty); }
			set { this.SetValue(CurrentPageProperty, value); }
		}

		/// <summary>
		/// The window has nothing of its own to print; reporting is passed on to the current page
		/// through ChildProviders.
		/// </summary>
		bool IPrintSourceProviderBase.CanPrint => false;

		IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources => PrintableControl.EmptyPrintSources;

		IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
		{
			get
			{
				// Only the current page is offered as a child provider; any page that does not
				// implement IReportSourceProvider yields an empty list.
				var page = CurrentPage as IReportSourceProvider;
				if (page == null)
					return new List<IReportSourceProvider>();
				return new[] { page };
			}
		}
		/// <summary>
		/// Decides whether a new folder, package or target list may go under the node. A read-only
		/// node always refuses; otherwise only folder, package, target list and welcome page nodes
		/// accept. The node must not be null.
		/// </summary>
		private bool CanCreateFolderChildIn(MainTreeNode selectedNode)
		{
			if (selectedNode.DisplaySettings.IsReadOnly)
				return false;
			return selectedNode is FolderViewModelNode ||
				selectedNode is PackageViewModelNode ||
				selectedNode is TargetListViewModelNode ||
				selectedNode is WelcomePageViewModelNode;
		}

		/// <summary>
		/// An explicit package takes precedence; without one the node must be a package node. A
		/// selected target list with no package argument gives false.
		/// </summary>
		internal static bool CanDeployOnce(MainTreeNode node, PackageViewModel package = null)
		{
			if (package == null)
				package = (node as PackageViewModelNode)?.ViewModel;

			return (package != null) && package.CanDeploy;
		}

		internal static bool CanDuplicateNode(MainTreeNode node)
		{
			// Both conditions are needed: the node's view model must implement IDuplicatableNode
			// and must also report CanDuplicate.
			return (node != null) && (node.ViewModel is IDuplicatableNode) && ((IDuplicatableNode)node.ViewModel).CanDuplicate;
		}

		/// <summary>
		/// Two modes. With no parameter, every node in a non-empty selection must be non-null and
		/// exportable. With an enumerable parameter, a single exportable MainTreeNode inside it is
		/// enough. Example: selection [A exportable, B not] with a null parameter gives false,
		/// while the parameter [A, B] gives true. Any other non-null parameter gives false.
		/// </summary>
		internal static bool CanExportNodes(IEnumerable<MainTreeNode> nodes, object parameter)
		{
			var list = nodes.ToList();
			if ((parameter == null) && list.IsNotEmpty())
			{
				if (list.All(item => (item != null) && item.CanExport))
					return true;
			}
			if (parameter is IEnumerable enumerable)
			{
				foreach (var x in enumerable)
				{
					if (x is MainTreeNode && ((MainTreeNode)x).CanExport)
						return true;
				}
			}
			return false;
		}

		private static bool CanOpenNode(MainTreeNode node)
		{
			return (node is PackageViewModelNode) ||
				(node is TargetListViewModelNode);
		}

		/// <summary>Tells if the selected nodes can be opened.</summary>
		/// <param name="selectedItems">The selected nodes to open.</param>
		/// <returns><c>true</c> if all nodes can be opened; otherwise, <c>false</c>.</returns>
		public static bool CanOpenNodes(IEnumerable<MainTreeNode> selectedItems)
		{
			// Starts at true, so an empty selection can be opened; the loop stops at the first
			// node that is neither a package nor a target list.
			bool can = true;
			foreach (MainTreeNode node in selectedItems)
			{
				can &= CanOpenNode(node);
				if (!can)
					break;
			}
			return can;
		}

		internal static bool CanRenameNode(MainTreeNode node)
		{
			return (node != null) && node.CanRename;
		}

		#region Window Events (Alphabetical)
		void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.Close();
		}

		void DeleteCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				// The parameter may name the nodes or their view models explicitly; without one
				// the command acts on the tree selection.
				var selectedNodes = GetCommandNodes(e.Parameter);
				var selectedViewModels = selectedNodes.Select(item => item.ViewModel).ToList();

				// Each selected view model must be IDeletable and allow deletion, so one
				// undeletable item in a mixed selection disables the whole command.
				e.CanExecute = selectedViewModels.IsNotEmpty() &&
					selectedViewModels.All(item => item is IDeletable) &&
					selectedViewModels.Cast<IDeletable>().All(item => item.CanDelete);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void DeleteCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				// A parameter whose text converts to true through AsBool skips the confirmation
				// prompt below.
				var promptAnswer = (e.Parameter != null) && e.Parameter.ToString().AsBool();

				var rootNodes = GetCommandNodes(e.Parameter).AsList();
				// Each root is expanded to all its descendants, and Union then adds the roots and
				// removes duplicates, so a child selected together with its parent is handled
				// once.
				var selectedNodes = rootNodes
					.SelectMany(item => item.GetAllChildren())
					.Union(rootNodes)
					.ToList();
				var selectedViewModels = selectedNodes.Select(item => item.ViewModel).ToList();
				// The prompt has one line per view-model type, taken from the first item of that
				// type with the group's count. Three packages and one folder give two lines. A
				// view model that is not IDeletable makes the Cast throw, and the outer catch
				// reports it.
				var deleteQuestion = selectedViewModels.
					GroupBy(item => item.AssertNotNull().GetType()).
					Select(item => item.Cast<IDeletable>().First().GetDeletePrompt(item.Count())).
					JoinLines();
				deleteQuestion = "Delete these items?\r\n\r\n{0}".FormatWith(deleteQuestion);
				if (promptAnswer || Prompt.Ask(deleteQuestion))
				{
					Prompt.ShowWaitPointer();
					// Folders are kept apart and deleted after everything else, once their
					// contents are gone.
					var folders = selectedViewModels.OfType<FolderViewModel>().Cast<IDeletable>().ToList();
					var others = selectedViewModels.Cast<IDeletable>().Except(folders).ToList();
					// An item that is in use raises a specific exception; the user may then force
					// it with Delete(true), and declining leaves it in place. Any other exception
					// ends the whole loop through the outer catch.
					foreach (var deletable in others)
					{
						try
						{
							deletable.Delete();
						}
						catch (TargetListInUseException ex)
						{
							if (Prompt.Ask("{0} is in use by a schedule or other target list, delete anyway?".FormatWith(ex.TargetListName)))
								deletable.Delete(true);
						}
						catch (PackageInUseException ex)
						{
							if (Prompt.Ask("{0} is nested in another package, delete anyway?".FormatWith(ex.PackageName)))
								deletable.Delete(true);
						}
					}
					// Folders are deleted in passes, and each pass removes only folders that now
					// have no children. With A containing B, a pass that checks A first skips it,
					// deletes B, and the next pass deletes A. The loop stops when a pass removes
					// nothing, for example when a folder still holds an item that was not deleted.
					while (folders.IsNotEmpty())
					{
						var count = folders.Count;
						foreach (var item in folders.ToList())
						{
							if (((FolderViewModel)item).Node.Children.IsEmpty())
							{
								folders.Remove(item);
								item.Delete();
							}
						}
						if (count == folders.Count)
							break;
					}
				}
			}
			catch (Exception ex)
			{
				QuabeNix.Prompt.Warning(ex);
			}
		}

		private void Deployment_StartPrompt(StartPromptArgs args)
		{
			DeploymentWindow.Open(args.Deployment, false, true, null, args.TargetList);
		}

		internal static void DeployOnce(MainTreeNode node, object packageOrTargetList = null)
		{
			// The argument may be a package view model or a collection of targets; when it is not
			// a package, the package comes from the node. The targets are reduced to their names.
			// With no package at all, nothing opens.
			var package = packageOrTargetList as PackageViewModel ?? (node as PackageViewModelNode)?.ViewModel;
			var targetsList = packageOrTargetList as IEnumerable<TargetViewModel>;
			List<string> targetNameList = null;
			if (targetsList != null)
			{
				targetNameList = new List<string>();
				foreach (TargetViewModel target in targetsList)
					targetNameList.Add(target.Name);
			}

			if (package != null)
			{
				DeploymentWindow.Open(new DeploymentViewModel(package, targetNameList), false, true);
			}
		}

		void DeployOnceCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				// A package given as the command parameter overrides the selected tree node.
				e.CanExecute = CanDeployOnce(Tree.SelectedItem, e.Parameter as PackageViewModel);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void DeployOnceCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				DeployOnce(Tree.SelectedItem, e.Parameter);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		void Duplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				e.CanExecute = MainWindow.CanDuplicateNode(Tree.SelectedItem);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void Duplicate_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The duplicate becomes the selection; if duplication fails, DuplicateNode returns
			// null and that null is assigned.
			Tree.SelectedItem = MainWindow.DuplicateNode(Tree.SelectedItem);
		}

		internal static MainTreeNode DuplicateNode(MainTreeNode node)
		{
			try
			{
				MainTreeNode parentNode = node.ParentNode;
				var package = node.ViewModel as PackageViewModel;
				// A package with a SharedDatabaseId is copied into the default library import
				// folder instead of beside the original, or with no parent when that folder is not
				// set.
				if ((package != null) && (package.SharedDatabaseId != null))
				{
					if (FolderViewModel.DefaultLibraryImportFolder != null)
						parentNode = FolderViewModel.DefaultLibraryImportFolder.Node;
					else
						parentNode = null;
				}
				Prompt.ShowWaitPointer();
				// The cast assumes the view model is IDuplicatableNode; otherwise the cast throws,
				// the user is warned and null is returned.
				return ((IDuplicatableNode)node.ViewModel).Duplicate(parentNode) as MainTreeNode;
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
				return null;
			}
		}
		void EnableSharing_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;
			try
			{
				var selectedViewModels = Tree.SelectedItems.Select(item => item.ViewModel).OfType<IShareableItem>().ToList();
				// The parameter is the new CanShare value as a nullable bool, so a parameter that
				// is neither null nor a bool throws and the command stays disabled. It is enabled
				// when some item differs from that value and every item allows sharing.
				var removing = (bool?)e.Parameter;

				e.CanExecute = selectedViewModels.IsNotEmpty() &&
					selectedViewModels.Any(item => item.CanShare != removing) &&
					selectedViewModels.All(item => item.AllowSharing);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void EnableSharing_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				var selectedViewModels = Tree.SelectedItems.Select(item => item.ViewModel).OfType<IShareableItem>().ToList();
				var removing = (bool?)e.Parameter;
				// Only items whose value differs are changed, and each one is committed at once
				// through IChangeTracking.AcceptChanges, which the shareable view model must
				// implement.
				foreach (var item in selectedViewModels.Where(item => item.CanShare != removing))
				{
					item.CanShare = removing;
					((IChangeTracking)item).AcceptChanges();
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		void ExitCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.Close();
		}

		void Export(params MainTreeNode[] items)
		{
			// The items pass through NormalizeSelection first, and the first remaining item
			// supplies the default file name, so the normalized list must not be empty.
			items = MainTreeNode.NormalizeSelection(items).ToArray();
			var defaultFileName = items[0].AssertNotNull().Title;
			// A single item uses its own title. Several items of one kind get a kind label, and a
			// mixed selection gets "Export". The name is then made file-safe.
			if (items.Length > 1)
			{
				if (items.All(item => item is PackageViewModelNode))
				{
					defaultFileName = "Multiple Packages";
				}
				else if (items.All(item => item is TargetListViewModelNode))
				{
					defaultFileName = "Multiple Target Lists";
				}
				else if (items.All(item => item is FolderViewModelNode))
				{
					defaultFileName = "Mutliple Folders";
				}
				else
				{
					defaultFileName = "Export";
				}
			}
			var dialog = new System.Windows.Forms.SaveFileDialog
			{
				Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*",
				AddExtension = true,
				DefaultExt = "xml",
				RestoreDirectory = true,
				Title = "Export Selected Items",
				ValidateNames = true,
				FileName = defaultFileName.MakeSafeFileName()
			};
			// The dialog's remembered state is restored from the settings stored under the
			// "Export" key.
			using (var settings = this.Settings())
				settings.ReadFileDialog(dialog, "Export");
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// All items go into one XML document, so each node must implement IExportable for
				// the Cast to succeed.
				var doc = Exporter.Export(AppInfo.Executing, items.Cast<IExportable>());
				doc.Save(dialog.FileName);
			}
		}

		void ExportCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				e.CanExecute = CanExportNodes(Tree.SelectedItems, e.Parameter);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void ExportCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			ExportNodes(Tree.SelectedItems, e.Parameter);
		}

		/// <summary>
		/// Static entry point that routes through App.MainWindow. With a null parameter it exports
		/// the given nodes. With an enumerable parameter it exports only the exportable
		/// MainTreeNodes in it, and any other element makes the Cast throw and is reported. Any
		/// other parameter does nothing.
		/// </summary>
		internal static void ExportNodes(IEnumerable<MainTreeNode> nodes, object parameter)
		{
			try
			{
				if (parameter == null)
					App.MainWindow.Export(nodes.ToArray());
				else if (parameter is IEnumerable ie)
					App.MainWindow.Export(ie.Cast<MainTreeNode>().Where(item => item.CanExport).ToArray());
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		/// <summary>
		/// An enumerable parameter is read as nodes; if it holds no nodes, any node view models in
		/// it are mapped to their Node. In a mixed list only the nodes are kept. Without an
		/// enumerable parameter the tree selection is used.
		/// </summary>
		private IEnumerable<MainTreeNode> GetCommandNodes(object parameter)
		{
			if (parameter is IEnumerable parameterItems)
			{
				var nodeSelection = parameterItems.OfType<object>().ToList();
				var nodes = nodeSelection.OfType<MainTreeNode>().ToList();
				if (nodes.IsEmpty())
					nodes = nodeSelection.OfType<IMainTreeNodeViewModel>().Select(item => item.Node).ToList();
				return nodes;
			}
			return Tree.SelectedItems;
		}

		/// <summary>Scrolls to the given node.</summary>
		/// <param name="node">The node to scroll to.</param>
		public void GotoNode(MainTreeNode node)
		{
			// Reselecting the node that is already selected does nothing, so the page is not
			// rebuilt; otherwise the explicit node makes ShowPage display it at once.
			if (Tree.SelectedItem != node)
			{
				Tree.SelectedItem = node;
				this.ShowPage(node);
			}
		}

		void GoToPageCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				// A Type parameter enables the command when it is any node type or any node
				// view-model type.
				var t = e.Parameter as Type;
				if (t != null)
				{
					if (typeof(MainTreeNode).IsAssignableFrom(t) ||
						typeof(IMainTreeNodeViewModel).IsAssignableFrom(t))
					{
						e.CanExecute = true;
						return;
					}
				}
				var param = e.Parameter;
				// A selection of exactly one node is unwrapped to that node; a selection of two
				// nodes matches none of the types below and disables the command.
				var selection = e.Parameter as SelectedMainTreeNodesCollection;
				if (selection != null && selection.Count() == 1)
					param = selection.FirstOrDefault() ?? e.Parameter;
				e.CanExecute = (param is MainTreeNode) || (param is IMainTreeNodeViewModel) || (param is ScheduleViewModel) || (param is DeploymentViewModel) || (param is AutoDeploySchedulePackageViewModel);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void GoToPageCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				var param = e.Parameter;
				var selection = e.Parameter as SelectedMainTreeNodesCollection;
				if (selection != null && selection.Count() == 1)
					param = selection.FirstOrDefault() ?? e.Parameter;
				var t = e.Parameter as Type;
				if (t != null)
				{
					// The tree is searched for the first node whose runtime type is exactly this
					// type; subclasses do not match.
					var node = Tree.FindNode(item => item.GetType() == t);
					if (node != null)
						Tree.SelectedItem = node;
				}
				else if (param is MainTreeNode)
				{
					Tree.SelectedItem = param as MainTreeNode;
				}
				else if (param is IMainTreeNodeViewModel)
				{
					Tree.SelectedItem = ((IMainTreeNodeViewModel)param).Node;
				}
				else if (param is ScheduleViewModel)
				{
					var schedule = (ScheduleViewModel)param;
					// If the current page shows a package that has this schedule attached locally,
					// the schedule is shown inside that package page. Otherwise the all-schedules
					// node is selected, and ShowPage with an explicit node runs ShowNextPage at
					// once, so CurrentPage is already the schedules page when it is cast on the
					// next lines.
					var package = CurrentPage?.DataContext as PackageViewModel;
					if (package != null && schedule.LocalSchedulePackages.IsAttached(package.Id))
						((PackagePage)CurrentPage.AssertNotNull()).GotoSchedule(schedule);
					else
					{
						var node = AllSchedulesViewModel.Current.Node;
						Tree.SelectedItem = node;
						this.ShowPage(node);
						((AllSchedulesPage)CurrentPage.AssertNotNull()).GotoSchedule(schedule);
					}
				}
				else if (param is DeploymentViewModel)
				{
					var deployment = (DeploymentViewModel)param;
					// On the all-deployments page the deployment is shown in place; otherwise the
					// deployment's package page opens unless it is already the current page.
					if (CurrentPage is AllDeploymentsPage)
						((AllDeploymentsPage)CurrentPage).ShowDeployment(deployment);
					else
					{
						if ((CurrentPage == null) || (CurrentPage.DataContext != deployment.Package))
						{
							if (deployment.Package != null)
							{
								Tree.SelectedItem = deployment.Package.Node;
								this.ShowPage(deployment.Package.Node);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		void ImportCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				// Checked in order: a target passed as the parameter; then a collection of import
				// sources; then the tree selection. With the selection, a single selected import
				// target that refuses blocks file and XML imports, and the command is then enabled
				// only if every selected node is an import source that can be copied.
				var otherTarget = e.Parameter as IImportTarget;
				if ((otherTarget != null) && otherTarget.CanImportTo)
				{
					e.CanExecute = true;
				}
				else
				{
					var imports = e.Parameter as IEnumerable<IImportSource>;
					if (imports != null)
					{
						e.CanExecute = imports.All(item => item.CanImportFrom);
					}
					else
					{
						var nodeSelection = Tree.SelectedItems.ToList();
						// A target is found only when exactly one node is selected and its view
						// model is an IImportTarget; in every other case it is null, which counts
						// as allowed.
						var target = (nodeSelection.Count == 1) ? nodeSelection[0].ViewModel as IImportTarget : null;
						if ((target == null) || target.CanImportTo)
						{
							var xml = e.Parameter as System.Xml.Linq.XElement;
							if (xml != null)
								e.CanExecute = Importer.CanImport(xml);
							else
								e.CanExecute = (e.Parameter == null) || (e.Parameter is IEnumerable<string>) || (e.Parameter is Uri);
						}
						else if (nodeSelection.IsNotEmpty())
						{
							if (nodeSelection.All(item => (item.ViewModel is IImportSource)
								&& (item.ViewModel as IImportSource).CanImportFrom))
							{
								e.CanExecute = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void ImportCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				var importSources = e.Parameter as IEnumerable<IImportSource>;
				if (importSources != null)
				{
					// Import sources are copied by exporting their models to XML and importing
					// that XML into the default library import folder, or with no parent if none
					// is set. The new folders and packages are selected and moved to the end of
					// their siblings. An empty source list falls through to the paths below.
					var exportItems = importSources.Select(item => item.ExportModel).ToList();
					if (exportItems.IsNotEmpty())
					{
						var xml = Exporter.Export(AppInfo.Executing, exportItems);
						var parent = FolderViewModel.DefaultLibraryImportFolder?.Model;
						var imported = Importer.Import(xml, parent).ToList();
						var nodes = new System.Collections.Generic.List<MainTreeNode>();
						imported.OfType<Folder>().Select(item => FolderViewModel.Get(item.Id)).Where(item => item != null).Select(item => item.Node).ForEach(nodes.Add);
						imported.OfType<Package>().Select(item => PackageViewModel.Get(item.Id)).Where(item => item != null).Select(item => item.Node).ForEach(nodes.Add);
						Tree.SelectItems(nodes);
						nodes.ForEach(MoveNewItemToBottom);
						return;
					}
				}
				// Here the target is the first selected node's view model; it is null when there
				// is no selection or that view model is not an import target.
				var otherTarget = Tree.SelectedItems.Select(item => item.ViewModel as IImportTarget).FirstOrDefault();
				if ((otherTarget == null) || otherTarget.CanImportTo)
				{
					var xml = e.Parameter as System.Xml.Linq.XElement;
					if (xml != null)
					{
						Importer.Import(xml, otherTarget?.TargetModel);
					}
					else
					{
						// A list of file names passed as the parameter is used as given; otherwise
						// the user picks files, and a cancelled dialog yields an empty list, which
						// does nothing.
						var imports = (e.Parameter as IEnumerable<string>) ?? PromptForImportFile();
						if (imports.IsNotEmpty())
							imports.ForEach(ImportFile);
					}
				}
				else
				{
					// The selected target refuses imports, so selected import sources are copied
					// through export and import into the library import folder. Ids without a view
					// model give null entries in the node list.
					var nodeSelection = Tree.SelectedItems.ToList();
					if (nodeSelection.IsNotEmpty())
					{
						if (nodeSelection.All(item => (item.ViewModel is IImportSource)
							&& (item.ViewModel as IImportSource).CanImportFrom))
						{
							var xml = Exporter.Export(AppInfo.Executing, nodeSelection);
							var parent = FolderViewModel.DefaultLibraryImportFolder?.Model;
							var imported = Importer.Import(xml, parent).ToList();
							var nodes = new System.Collections.Generic.List<MainTreeNode>(imported.OfType<Folder>().Select(item => FolderViewModel.Get(item.Id)?.Node));
							nodes.AddRange(imported.OfType<Package>().Select(item => PackageViewModel.Get(item.Id)?.Node));
							Tree.SelectItems(nodes);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning("Failed to import package", ex);
			}
		}

		/// <summary>
		/// A missing file is ignored. An importable file is imported under the selected node's
		/// target model and its result shown. Any other file becomes a new, unsaved package with
		/// one install step for that file, placed in the current folder and opened for editing.
		/// </summary>
		internal void ImportFile(string fileName)
		{
			try
			{
				if (!System.IO.File.Exists(fileName))
					return;
				if (Importer.IsImportableFileName(fileName))
				{
					try
					{
						Prompt.ShowWaitPointer();
						var node = Tree.SelectedItem;
						var target = (node?.ViewModel as IImportTarget)?.TargetModel;
						var imported = Importer.Import(fileName, target).ToList();
						ShowImported(imported, fileName);
					}
					catch (Exception ex)
					{
						Prompt.Warning(ex);
						Log.Current.Error(ex);
					}
				}
				else
				{
					var package = new Package("New Package");
					var step = new InstallStep { FileName = fileName };
					package.Definition.Steps.Add(step);
					package.FolderId = Tree.CurrentFolderId;
					var packageViewModel = new PackageViewModel(package);
					PackageWindow.Open(packageViewModel, packageViewModel.Steps.FirstOrDefault());
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		/// <summary>
		/// Puts the node after all its siblings by setting its SortOrder to the highest sibling
		/// value plus one, then saves it. Siblings at 0, 3 and 5 give 6; the node counts as its own
		/// sibling, so one already at 5 also moves to 6. The display settings must implement
		/// IMainTreeNodeDisplaySettingsEdit.
		/// </summary>
		private void MoveNewItemToBottom(MainTreeNode node)
		{
			if ((node != null) && (node.ParentNode != null))
			{
				var siblingSettings = node.ParentNode.Children.Select(item => item.DisplaySettings).ToList();
				if (siblingSettings.Any())
				{
					var highest = siblingSettings.Max(item => ((IMainTreeNodeDisplaySettingsEdit)item).SortOrder);
					((IMainTreeNodeDisplaySettingsEdit)node.DisplaySettings).SortOrder = highest + 1;
					node.DisplaySettings.Save();
				}
			}
		}

		void NewFolderCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				var selectedItems = Tree.SelectedItems.ToList();
				// Allowed with nothing selected, or when the first selected node accepts new
				// children.
				e.CanExecute = (selectedItems.Count == 0) || this.CanCreateFolderChildIn(selectedItems[0]);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void NewFolderCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// The new folder goes under the current folder and is committed only if the dialog
				// is accepted. Its view model is then fetched again by id before it is moved to
				// the end and selected.
				var folder = new Folder { ParentId = Tree.CurrentFolderId };
				var viewModelFolder = new FolderViewModel(folder);
				var accepted = NewFolderWindow.EditFolder(this, folder);
				if (accepted)
				{
					viewModelFolder.AcceptChanges();
					viewModelFolder = FolderViewModel.Get(folder.Id);
					if (viewModelFolder != null)
					{
						MoveNewItemToBottom(viewModelFolder.Node);
						Tree.SelectedItem = FolderViewModel.Get(viewModelFolder.Id).AssertNotNull().Node;
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		void NewPackageCommand_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				var selectedItems = Tree.SelectedItems.ToList();
				// Unlike the folder and target list commands, any selection count other than one
				// enables this command; only a single selected node is checked.
				e.CanExecute = (selectedItems.Count != 1) || this.CanCreateFolderChildIn(selectedItems[0]);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void NewPackageCommand_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				// SortNewPackage is handed to the package window as a callback that takes the
				// saved package's id.
				PackageWindow.Open(new PackageViewModel(Tree.CurrentFolder), null, this.SortNewPackage);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		void NewNestedPackageCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				var selectedItems = Tree.SelectedItems.ToList();
				// At least two nodes must be selected, and every one must be a package.
				e.CanExecute = (selectedItems.Count > 1) && selectedItems.All(item => item is PackageViewModelNode);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void NewNestedPackageCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// Parents that are not folder nodes are dropped, then the new package uses the
				// common folder only if all remaining parents match and that folder is not shared.
				// Two packages in local folder F give F; one in F and one in G give no folder.
				var parentNodes = Tree.SelectedItems.Select(item => item.ParentNode).OfType<FolderViewModelNode>().ToList();
				var parent = parentNodes.FirstOrDefault();
				parent = parentNodes.All(item => item == parent) ? parent : null;
				var folder = (parent != null) && (parent.ViewModel.SharedDatabaseId == null) ? parent.ViewModel : null;
				var items = Tree.SelectedItems.OfType<PackageViewModelNode>().Select(item => item.ViewModel);
				Prompt.ShowWaitPointer();
				var package = new PackageViewModel(folder);
				foreach (var item in items)
				{
					// Each selected package becomes a nested-package step named after it, in
					// selection order.
					var step = new NestedPackageStepViewModel(package, new NestedPackageStep(item.Id));
					step.Title = item.Name;
					package.Steps.Add(step);
				}
				PackageWindow.Open(package, null, SortNewPackage);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		void NewTargetListCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				var selectedItems = Tree.SelectedItems.ToList();
				e.CanExecute = (selectedItems.Count == 0) || this.CanCreateFolderChildIn(selectedItems[0]);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void NewTargetListCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				var viewModelTargetList = new TargetListViewModel(Tree.CurrentFolder);
				// The callback gets the id of the saved list, then moves its node to the end and
				// selects it.
				TargetListWindow.Open(viewModelTargetList, id =>
				{
					TargetListViewModel targetListViewModel = TargetListViewModel.Get(id);
					if (targetListViewModel != null)
					{
						this.MoveNewItemToBottom(targetListViewModel.Node);
						this.Tree.SelectedItem = targetListViewModel.Node;
					}
				});
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			// The automation peer is built through QAApplication.Initialize, which is given the
			// base factory and the name of the QA assembly.
			return QAApplication.Initialize(base.OnCreateAutomationPeer, "QuaneVik.QA.dll");
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			// Runs through the ViewModelEventInitializer attribute and subscribes once for the
			// whole type, not once for each window.
			ScheduleViewModel.CommandHandlers.OnCreateScheduleFinished.Published += OnCreateScheduleFinished_Published;
		}

		static void OnCreateScheduleFinished_Published(ScheduleViewModel schedule)
		{
			// A schedule created from the current package page is shown there. Otherwise the app
			// goes to the all-schedules node and shows the schedule if that page became current.
			var packagePage = PackagePage.CurrentMainWindowPage;
			if ((packagePage != null) &&
					packagePage.Package.Schedules.Contains(schedule))
			{
				packagePage.GotoSchedule(schedule);
				return;
			}
			App.MainWindow.GotoNode(AllSchedulesViewModel.Current.Node);
			var schedulesPage = AllSchedulesPage.CurrentMainWindowPage;
			if (schedulesPage != null)
				schedulesPage.GotoSchedule(schedule);
		}

		void OpenBackgroundServicePreferences_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PreferencesWindow.ShowPanel(typeof(ServerServiceViewModel));
		}

		void OpenCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				e.CanExecute = MainWindow.CanOpenNodes(Tree.SelectedItems);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void OpenCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			MainWindow.OpenNodes(Tree.SelectedItems, e.Parameter);
		}

		/// <summary>
		/// Packages open in a PackageWindow, with the parameter as the step to show when it is a
		/// PackageStepViewModel; target lists open with no preselection. Other node kinds are
		/// skipped, and an exception stops the remaining nodes.
		/// </summary>
		internal static void OpenNodes(IEnumerable<MainTreeNode> nodes, object parameter)
		{
			try
			{
				nodes.ForEach(item =>
				{
					var package = item as PackageViewModelNode;
					if (package != null)
						PackageWindow.Open(package.ViewModel, parameter as PackageStepViewModel);
					var targetList = item as TargetListViewModelNode;
					if (targetList != null)
						TargetListWindow.Open(targetList.ViewModel, null);
				});
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		[NotNull]
		private IEnumerable<string> PromptForImportFile()
		{
			// Allows multiple selection and restores the state stored under "Import"; cancelling
			// returns an empty list, never null.
			var dialog = new System.Windows.Forms.OpenFileDialog
			{
				Filter = "Importable Files|*.xml;*.pdqdld;*.pdqpkg;*.pdqi;*.pdqinstaller"
					+ "|XML Files|*.xml"
					+ "|Library Download|*.pdqdld"
					+ "|Package Files|*.pdqpkg"
					+ "|Legacy Package Files|*.pdqi;*.pdqinstaller"
					+ "|All Files|*.*",
				AddExtension = true,
				DefaultExt = "xml",
				CheckFileExists = true,
				RestoreDirectory = true,
				Title = "Import",
				ValidateNames = true,
				Multiselect = true
			};
			using (var settings = this.Settings())
				settings.ReadFileDialog(dialog, "Import");
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				return dialog.FileNames;
			else
				return new List<string>();
		}

		/// <summary>
		/// The tree state is saved, all cached page controls are dropped, and a full sharing
		/// refresh is requested before the app view model reloads. The tree state is then restored.
		/// CurrentPage is cleared so that ShowPage builds the page at once instead of deferring.
		/// </summary>
		void Refresh()
		{
			Prompt.ShowWaitPointer();

			using (var settings = this.Settings())
				Tree.SaveSettings(settings);
			Page.Children.Clear();

			SharingSettings.Current.RequestFullRefresh = true;
			AppViewModel.Current.Reload.Execute();

			using (var settings = this.Settings())
				Tree.LoadSettings(settings);

			CurrentPage = null;
			this.ShowPage();
		}

		void RefreshCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Prompt.ShowWaitPointer();
			this.Refresh();
		}

		void Rename_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!this.IsLoaded)
				return;

			try
			{
				e.CanExecute = CanRenameNode(Tree.SelectedItem);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void Rename_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				RenameNode(Tree.SelectedItem);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		internal static void RenameNode(MainTreeNode node)
		{
			try
			{
				if (node != null)
				{
					// A null name means the dialog was cancelled. After renaming, changes are
					// committed when the view model tracks them.
					var newName = RenameItemWindow.EditName(App.MainWindow, node.Title);
					if (newName != null)
					{
						node.Rename(newName);
						if (node.ViewModel is IChangeTracking)
							((IChangeTracking)node.ViewModel).AcceptChanges();
					}
				}
			}
			catch (Exception ex)
			{
				QuabeNix.Prompt.Warning(ex);
			}
		}

		void ShowDiagnoseCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			// Enabled only when the parameter is an Error, the type the Executed handler casts to.
			e.CanExecute = e.Parameter is Error;
		}

		void ShowDiagnoseCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			DiagnoseWindow.Show((Error)e.Parameter);
		}

		void ShowImported(IList<object> imported, string fileName)
		{
			if (imported.IsNotEmpty())
			{
				// A result made up only of targets becomes a new target list named after the file,
				// or "New Target List" when that name is empty. It is placed in the current folder
				// and opened for editing, and the steps below are skipped.
				if (imported.All(item => item is Target))
				{
					var newList = new TargetList(StringExtensions.AsString(System.IO.Path.GetFileNameWithoutExtension(fileName)).IfEmpty("New Target List"));
					newList.Targets.AddItems(imported.Cast<Target>());
					newList.FolderId = Tree.CurrentFolderId;
					var viewModelTargetList = new TargetListViewModel(newList);
					TargetListWindow.Open(viewModelTargetList, id =>
					{
						var targetListViewModel = TargetListViewModel.Get(id);
						if (targetListViewModel != null)
							Tree.SelectedItem = targetListViewModel.Node;
					});
					return;
				}
			}

			// Library packages are passed to the library page, and every exception returned in the
			// result is shown as a warning.
			LibraryPage.ShowImportedLibraryPackages(imported);

			// Show any import error(s).
			foreach (var ex in imported.OfType<Exception>())
				Prompt.Warning(ex);

			{
				// Select schedule nodes.
				if (imported.All(item => item is Schedule))
				{
					// A result made up only of schedules opens the first matching schedule. An
					// empty result passes All, but it finds no schedules.
					var importedIds = imported.OfType<Schedule>().Select(item => item.Id);
					var schedules = ScheduleViewModel.AllSchedules.Where(item => importedIds.Contains(item.Id)).ToList();
					if (schedules.Any())
					{
						NavigationCommands.GoToPage.Execute(schedules.FirstOrDefault(), this);
					}
				}
				// Results with more than one item stop here, so the package, folder and target
				// list selection below runs only for a single item.
				if (imported.Count > 1)
					return;
			}

			{
				// Select package nodes.
				var packages = imported.OfType<Package>().Select(item => PackageViewModel.Get(item.Id)).Where(item => item != null).ToList();
				// Packages are tried before folders and folders before target lists; the first
				// kind found is moved to the end and selected.
				if (packages.IsNotEmpty())
				{
					packages.ForEach(item => this.MoveNewItemToBottom(item.Node));
					Tree.SelectedItem = packages.First().Node;
					return;
				}
			}

			{
				// Select folder nodes.
				var folders = imported.OfType<Folder>().Select(item => FolderViewModel.Get(item.Id)).Where(item => item != null).ToList();
				if (folders.IsNotEmpty())
				{
					folders.ForEach(item => this.MoveNewItemToBottom(item.Node));
					Tree.SelectedItem = folders.First().Node;
					return;
				}
			}

			{
				// Select target list nodes.
				var targetLists = imported.OfType<TargetList>().Select(item => TargetListViewModel.Get(item.Id)).Where(item => item != null).ToList();
				if (targetLists.IsNotEmpty())
				{
					targetLists.ForEach(item => this.MoveNewItemToBottom(item.Node));
					Tree.SelectedItem = targetLists.First().Node;
					return;
				}
			}
		}

		void ShowLicenseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PreferencesWindow.ShowPanel(typeof(ProductLicenseViewModel));
		}

		void ShowNextPage()
		{
			// When two or more packages are selected and nothing else, a single
			// MultiplePackagePage, reused if it already exists, shows all of them.
			FrameworkElement page = null;
			var previousPage = CurrentPage;
			if (Tree.SelectedItems.Count(item => item is PackageViewModelNode) > 1)
			{
				if (Tree.SelectedItems.All(item => item is PackageViewModelNode))
				{
					page = Page.Children.OfType<MultiplePackagePage>().FirstOrDefault();
					if (page == null)
						page = new MultiplePackagePage();
					page.DataContext = Tree.SelectedItems.Select(item => item.ViewModel).OfType<PackageViewModel>().ToList();
				}
			}
			// Otherwise _nextPage, or the welcome node when it is null, decides the page.
			var node = _nextPage ?? WelcomePageViewModel.Current.Node;
			if (page == null)
			{
				// The previous page is reused when it already shows this view model. If not, the
				// cached page of the control type named by PageControlAttribute is reused, and
				// otherwise one is built, so each control type has at most one instance whose
				// DataContext is swapped.
				if ((previousPage != null) && (previousPage.DataContext == node.ViewModel))
				{
					page = previousPage;
				}
				else
				{
					page = Page.Children.OfType<FrameworkElement>().FirstOrDefault(item => item.GetType() == PageControlAttribute.GetControlType(node.ViewModel));
					if (page == null)
					{
						var controlType = PageControlAttribute.GetControlType(node.ViewModel);
						// A view model with no page control type falls back to the welcome page by
						// calling this method again.
						if (controlType == null)
						{
							_nextPage = WelcomePageViewModel.Current.Node;
							this.ShowNextPage();
							return;
						}
						page = (FrameworkElement)controlType.Construct();
					}
					page.DataContext = node.ViewModel;
				}
			}
			if (page != null)
			{
				// New pages are added to the Page panel once and kept there. All other pages are
				// hidden, and the loading indicator is collapsed after the switch.
				if (!Page.Children.Contains(page))
				{
					Page.Children.Add(page);
				}
				Page.Children.OfType<FrameworkElement>().Where(item => item != page).ForEach(item => item.Hide());
				page.Show();
			}
			CurrentPage = page;

			this.LoadingPageControl.Collapse();
		}

		void ShowPage(MainTreeNode node = null)
		{
			// With no explicit node, a single selected node is used; a multiple selection leaves
			// _nextPage null.
			_nextPage = node;
			if ((_nextPage == null) && (Tree.SelectedItems.Count() == 1))
				_nextPage = Tree.SelectedItem;
			// An explicit node, or having no page yet, shows the page at once. Otherwise a loading
			// indicator appears and ShowNextPage runs at ApplicationIdle priority, and because it
			// reads _nextPage when it runs, quick selection changes all end on the latest node.
			if ((CurrentPage == null) || (node != null))
			{
				this.ShowNextPage();
				return;
			}
			this.LoadingPageControl.Show();
			Dispatcher.BeginInvoke(new Action(this.ShowNextPage), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
		}

		void ShowPreferencesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PreferencesWindow.Open();
		}

		void ShowServerServiceNotRunning()
		{
			try
			{
				// While the service reports busy, the check queues itself again on the dispatcher.
				// The preferences panel opens only when the service is neither running nor
				// starting, and errors are only logged.
				ServerService.Current.RefreshRunning();
				if (ServerService.Current.IsBusy)
				{
					Dispatcher.BeginInvoke(new Action(ShowServerServiceNotRunning));
				}
				else if (!ServerService.Current.IsRunning && !ServerService.Current.IsStarting)
				{
					PreferencesWindow.ShowPanel(typeof(ServerServiceViewModel));
				}
			}
			catch (Exception ex)
			{
				Log.Current.Error(ex);
			}
		}

		private void ShowStartupStuff()
		{
			// Prompt the user to configure the server service if it is not installed and running.
			if (!Program.IsDebug)
				ShowServerServiceNotRunning();

			// Allow the user to set a missing repository path.
			Preferences.RepositoryPreferencesControl.PromptMissing();

			// Process anything passed on the command line.
			var commandLine = Environment.GetCommandLineArgs().Skip(1).ToList();
			if (commandLine.Count > 0)
			{
				QuabeNix.QuaneVik.Integration.CommandLine.ProcessCommandLine(commandLine);
			}
		}

		void ShowTitle()
		{
			// The title is the product name, the version and the license mode. A non-release build
			// launched with a command line ending in "hide-version" shows only the major version.
			var showVersion = true;
			if (!QuabeNix.AppInfo.Executing.IsRelease &&
				Environment.CommandLine.EndsWithIgnoreCase("hide-version"))
				showVersion = false;
			var version = QuabeNix.AppInfo.Entry.VersionText;
			if (!showVersion)
				version = AppInfo.Executing.Version.Major.AsString();
			var mode = ProductLicenseViewModel.Current.ModeText;
			this.Title = "{0} {1} {2}".FormatWith(QuabeNix.AppInfo.Entry.ProductName, version, mode);
		}

		private void SortNewPackage(PackageId packageId)
		{
			PackageViewModel package = PackageViewModel.Get(packageId);
			if (package != null)
			{
				this.MoveNewItemToBottom(package.Node);
			}
		}

		void Tree_SelectionChanged(object sender, EventArgs eventArgs)
		{
			this.ShowPage();
		}

		void Window_Closing(object sender, [NotNull] System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// The flag saved here tells the next Window_Loaded to reopen the preferences
				// window. Closing is cancelled if any secondary window refuses to close.
				Prompt.ShowWaitPointer();

				// Write properties and close all other open windows.
				using (var settings = this.Settings())
				{
					Tree.SaveSettings(settings);
					settings.WriteBoolean("Preferences Open", App.Current.Windows.OfType<PreferencesWindow>().IsNotEmpty());
				}
				if (!App.Current.CloseAllSecondaryWindows())
					e.Cancel = true;
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		/// <summary>Performs all loading requiring a valid window handle.</summary>
		/// <param name="sender">Object invoking this function.</param>
		/// <param name="e">Event arguments to this routine.</param>
		void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// The startup prompts are queued so they run after loading finishes. The first page is
			// shown only if none exists yet. Preferences reopen at Background priority, and the
			// message hook is added here because it needs the window handle.
			this.ShowTitle();

			// Read applicable settings.
			using (var settings = this.Settings())
			{
				Tree.LoadSettings(settings);

				this.Tree.Focus();
				App.Current.Dispatcher.BeginInvoke(new Action(this.ShowStartupStuff));

				if (this.CurrentPage == null)
					this.ShowPage();

				if (settings.ReadBoolean("Preferences Open", false))
				{
					App.Current.Dispatcher.BeginInvoke(new Action(() => PreferencesWindow.Open()), System.Windows.Threading.DispatcherPriority.Background);
				}
			}
			var hwndSource = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
			if (hwndSource != null)
			{
				hwndSource.AddHook(this.WndProc);
			}
		}

		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			// Only the single-instance activation message with the expected parameters is acted
			// on. Setting Topmost on and then off brings the window to the front, and the command
			// line passed along by the other instance is processed. handled is left unchanged, so
			// the message keeps its normal handling.
			if (msg == QuabeNix.Application.FrameworkApplication.SingleInstanceActivateMessage
				&& wParam.ToInt32() == QuabeNix.Application.FrameworkApplication.ActivateWParam && lParam.ToInt32() == QuabeNix.Application.FrameworkApplication.ActivateLParam)
			{
				this.Activate();
				this.Topmost = true;
				this.Topmost = false;
				this.Activate();
				var commandLine = QuabeNix.Application.FrameworkApplication.GetSingleInstanceCommandLine();
				if (commandLine != null)
				{
					QuabeNix.QuaneVik.Integration.CommandLine.ProcessCommandLine(commandLine);
				}
			}
			return IntPtr.Zero;
		}
		#endregion
	}
}
#pragma warning restore 1591
