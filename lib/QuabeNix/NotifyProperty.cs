namespace QuabeNix
{
	/// <summary>Names a property of a <see cref="NotifyObject"/> whose changes are published.</summary>
	public abstract class NotifyProperty
	{
		/// <summary>Names the property.</summary>
		protected NotifyProperty([NotNull] string name)
		{
			Name = name;
		}

		/// <summary>The property's name, as bindings and PropertyChanged handlers see it.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>Returns the name.</summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
