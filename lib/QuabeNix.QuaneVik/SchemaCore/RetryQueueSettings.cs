using QuabeNix.Data;

namespace QuabeNix.QuaneVik.SchemaCore
{
	/// <summary>Whether the computers found offline wait in the retry queue, how long between tries and how many tries.</summary>
	public sealed class RetryQueueSettings
	{
		/// <summary>Whether offline computers are put in the retry queue.</summary>
		public bool IsEnabled { get; set; } = true;

		/// <summary>The minutes between two tries.</summary>
		public int RetryInterval { get; set; } = 60;

		/// <summary>How many times a computer is tried again before it leaves the queue.</summary>
		public int RetryCount { get; set; } = 3;

		/// <summary>Reads the settings from their transfer form.</summary>
		[NotNull]
		public static RetryQueueSettings Import([NotNull] Transfer transfer)
		{
			var settings = new RetryQueueSettings();
			TransferObject.Read(settings, TransferObject.AsMap(transfer));
			return settings;
		}

		/// <summary>Writes the settings.</summary>
		[NotNull]
		public Transfer ToTransfer()
		{
			return TransferObject.ToTransfer(this);
		}
	}
}
