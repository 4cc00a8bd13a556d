namespace QuabeNix.Data
{
	/// <summary>A value in the transfer form used to copy items (e.g. to the clipboard): a map, a list or a plain value.</summary>
	public abstract class Transfer
	{
		/// <summary>Writes the value as JSON.</summary>
		[NotNull]
		public string ToJson()
		{
			return TransferFormat.Json.Format(this);
		}
	}
}
