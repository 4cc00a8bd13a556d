using System;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>Thrown when a target list to delete is used by another list (or a schedule).</summary>
	public sealed class TargetListInUseException : Exception
	{
		/// <summary>Names the target list.</summary>
		public TargetListInUseException([NotNull] string targetListName)
			: base("{0} is in use by a schedule or other target list.".FormatWith(targetListName))
		{
			TargetListName = targetListName;
		}

		/// <summary>The target list's name.</summary>
		[NotNull]
		public string TargetListName { get; }
	}
}
