using System;

namespace QuabeNix
{
	/// <summary>Asks the handler of a command's callback whether what the command is about to do is allowed.</summary>
	public sealed class CommandCallbackApprovalEventArgs : EventArgs
	{
		/// <summary>Whether the handler allows it; not until it says so.</summary>
		public bool Allow { get; set; }
	}
}
