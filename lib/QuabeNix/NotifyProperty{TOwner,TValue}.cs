namespace QuabeNix
{
	/// <summary>A property whose value a <typeparamref name="TOwner"/> keeps and whose changes it publishes.</summary>
	public sealed class NotifyProperty<TOwner, TValue> : NotifyProperty
	{
		/// <summary>Names the property and gives the value it has until one is set.</summary>
		public NotifyProperty([NotNull] string name, TValue defaultValue = default)
			: base(name)
		{
			DefaultValue = defaultValue;
		}

		/// <summary>The value the property has until one is set.</summary>
		public TValue DefaultValue { get; }
	}
}
