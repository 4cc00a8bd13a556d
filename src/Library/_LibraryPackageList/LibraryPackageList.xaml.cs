/*
 * Lists library packages in a grid called List and tracks the selected rows in SelectedPackages.
 * It builds a printable report from that selection only when asked. PrintSources creates the print
 * source on first read and caches it. Each selection change disposes and clears the cache, so the
 * next read rebuilds it from the current selection. When a package import finishes, that package
 * is removed from the grid selection. The cache is read and cleared under one lock, so a source
 * that has just been disposed is never handed out.
 */
using DevExpress.Xpf.Editors.Filtering;
using DevExpress.Xpf.Grid;
using QuabeNix.Application;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Reports;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Grid = DevExpress.Xpf.Grid.DataControlBase;

namespace QuabeNix.QuaneVik.Library {
   public partial class LibraryPackageList  {
      /// <summary>
      /// Holds at most one print source, because PrintSources adds one only when the collection is
      /// empty.
      /// </summary>
      private readonly Collection<LibraryPackageReportSourceViewModel> _printSource = new Collection<LibraryPackageReportSourceViewModel>();
      /// <summary>
      /// Makes the check-and-add in PrintSources and the dispose-and-clear in
      /// SelectedPackagesChanged run one at a time.
      /// </summary>
      private readonly object _printSourceLock = new object();
      private readonly SelectedLibraryPackagesCollection _selectedPackages = new SelectedLibraryPackagesCollection();

      /// <summary>
      /// Defaults to false, so deleting has to be switched on explicitly.
      /// </summary>
      [NotNull] public static readonly DependencyProperty AllowDeleteProperty = DependencyProperty.Register("AllowDelete", typeof(bool), typeof(LibraryPackageList), new FrameworkPropertyMetadata(false));

      [NotNull] public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register("FilterBox", typeof(FilterBox), typeof(LibraryPackageList), new FrameworkPropertyMetadata(null));

      [NotNull] public static readonly DependencyProperty PackagesProperty = DependencyProperty.Register("Packages", typeof(IEnumerable<LibraryPackageViewModel>), typeof(LibraryPackageList), new FrameworkPropertyMetadata(null));

      /// <summary>
      /// Picks the row icon from the item's runtime type: AutoDeployPackageSystemItemViewModel gets
      /// the auto-deploy icon, and anything else, including null, gets the library icon.
      /// </summary>
      public sealed class BoolToPackageIconConverter : IValueConverter
      {
         /// <summary>
         /// The converter holds no state, so one shared instance serves every binding through
         /// Converter.
         /// </summary>
         private static readonly BoolToPackageIconConverter _converter = new BoolToPackageIconConverter();

         public static IValueConverter Converter
         {
            get { return _converter; }
         }

         public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
         {
            if (value is AutoDeployPackageSystemItemViewModel)
            {
               return ApplicationIcons.AutoDeploy;
            }

            return ApplicationIcons.Library;
         }

         public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
         {
            // The conversion is one-way; an icon can't be turned back into an item.
            throw new NotSupportedException();
         }
      }

      #region Constructors

      public LibraryPackageList()
      {
         InitializeComponent();

         // Imports that complete drop their package from the selection, and selection changes
         // invalidate the cached print source.
         ImportPackageViewModel.OnPackageImportFinished.Subscribe(ImportPackageFinished);
         SelectedPackages.Changed.Subscribe(SelectedPackagesChanged);
      }

      #endregion

      #region Properties

      public bool AllowDelete
      {
         get { return (bool) GetValue(AllowDeleteProperty); }
         set { SetValue(AllowDeleteProperty, value); }
      }

      /// <summary>
      /// Finds the first LibraryPackageList in the main window's tree, running the lookup on the UI
      /// thread and waiting for its result.
      /// </summary>
      public static LibraryPackageList Current => App.Current.Dispatcher.SafeInvokeWait(() => App.MainWindow.FindChild<LibraryPackageList>());

      public FilterBox FilterBox
      {
         get { return (FilterBox) GetValue(FilterBoxProperty); }
         set { SetValue(FilterBoxProperty, value); }
      }

      public IEnumerable<LibraryPackageViewModel> Packages
      {
         get { return (IEnumerable<LibraryPackageViewModel>) GetValue(PackagesProperty); }
         set { SetValue(PackagesProperty, value); }
      }

      public override bool CanPrint
      {
         // The projection to Model doesn't filter anything, so this is true whenever at least one
         // package is selected.
         get { return SelectedPackages.Select(item => item.Model).Any(); }
      }

      public override IEnumerable<IPrintSource> PrintSources
      {
         get
         {
            lock (_printSourceLock)
            {
               // Builds the source lazily. The caller gets the cache itself, which the next
               // selection change will dispose and empty.
               if (_printSource.IsEmpty()) { _printSource.Add(CreatePrintSource()); }

               return _printSource;
            }
         }
      }

      public SelectedLibraryPackagesCollection SelectedPackages
      {
         get { return _selectedPackages; }
      }

      protected override BindingFlags BindingOptions
      {
         get { return BindingFlags.DataContext; }
      }

      /// <summary>
      /// Only the List control is offered for printing.
      /// </summary>
      protected override IEnumerable<DependencyObject> PrintableChildren
      {
         get
         {
            return new[] { List };
         }
      }

      #endregion

      #region Methods

      private LibraryPackageReportSourceViewModel CreatePrintSource()
      {
         // The report data set and the source are built from the selection as it stands now. This
         // source stays valid only until the next selection change disposes it.
         return new LibraryPackageReportSourceViewModel(new LibraryPackageReportSource(this,
            new LibraryPackagesXtraReport(new LibraryPackageReportDataSet(SelectedPackages)),
            SelectedPackages.Select(item => item.Model)));
      }

      private void DataControlBase_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
      {
         // A new items source clears the selection, so rows from the previous source can't remain
         // selected.
         List.Grid.UnselectAll();
      }

      private void GridControl_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
      {
         // Makes WPF re-query CanExecute, so commands that depend on the grid selection update
         // their enabled state.
         CommandManager.InvalidateRequerySuggested();
      }

      private void ImportPackageFinished(ImportPackageViewModel import)
      {
         // Looks up the imported version by its id. If the lookup returns null, or the package
         // isn't selected, nothing happens.
         var packageImported = LibraryPackageVersionViewModel.Get(import.Package.Model.LibraryPackageVersionId);

         if (packageImported != null && List.Grid.SelectedItems.Contains(packageImported.Package))
         {
            List.Grid.SelectedItems.Remove(packageImported.Package);
         }
      }

      private void SelectedPackagesChanged(object sender, WatchListChangeEventArgs<LibraryPackageViewModel> watchListChangeEventArgs)
      {
         lock (_printSourceLock)
         {
            // Each source is disposed before the list is cleared, so no disposed source stays
            // reachable through PrintSources.
            _printSource.ForEach(ps => { ps.Dispose(); });
            _printSource.Clear();
         }
      }

      public void SelectPackage(string name)
      {
         // Only visible rows are searched, and the name match ignores case, so a package that is
         // filtered out can't be selected. The first match wins.
         var selectedRow = List.Grid.GetVisibleRows().Cast<LibraryPackageViewModel>().FirstOrDefault(item => item.Name.EqualsIgnoreCaseInvariant(name));

         if (selectedRow != null)
         {
            // Adds the row to the existing selection rather than replacing it; if nothing matched,
            // the selection stays as it was.
            List.Grid.AddSelectRows(selectedRow);
         }
      }

      public void SelectTopRow()
      {
         // Runs synchronously on this control's dispatcher thread.
         Dispatcher.SafeInvokeWait(List.Grid.SelectTopRow);
      }

      #endregion
   }
}
