namespace QuabeNix.ViewModel
{
	/// <summary>A view model whose item can be deleted.</summary>
	public interface IDeletable
	{
		/// <summary>Whether the item can be deleted.</summary>
		bool CanDelete { get; }

		/// <summary>Returns how the count of items of this type is named in the delete question, e.g. "3 Packages".</summary>
		[NotNull]
		string GetDeletePrompt(int count);

		/// <summary>Deletes the item; unless forced, refuses with an exception when other items use it.</summary>
		void Delete(bool force = false);
	}
}
