/*
 * Dialog for choosing a set of local and library packages by moving them between a tree of
 * available packages and a list of selected ones. A static handler opens it whenever a
 * prompt-for-packages event is published. The handler passes in the IDs selected so far, and
 * OnLoaded turns them into list entries hidden from the tree. Save is allowed only when the final
 * set differs from the initial IDs. On accept, the event args receive the new selection plus the
 * initial IDs that were dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Library;
using QuaneVik.Remote;

namespace QuabeNix.QuaneVik.Packages
{
	public partial class SelectMultiplePackagesWindow
	{
		/// <summary>
		/// The attribute marks this method as the hook that subscribes the static handler below to
		/// the prompt event.
		/// </summary>
		[ViewModelEventInitializer]
		private static void ViewModelEventInitializer()
		{
			PackageDetailsViewModel.CommandHandlers.OnPromptForPackages.Published += OnPromptForPackages_Published;
		}

		private static void OnPromptForPackages_Published(PromptForPackageDetailsEventArgs e)
		{
			var dialog = new SelectMultiplePackagesWindow(e.InitialSelectionLocal, e.InitialSelectionLibrary);
			dialog.Tree.IncludeLibraryPackages = e.IncludeLibraryPackages;
			// Results are written back only when the dialog is accepted; on cancel, the event's
			// Selection and Detached collections are left untouched.
			if (dialog.ShowDialog(App.ActiveWindow))
			{
				e.Selection.ResetWith(dialog.SelectedPackages);
				
				// Lazy query, evaluated again for each initial ID tested in the Where below.
				// Example: initial local {A, B}, user keeps B and adds C, so Selection becomes {B,
				// C} and DetachedLocal becomes {A}.
				var selectedLocal = dialog.SelectedPackages
					.OfType<PackageDetailsPackageViewModel>()
					.Select(item => item.Package.Id);

				var detachedLocal = e.InitialSelectionLocal
					.Where(item => !selectedLocal.Contains(item));

				e.DetachedLocal.ResetWith(detachedLocal);

				var selectedLibrary = dialog.SelectedPackages
					.OfType<PackageDetailsLibraryPackageViewModel>()
					.Select(item => item.LibraryPackage.PackageId);

				// Same comparison as the local case, but it matches library package IDs instead.
				var detachedLibrary = e.InitialSelectionLibrary
					.Where(item => !selectedLibrary.Contains(item));

				e.DetachedLibrary.ResetWith(detachedLibrary);
			}
		}

		[CanBeNull]
		private RelayCommand _deselectPackages;
		[CanBeNull]
		private RelayCommand _selectPackages;

		private readonly ViewModelHashSet<PackageDetailsViewModel> _selectedPackages;
		private IList<PackageId> _initialSelectionLocal;
		private IList<LibraryPackageId> _initialSelectionLibrary;

		public SelectMultiplePackagesWindow(IList<PackageId> initialSelectionLocal, IList<LibraryPackageId> initialSelectionLibrary)
		{
			_selectedPackages = new ViewModelHashSet<PackageDetailsViewModel>(this, "SelectedPackages");
			_initialSelectionLocal = initialSelectionLocal;
			_initialSelectionLibrary = initialSelectionLibrary;
			InitializeComponent();
			Loaded += OnLoaded;
		}

		/// <summary>
		/// An initial ID whose view model Get returns null is skipped. It never reaches the list,
		/// so OnCanSaveDialog counts it as detached and the handler reports it in the Detached
		/// collections.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			foreach (var initial in _initialSelectionLocal)
			{
				var packageViewModel = PackageViewModel.Get(initial);
				if (packageViewModel != null)
				{
					var packageDetailsPackageViewModel = new PackageDetailsPackageViewModel(packageViewModel);
					SelectedPackages.Add(packageDetailsPackageViewModel);
					// Hiding the added package in the tree keeps the same package from being
					// picked a second time.
					Tree.HidePackage(packageDetailsPackageViewModel);
				}
			}

			foreach (var initial in _initialSelectionLibrary)
			{
				var libraryPackageViewModel = LibraryPackageViewModel.Get(initial);
				if (libraryPackageViewModel != null)
				{
					var packageDetailsLibraryPackageViewModel = new PackageDetailsLibraryPackageViewModel(libraryPackageViewModel);
					SelectedPackages.Add(packageDetailsLibraryPackageViewModel);
					Tree.HidePackage(packageDetailsLibraryPackageViewModel);
				}
			}
		}

		/// <summary>
		/// A hash-set of package details view-models that represent the selected packages.
		/// </summary>
		public ViewModelHashSet<PackageDetailsViewModel> SelectedPackages
		{
			get { return _selectedPackages; }
		}

		[NotNull]
		public RelayCommand DeselectPackages
		{
			// Created on first access and reused afterwards; its CanExecute is true only while the
			// selected list has highlighted items.
			get { return _deselectPackages ?? (_deselectPackages = new RelayCommand(DeselectPackagesExecuted, DeselectPackagesCanExecute)); }
		}

		private void DeselectPackagesExecuted()
		{
			// ToList takes a fixed copy, so the loop is not affected when ShowPackage and Remove
			// change the list.
			foreach (var packageDetailsViewModel in SelectedList.GetSelectedPackages().ToList())
			{
				// Returns the package to the tree so it can be selected again, mirroring the
				// HidePackage done when it was added.
				Tree.ShowPackage(packageDetailsViewModel);
				SelectedPackages.Remove(packageDetailsViewModel);
			}
		}

		private bool DeselectPackagesCanExecute()
		{
			return SelectedList.GetSelectedPackages().IsNotEmpty();
		}

		[NotNull]
		public RelayCommand SelectPackages
		{
			get { return _selectPackages ?? (_selectPackages = new RelayCommand(SelectPackagesExecuted, SelectPackagesCanExecute)); }
		}

		private void SelectPackagesExecuted()
		{
			foreach (var packageDetailsViewModel in Tree.GetSelectedPackages().ToList())
			{
				SelectedPackages.Add(packageDetailsViewModel);
				Tree.HidePackage(packageDetailsViewModel);
			}
		}

		private bool SelectPackagesCanExecute()
		{
			return Tree.GetSelectedPackages().IsNotEmpty();
		}

		/// <summary>
		/// Except works on sets, so order and duplicates don't matter. Example: initial local {A,
		/// B} and selected {B, A} give no attached or detached IDs, so the result is false unless
		/// the library side changed.
		/// </summary>
		protected override bool OnCanSaveDialog()
		{
			var selectedLocal = SelectedPackages.OfType<PackageDetailsPackageViewModel>()
				.Select(item => item.Package.Id)
				.ToList();

			var selectedLibrary = SelectedPackages.OfType<PackageDetailsLibraryPackageViewModel>()
				.Select(item => item.LibraryPackage.PackageId)
				.ToList();

			var attachedLocal = selectedLocal.Except(_initialSelectionLocal);
			var detachedLocal = _initialSelectionLocal.Except(selectedLocal);
			var attachedLibrary = selectedLibrary.Except(_initialSelectionLibrary);
			var detachedLibrary = _initialSelectionLibrary.Except(selectedLibrary);

			return attachedLocal.Any() || detachedLocal.Any() ||
			       attachedLibrary.Any() || detachedLibrary.Any();
		}

		/// <summary>
		/// Double-clicking a tree item runs the same command as the select button.
		/// </summary>
		private void Tree_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			SelectPackages.Execute();
		}

		private void SelectedList_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			DeselectPackages.Execute();
		}
	}
}
