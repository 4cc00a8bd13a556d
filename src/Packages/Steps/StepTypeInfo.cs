using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QuabeNix.QuaneVik.Commands;
using System.Windows.Media;

namespace QuabeNix.QuaneVik.Packages.Steps {
    /// <summary>
    /// Describes one kind of package step; one instance per type is gathered from plugins.
    /// </summary>
    internal abstract class StepTypeInfo {
        #region Fields
        private static readonly List<StepTypeInfo> _all;
        #endregion


        #region Static Properties
        public static IEnumerable<StepTypeInfo> All
        {
            get { return _all; }
        }
        #endregion


        #region Properties
        /// <summary>
        /// The user visible name for the step (e.g. "Execute Command").
        /// </summary>
        public abstract String Caption { get; }

        /// <summary>
        /// The type of the Editor that is used to edit steps of this type, e.g. typeof(ExecScriptStepEditor).
        /// </summary>
        public abstract Type EditorType { get; }

        /// <summary>
        /// The Icon to use to refer to steps of this type.
        /// </summary>
        public abstract ImageSource Icon { get; }

        /// <summary>
        /// The type of the ViewModel for steps of this type, e.g. typeof(ExecScripStepViewModel).
        /// </summary>
        public abstract Type ViewModelType { get; }

        /// <summary>
        /// Not applied here; callers order by it themselves.
        /// </summary>
        public abstract Int32 SortOrder { get; }

        public abstract PackageStepGroup Group { get; }
        #endregion


        #region Construction
        /// <summary>
        /// Runs once, on first use; the list keeps the order in which plugins are returned.
        /// </summary>
        static StepTypeInfo() {
            _all = new List<StepTypeInfo>();

            foreach( var plugin in Plugin< StepTypeInfoAttribute, StepTypeInfo >.GetAll() ) {
                _all.Add( plugin.Instance );
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Matches the exact type only, not subclasses. First throws InvalidOperationException when
        /// no registered type matches.
        /// </summary>
        public static StepTypeInfo GetForViewModelType( Type viewModelType ) {
            return _all.First( item => item.ViewModelType == viewModelType );
        }

        /// <summary>
        /// Uses the runtime type, so the most derived view model type must be registered.
        /// </summary>
        public static StepTypeInfo GetForViewModel( PackageStepViewModel viewModel ) {
            return GetForViewModelType( viewModel.GetType() );
        }

        public abstract PackageStepViewModel CreateViewModel( PackageViewModel package );
        #endregion
    }
}
