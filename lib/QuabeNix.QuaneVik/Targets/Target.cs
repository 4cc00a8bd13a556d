using System;
using System.Collections.Generic;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>
	/// A target of a deployment or target list: a computer, or something that resolves to computers. Its public read-write
	/// properties are saved and exported as its transfer form (a subclass needs a parameterless constructor).
	/// </summary>
	public abstract class Target
	{
		/// <summary>Whether the target's name can be used (e.g. a computer name without spaces).</summary>
		public virtual bool IsValidName => true;

		/// <summary>Reads a target from its transfer form.</summary>
		[NotNull]
		public static Target Import([NotNull] Transfer transfer)
		{
			return TransferObject.Import<Target>(transfer);
		}

		/// <summary>Returns the names of the computers the target stands for at the time.</summary>
		[NotNull]
		public abstract IEnumerable<string> GetComputerNames(DateTime date);

		/// <summary>Writes the target's type and fields.</summary>
		[NotNull]
		public Transfer ToTransfer()
		{
			return TransferObject.ToTransfer(this);
		}

		/// <summary>Returns the names of the computers, not resolving again the target lists already visited (so that lists linking each other end).</summary>
		[NotNull]
		internal virtual IEnumerable<string> GetComputerNames(DateTime date, [NotNull] ISet<TargetListId> visited)
		{
			return GetComputerNames(date);
		}
	}
}
