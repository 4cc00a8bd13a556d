/*
 * Edits a step's list of additional files and warns when listed files are missing. On load it
 * subscribes to the collection's change event and to every current item's property changes, and on
 * unload it detaches both. Each event reruns UpdateAllExists through the dispatcher, which sets
 * AllFilesExist and WarningTooltip. The add command lets the user pick files, turns each path into
 * UNC form with variables collapsed, and merges them into the view model's newline-separated Files
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  /// <summary>
  /// Interaction logic for AdditionalFilesControl.xaml
  /// </summary>
  sealed partial class AdditionalFilesControl
  {
    [NotNull]
    public static readonly DependencyProperty
      IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(AdditionalFilesControl), new FrameworkPropertyMetadata(false));

    [NotNull]
    public static readonly DependencyProperty
      AllFilesExistProperty = DependencyProperty.Register("AllFilesExist", typeof(bool), typeof(AdditionalFilesControl), new FrameworkPropertyMetadata(false, null));

    [NotNull]
    public static readonly DependencyProperty
      WarningTooltipProperty = DependencyProperty.Register("WarningTooltip", typeof(string), typeof(AdditionalFilesControl), new FrameworkPropertyMetadata(null, null));

    public AdditionalFilesControl()
    {
      // subscribe to collection change
      Loaded += OnLoaded;
      // Detaching on unload stops the items from keeping this control reachable through their
      // event subscriptions.
      Unloaded += OnUnloaded;
      InitializeComponent();
    }

    public bool IsReadOnly
    {
      get { return (bool)GetValue(IsReadOnlyProperty); }
      set { SetValue(IsReadOnlyProperty, value); }
    }
    public bool AllFilesExist
    {
      get { return (bool)GetValue(AllFilesExistProperty); }
      set { SetValue(AllFilesExistProperty, value); }
    }
    public string WarningTooltip
    {
      get { return (string)GetValue(WarningTooltipProperty); }
      set { SetValue(WarningTooltipProperty, value); }
    }

    [CanBeNull]
    IAdditionalFiles FileDetails
    {
      get { return DataContext as IAdditionalFiles; }
    }

    /// <summary>
    /// Moves the per-item subscription from the outgoing item to the incoming one, so only items
    /// still in the collection trigger updates, then recomputes the flags.
    /// </summary>
    void AdditionalFileChanged(object sender, Containers.WatchCollectionChangeEventArgs<InstallFileDetailsViewModel> e)
    {
      if(e.HasOldItem)
        e.OldItem.PropertyChanged.Published -= PropertyChangedOnPublished;
      if ( e.HasNewItem )
        e.NewItem.PropertyChanged.Published += PropertyChangedOnPublished;

      Dispatcher.SafeInvoke(UpdateAllExists);
    }

    /// <summary>
    /// UNC conversion runs first, so the repository's variable collapsing works on the UNC form of
    /// the path.
    /// </summary>
    static String CollapseVariables(String fileName)
    {
      fileName = FileSystem.PathToUnc(fileName);
      fileName = RepositorySettings.Current.CollapseVariable(fileName);
      return fileName;
    }

    void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      if ( FileDetails != null )
      {
        FileDetails.AdditionalFilesDetails.Changed.Published += AdditionalFileChanged;
        FileDetails.AdditionalFilesDetails.ForEach(item => item.PropertyChanged.Published += PropertyChangedOnPublished);
      }
      UpdateAllExists();
    }

    void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
    {
      if ( FileDetails != null )
      {
        FileDetails.AdditionalFilesDetails.Changed.Published -= AdditionalFileChanged;
        FileDetails.AdditionalFilesDetails.ForEach(item => item.PropertyChanged.Published -= PropertyChangedOnPublished);
      }
    }

    void PropertyChangedOnPublished(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      Dispatcher.SafeInvoke(UpdateAllExists);
    }

    /// <summary>
    /// Existence is checked only when every item is valid; any invalid item, or a missing data
    /// context, reports true. An empty list also gives true. WarningTooltip is only rewritten when
    /// something is missing, so otherwise it keeps its previous text.
    /// </summary>
    void UpdateAllExists()
    {
      if ( FileDetails != null )
      {
        if ( FileDetails.AdditionalFilesDetails.All(item => item.IsValid) )
        {
          AllFilesExist = FileDetails.AdditionalFilesDetails.All(item => item.Exists);

          if ( !AllFilesExist )
          {
            string tooltip = "The following files cannot be found:";
            // Each missing path is appended after a tab and a newline; for missing A and B the
            // text is the header, a tab, a newline and A, then a tab, a newline and B.
            FileDetails.AdditionalFilesDetails.Where(item => !item.Exists)
              .ForEach(item => tooltip += "\t" + Environment.NewLine + item.FilePath);
            WarningTooltip = tooltip;
          }
        }
        else
          AllFilesExist = true;
      }
      else
        AllFilesExist = true;
    }

    void AddItemCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      Prompt.ShowWaitPointer();

      OpenFileDialog openFileDialog = new OpenFileDialog
      {
        CheckFileExists = true,
        CheckPathExists = true,
        DereferenceLinks = false,
        Multiselect = true,
        Filter = "All Files (*.*)|*.*"
      };

      // Read UI's remembered state
      using ( var settings = this.Settings() )
        settings.ReadFileDialog(openFileDialog, "Browse Files");

      if ( openFileDialog.ShowDialog().Equals(DialogResult.OK) )
      {
        List<String> files = openFileDialog.FileNames
          .Select(CollapseVariables)
          .ToList();

        // Files is read and written by name through reflection, so the data context needs a string
        // property called Files.
        ReflectObject viewModel = DataContext.Reflect();
        String filesProperty = (String)viewModel.GetPropertyValue("Files");
        // Union keeps the existing lines first and drops duplicates; existing a and b plus picked
        // b and c gives a, b, c.
        filesProperty = filesProperty.SplitLines(false).Union(files).JoinLines();
        DataContext.Reflect().SetProperty("Files", filesProperty);
      }
    }
  }
}
