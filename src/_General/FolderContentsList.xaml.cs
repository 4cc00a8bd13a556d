/*
 * Code-behind for a grid that lists a folder's child nodes and routes the grid's commands to
 * MainWindow operations on the selected rows. Each CanExecute handler starts from false and stays
 * false until the control is loaded; if the check throws, it logs the exception and disables the
 * command. Selection is also tracked in SelectedNodes, and changes to it refresh the Goto context
 * menu text. Paste and copy are taken over so that they go through the main tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Commands;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.DevEx;
using QuabeNix.Diagnostics;
using QuabeNix.Fonts;
using QuabeNix.General;
using QuabeNix.MainTree;
using QuabeNix.Remote;
using DevExpress.Xpf.Grid;
using IconKey = QuabeNix.Fonts.IconKey;

namespace QuabeNix.QuaneVik
{
	public partial class FolderContentsList
	{
		/// <summary>
		/// Set while the Import command is queried or run. A nested call that arrives meanwhile
		/// returns at once, leaving e.CanExecute untouched instead of recursing.
		/// </summary>
		bool _importReentry;

		[NotNull]
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
		  "IsReadOnly",
		  typeof(Boolean),
		  typeof(FolderContentsList),
		  new FrameworkPropertyMetadata(false));

		[NotNull]
		public static readonly DependencyProperty GotoContextMenuTextProperty = DependencyProperty.Register(
		  "GotoContextMenuText",
		  typeof(String),
		  typeof(FolderContentsList),
		  new FrameworkPropertyMetadata(null));

		public FolderContentsList()
		{
			// This must exist before its Changed event is subscribed below.
			SelectedNodes = new SelectedMainTreeNodesCollection();

			// Force update of context menu text
			Loaded += (sender, args) =>
			{
				SetContextMenuText();
			};

			SelectedNodes.Changed.Published += (s, e) =>
			{
				SetContextMenuText();
			};

			InitializeComponent();

			((IconKeyToImageSourceConverter)Resources["IconKeyToImageSourceConverter"]).Control = this;

			List.View.DisableExport();
		}

		public string GotoContextMenuText
		{
			get { return (String)GetValue(GotoContextMenuTextProperty); }
			set { SetValue(GotoContextMenuTextProperty, value); }
		}

		public Boolean IsReadOnly
		{
			get { return (Boolean)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		protected override IEnumerable<DependencyObject> PrintableChildren
		{
			get { return new[] {ListView}; }
		}

		protected override BindingFlags BindingOptions
		{
			get
			{
				return BindingFlags.RefreshVisibleMembersOnChange;
			}
		}

		public SelectedMainTreeNodesCollection SelectedNodes { get; private set; }

		#region Events

		void DeployOnce_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded) return;
			try
			{
				// Enabled when at least one selected row can be deployed. For rows A, B and C
				// where only B qualifies, the command is enabled and Executed deploys B. Rows that
				// are not MainTreeNode reach CanDeployOnce as null.
				e.CanExecute = List.SelectedItems.Cast<object>().Any(item => MainWindow.CanDeployOnce(item as MainTreeNode));
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void DeployOnce_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var node = (List.SelectedItems.Cast<object>().FirstOrDefault(item => MainWindow.CanDeployOnce(item as MainTreeNode)));
			MainWindow.DeployOnce(node as MainTreeNode);
		}

		void Duplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded) return;

			try
			{
				// Only the single selected item decides here, yet Executed duplicates every
				// selected row.
				e.CanExecute = MainWindow.CanDuplicateNode(List.SelectedItem as MainTreeNode);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void Duplicate_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var newItems = new List<MainTreeNode>();
			foreach (var item in List.SelectedItems)
			{
				var newItem = MainWindow.DuplicateNode(item as MainTreeNode);
				newItems.Add(newItem);
			}
			// The copies replace the selection, so the new nodes end up selected.
			List.SelectedItems = newItems;
		}

		void ExportCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded) return;

			try
			{
				e.CanExecute = MainWindow.CanExportNodes(List.SelectedItems.Cast<MainTreeNode>(), e.Parameter);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void ExportCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			MainWindow.ExportNodes(List.SelectedItems.Cast<MainTreeNode>(), e.Parameter);
		}

		object GetImportParameter()
		{
			// Falls back to the folder bound as DataContext; if every selected row is an import
			// source, the rows are passed instead. With nothing selected, All is true, so an empty
			// list is passed.
			object parameter = DataContext;

			var items = List.SelectedItems.OfType<object>().ToList();
			if (items.All(item => item is IImportSource))
			{
				parameter = items.Cast<IImportSource>().ToList();
			}

			return parameter;
		}

		void ImportCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (_importReentry) return;

			e.CanExecute = false;
			if (!IsLoaded) return;

			try
			{
				_importReentry = true;
				e.CanExecute = GeneralCommands.Import.CanExecute(GetImportParameter(), App.MainWindow);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
			finally
			{
				_importReentry = false;
			}
		}

		void ImportCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (_importReentry) return;

			try
			{
				_importReentry = true;
				GeneralCommands.Import.Execute(GetImportParameter(), App.MainWindow);
			}
			finally
			{
				_importReentry = false;
			}
		}

		void List_OnPastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
		{
			// Children are snapshotted before pasting so the new nodes can be found afterwards.
			// For example, a folder with A and B that gains C ends with only C selected.
			List<MainTreeNode> existingNodes = new List<MainTreeNode>();
			var folder = DataContext as MainTreeNode;
			if (folder != null)
				existingNodes.AddRange(folder.Children);

			App.MainWindow.Tree.PasteFromClipboard();
			// Marks the paste as handled so the grid does not also run its own paste.
			e.Handled = true;

			// select new items
			if (folder != null)
				List.SelectedItems = folder.Children.Except(existingNodes).ToList();
		}

		void OpenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded) return;

			try
			{
				// A single selected folder row is navigated to like a page; any other selection is
				// opened through MainWindow.
				if (List.SelectedItems.Count == 1 && List.SelectedItem is FolderViewModelNode)
				{
					e.CanExecute = this.CanExecute(NavigationCommands.GoToPage, List.SelectedItem);
				}
				else
				{
					e.CanExecute = MainWindow.CanOpenNodes(List.SelectedItems.OfType<MainTreeNode>());
				}
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (List.SelectedItems.Count == 1 && List.SelectedItem is FolderViewModelNode)
			{
				this.Execute(NavigationCommands.GoToPage, List.SelectedItem);
			}

			// This runs even after the navigation above, on whichever selected rows are
			// MainTreeNode.
			MainWindow.OpenNodes(List.SelectedItems.OfType<MainTreeNode>(), e.Parameter);
		}

		void Rename_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded) return;

			try
			{
				e.CanExecute = MainWindow.CanRenameNode(List.SelectedItem as MainTreeNode);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		void Rename_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			MainWindow.RenameNode(List.SelectedItem as MainTreeNode);
		}
		#endregion

		void SetContextMenuText()
		{
			if (SelectedNodes.Count == 1)
			{
				// With one selected node, the text names it: a title of Servers gives "Goto
				// 'Servers'". Zero or several selected nodes give plain "Goto".
				GotoContextMenuText = "Goto '{0}'".FormatWith(SelectedNodes.First().Title);
			}
			else
			{
				GotoContextMenuText = "Goto";
			}
		}

		void TableGridView_OnCopyToDataObject(object sender, CopyToDataObjectArgs e)
		{
			// Fills the grid's copy data object through the main tree's copy routine, using only
			// the selected rows that are MainTreeNode.
			App.MainWindow.Tree.CopyNodesToDataObject(e.DataObject, List.SelectedItems.OfType<MainTreeNode>());
		}

		void GotoPanel_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Uses the tracked SelectedNodes collection rather than the grid's own selection.
			e.CanExecute = this.CanExecute(NavigationCommands.GoToPage, SelectedNodes);
		}

		void GotoPanel_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.Execute(NavigationCommands.GoToPage, SelectedNodes);
		}
	}
}
