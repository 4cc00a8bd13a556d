/*
 * Sidebar shown for a multi-package selection. Its DataContext is expected to be a
 * SelectedLibraryPackagesCollection. When the DataContext changes, the handler moves its Changed
 * subscription from the old collection to the new one. On each change it recomputes
 * EnterpriseTrialLimitExceeded, which marks the case where every selected package could be
 * imported but the ImportMultiple command still refuses.
 */
using QuabeNix.DevEx;
using QuabeNix.QuaneVik.Library;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Containers;

namespace QuabeNix.QuaneVik.Library
{
   public partial class LibraryPackageSidebarMultipleSelection
   {
      [NotNull] public static readonly DependencyProperty EnterpriseTrialLimitExceededProperty = DependencyProperty.Register("EnterpriseTrialLimitExceeded",
         typeof (bool),
         typeof (LibraryPackageSidebarMultipleSelection),
         new FrameworkPropertyMetadata(false));

      #region Constructors

      public LibraryPackageSidebarMultipleSelection()
      {
         InitializeComponent();
      }

      #endregion

      #region Properties

      public bool EnterpriseTrialLimitExceeded
      {
         get { return (bool) GetValue(EnterpriseTrialLimitExceededProperty); }
         set { SetValue(EnterpriseTrialLimitExceededProperty, value); }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Unsubscribing from the old collection first means only the current collection drives the
      /// flag. A DataContext that isn't a SelectedLibraryPackagesCollection is ignored.
      /// </summary>
      private void This_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
         SelectedLibraryPackagesCollection collection = e.OldValue as SelectedLibraryPackagesCollection;

         if (collection != null)
         {
            collection.Changed.Unsubscribe(SelectionChanged);
         }

         collection = e.NewValue as SelectedLibraryPackagesCollection;

         if (collection != null)
         {
            collection.Changed.Subscribe(SelectionChanged);
         }
      }

      private SelectedLibraryPackagesCollection SelectedPackages
      {
         get { return DataContext as SelectedLibraryPackagesCollection; }
      }

      private void SelectionChanged(object sender, WatchListChangeEventArgs<LibraryPackageViewModel> e)
      {
         SelectedLibraryPackagesCollection collection = SelectedPackages;

         var command = LibraryPackageViewModel.CommandHandlers.ImportMultiple;

         // Three selected packages that all have CanImport, while CanExecute returns false, give
         // true. An empty selection, or any package that can't be imported, gives false. The flag
         // is recomputed only when the collection raises Changed.
         EnterpriseTrialLimitExceeded = collection != null
                                        && collection.IsNotEmpty()
                                        && collection.All(item => item.CanImport)
                                        && !command.CanExecute(collection);
      }

      #endregion
   }
}
