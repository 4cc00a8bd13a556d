using System.ComponentModel;

namespace QuabeNix.Preferences
{
	/// <summary>
	/// A settings view model that a preferences page edits. Its type has a public static <c>Current</c> property with the instance
	/// the page shows (the page's DataContext); the preferences window writes its changes (<see cref="IChangeTracking.AcceptChanges"/>)
	/// when the user presses OK, and takes them back (<see cref="IRevertibleChangeTracking.RejectChanges"/>) when the window closes otherwise.
	/// </summary>
	public interface IPreferencesViewModel : IRevertibleChangeTracking
	{
	}
}
