using System;

namespace QuabeNix.Download
{
	/// <summary>Marks a control as the one that shows downloads of the given view model type.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	[MeansImplicitUse]
	public sealed class DownloadControlAttribute : Attribute
	{
		/// <summary>Marks the control of the download view model type.</summary>
		public DownloadControlAttribute([NotNull] Type viewModelType)
		{
			ViewModelType = viewModelType;
		}

		/// <summary>The type of the download view model the control shows.</summary>
		[NotNull]
		public Type ViewModelType { get; }
	}
}
