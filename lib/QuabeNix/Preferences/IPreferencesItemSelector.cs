namespace QuabeNix.Preferences
{
	/// <summary>A settings view model whose page can be shown with one of its items selected (PreferencesWindow.ShowPanel with an item).</summary>
	public interface IPreferencesItemSelector
	{
		/// <summary>Selects the item on the page.</summary>
		void SelectItem([NotNull] object item);
	}
}
