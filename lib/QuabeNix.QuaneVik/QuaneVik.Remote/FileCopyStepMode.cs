namespace QuaneVik.Remote
{
	/// <summary>What a file copy step copies.</summary>
	public enum FileCopyStepMode
	{
		/// <summary>One file.</summary>
		File,

		/// <summary>A folder, with the files of it that match the filter.</summary>
		Directory,
	}
}
