namespace QuabeNix.ActiveDirectory
{
	/// <summary>A computer chosen from Active Directory.</summary>
	public sealed class ADLookupComputer
	{
		/// <summary>Holds the computer's object.</summary>
		public ADLookupComputer([NotNull] ADObject adObject)
		{
			ADObject = adObject;
		}

		/// <summary>The computer's object in the directory.</summary>
		[NotNull]
		public ADObject ADObject { get; }

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name => ADObject.Name;
	}
}
