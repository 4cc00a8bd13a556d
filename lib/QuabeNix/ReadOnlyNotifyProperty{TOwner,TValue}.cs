namespace QuabeNix
{
	/// <summary>A property that a <typeparamref name="TOwner"/> computes and whose changes it publishes.</summary>
	public sealed class ReadOnlyNotifyProperty<TOwner, TValue> : NotifyProperty
	{
		/// <summary>Names the property.</summary>
		public ReadOnlyNotifyProperty([NotNull] string name)
			: base(name)
		{
		}
	}
}
