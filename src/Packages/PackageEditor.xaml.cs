/*
 * Edits a package as a composite list holding its steps, building an editor for whichever entry is
 * selected. The SelectedStep property and the list selection keep each other in sync.
 * AreSelectedStepsEnabled both summarises and sets the enabled state of the selected steps.
 * Per-step PropertyChanged subscriptions follow the data context and the step collection, so the
 * summary stays current. The selected index is saved on unload and restored on load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik.Packages.Steps;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.ComponentModel;
using System.Diagnostics;

namespace QuabeNix.QuaneVik.Packages {
    internal sealed partial class PackageEditor
        : AAUserControl
    {
        #region Properties
        internal PackageViewModel Package
        {
            // Null unless the data context is a PackageViewModel.
            get { return DataContext as PackageViewModel; }
        }

        [NotNull]
        public static readonly DependencyProperty SelectedStepProperty
            = DependencyProperty.Register( "SelectedStep",
                                           typeof( PackageStepViewModel ),
                                           typeof( PackageEditor ),
                                           new FrameworkPropertyMetadata( default( PackageStepViewModel ),
                                                                          SelectedStepChanged ) );

        /// <summary>
        /// The currently selected Package Step.
        /// </summary>
        public PackageStepViewModel SelectedStep
        {
            get { return (PackageStepViewModel) GetValue( SelectedStepProperty ); }
            set { SetValue( SelectedStepProperty, value ); }
        }

        public ObservableCollection<object> SelectedSteps
        {
            // Returns the list's live selection, which may hold non-step items, so callers filter
            // it with OfType.
            get { return List.SelectedItems; }
        }

        /// <summary>
        /// Tri-state: true when all selected steps are enabled, false when all are disabled, and
        /// null when they are mixed or none are selected; setting true or false applies it to every
        /// selected step.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty AreSelectedStepsEnabledProperty
            = DependencyProperty.Register( "AreSelectedStepsEnabled",
                                           typeof( Boolean? ),
                                           typeof( PackageEditor ),
                                           new FrameworkPropertyMetadata( default( Boolean? ),
                                                                          AreSelectedStepsEnabledChanged ) );

        public event DependencyPropertyChangedEventHandler SelectedStepsChanged;

        /// <summary>
        /// If set, this step is selected on load instead of the saved index.
        /// </summary>
        public PackageStepViewModel ShowStep { get; set; }
        #endregion


        #region Construction
        public PackageEditor() {
            InitializeComponent();

            // Must follow InitializeComponent, which creates List.
            SelectedSteps.CollectionChanged += delegate { UpdateAreSelectedStepsEnabled(); };
        }
        #endregion

        #region Events

        private void LazyCacheConverter_GetResult( object sender,
                                                   LazyCacheConverterEventArgs e ) {
            var step = e.Value as PackageStepViewModel;
            if( step != null ) {
                // The editor comes from the step type whose ViewModelType equals the step's exact
                // runtime type; GetForViewModel uses First, so an unregistered type throws here.
                var editor = Steps.StepTypeInfo.GetForViewModel( step ).EditorType.Construct<FrameworkElement>();

                e.Result = new PackageStepEditor {
                                                     Editor = editor,
                                                     DataContext = e.Value
                                                 };
            } else if( e.Value == PackageItem ) {
                // The details editor is chosen by a reference match with PackageItem; any other
                // value leaves Result unset.
                e.Result = new PackageDetailsEditor();
            }
        }

        private static readonly String _stepClipboardName = typeof( PackageStepViewModel ).FullName;

        private static void SelectedStepChanged( DependencyObject d,
                                                 DependencyPropertyChangedEventArgs e ) {
            var editor = (PackageEditor) d;

            // The inequality check stops a loop with List_OnSelectionChanged, which writes
            // SelectedStep back; null is ignored, so clearing SelectedStep keeps the list
            // selection.
            if( editor.List.SelectedItem != e.NewValue && e.NewValue != null ) {
                editor.List.SelectedItem = e.NewValue;
            }
        }

        private static void AreSelectedStepsEnabledChanged( DependencyObject d,
                                                            DependencyPropertyChangedEventArgs e ) {
            var isEnabled = e.NewValue as Boolean?;
            // Null, the mixed or empty state, changes no step.
            if( isEnabled != null ) {
                var editor = (PackageEditor) d;

                editor.SelectedSteps.OfType<PackageStepViewModel>().ForEach( item => { item.IsEnabled = isEnabled.Value; } );
            }
        }

        private void List_OnSelectionChanged( object sender,
                                              EventArgs e ) {
            // Any selected item that is not a step makes SelectedStep null.
            SelectedStep = List.SelectedItem as PackageStepViewModel;
        }

        private static void OnSelectedStepsChanged( DependencyObject d,
                                                    DependencyPropertyChangedEventArgs e ) {
            var handler = ( (PackageEditor) d ).SelectedStepsChanged;
            if( handler != null ) {
                handler( d, e );
            }
        }

        private void StepChanged( Object sender,
                                  PropertyChangedEventArgs args ) {
            // Only IsEnabled affects the summary.
            if( args.PropertyName == PackageStepViewModel.IsEnabledProperty.Name ) {
                UpdateAreSelectedStepsEnabled();
            }
        }

        private void StepsChanged( Object sender,
                                   WatchListChangeEventArgs<PackageStepViewModel> args ) {
            // Keeps a StepChanged subscription on exactly the steps in the collection as items
            // leave and join.
            if( args.HasOldItem ) {
                args.OldItem.PropertyChanged.Unsubscribe( StepChanged );
            }
            if( args.HasNewItem ) {
                args.NewItem.PropertyChanged.Subscribe( StepChanged );
            }
        }

        private void UpdateAreSelectedStepsEnabled() {
            // Example: two enabled steps and one disabled step give true for both checks, so the
            // result is null; three enabled steps give true and false, so true; an empty selection
            // gives false twice, so null.
            var steps = SelectedSteps.OfType<PackageStepViewModel>().ToList();

            var anyStepsEnabled = steps.Any( item => item.IsEnabled );
            var anyStepsDisabled = steps.Any( item => !item.IsEnabled );

            SetValue( AreSelectedStepsEnabledProperty,
                      anyStepsEnabled == anyStepsDisabled
                          ? null
                          : (Boolean?) anyStepsEnabled );
        }

        private void UserControl_DataContextChanged( Object sender,
                                                     DependencyPropertyChangedEventArgs e ) {
            // Unsubscribe from the old data context.
            var oldPackage = e.OldValue as PackageViewModel;
            if( oldPackage != null ) {
                // Old steps are detached so the control stops reacting to a package it no longer
                // shows.
                oldPackage.Steps.ForEach( step => step.PropertyChanged.Unsubscribe( StepChanged ) );

                oldPackage.Steps.Changed.Unsubscribe( StepsChanged );
            }

            // Subscribe to the new data context.
            var newPackage = e.NewValue as PackageViewModel;
            if( newPackage != null ) {
                if( newPackage.Steps.IsEmpty() ) {
                    // The first install step is added before the Changed subscription, so the
                    // ForEach below is what subscribes to it.
                    newPackage.AddFirstInstall();
                }

                newPackage.Steps.ForEach( step => step.PropertyChanged.Subscribe( StepChanged ) );

                newPackage.Steps.Changed.Subscribe( StepsChanged );

                // Put the right step collection into the composite list.
                ListCollection.Cast<Object>().Where( item => item is CollectionContainer ).ToList().ForEach( item => ListCollection.Remove( item ) );
                // Existing CollectionContainer entries are copied to a list before removal, so
                // ListCollection is not changed while being enumerated; other entries stay, and
                // only the new steps are added.
                ListCollection.Add( new CollectionContainer { Collection = newPackage.Steps } );
            }
        }

        private void UserControl_Loaded( Object sender,
                                         RoutedEventArgs e ) {
            try {
                if( ShowStep != null ) {
                    List.SelectedItem = ShowStep;
                } else if( !Package.IsNew ) {
                    using( var settings = this.Settings() ) {
                        // Defaults to the current SelectedIndex when nothing was saved and is
                        // clamped to the last item: a saved 7 with 5 items selects index 4.
                        var index = settings.ReadInt( "Last Selected Index", List.SelectedIndex );

                        // Set focus on the last selected step.
                        List.SelectItem( Math.Min( index, List.AllItemCount - 1 ) );
                    }
                }
            } catch( Exception ex ) {
                // Failures while restoring the selection, including a null Package, are logged at
                // debug level and swallowed, so loading continues.
                Log.Current.Debug( ex );
            }
        }

        private void UserControl_Unloaded( Object sender,
                                           RoutedEventArgs e ) {
            try {
                using( var settings = this.Settings() ) {
                    // Saves under the key that UserControl_Loaded reads.
                    settings.WriteInt( "Last Selected Index", List.SelectedIndex );
                }
            } catch( Exception ex ) {
                Log.Current.Debug( ex );
            }
        }
        #endregion
    }
}
