using QuabeNix.Output;
using QuabeNix.QuaneVik.Reports;

namespace QuabeNix.Reports
{
	/// <summary>The view model of a report definition; the saved ones are kept by <see cref="DetailReportDefinitionViewModelManagerBase"/>, and one is edited as a <see cref="Clone"/>.</summary>
	public abstract class DetailReportDefinitionViewModel : NotifyObject, IPrintSourceDefinition
	{
		/// <summary>Shows the definition.</summary>
		protected DetailReportDefinitionViewModel([NotNull] DetailReportDefinition model)
		{
			Model = model;
		}

		/// <summary>The definition.</summary>
		[NotNull]
		public DetailReportDefinition Model { get; private set; }

		/// <summary>The definition's id; null until it is saved.</summary>
		[CanBeNull]
		public DetailReportDefinitionId Id => Model.Id;

		/// <summary>The definition's name.</summary>
		[NotNull]
		public string Name
		{
			get => Model.Name;
			set
			{
				Model.Name = value;
				NotifyPropertyChanged(nameof(Name));
			}
		}

		/// <summary>Returns a copy to edit: saving it updates the saved definition.</summary>
		public IPrintSourceDefinition Clone()
		{
			return Model.Copy().CreateViewModel();
		}

		/// <summary>Saves the definition, and updates or adds its saved view model.</summary>
		public void Save()
		{
			Model.Save();
		}

		/// <summary>Reads the saved definition again, e.g. after a copy of it was saved.</summary>
		public void Reopen()
		{
			var saved = DetailReportDefinition.Open(Id);
			if (saved != null)
			{
				Reset(saved);
			}
		}

		/// <summary>Shows the definition instead.</summary>
		internal void Reset([NotNull] DetailReportDefinition model)
		{
			Model = model;
			NotifyAllPropertiesChanged();
		}

		/// <summary>The name.</summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
