using System.ComponentModel.DataAnnotations;

namespace QuabeNix.Reports
{
	/// <summary>The types of file a report is written to, e.g. when it is mailed.</summary>
	public enum OutputFileFormat
	{
		/// <summary>A web page.</summary>
		[Display(Name = "HTML Document", ShortName = "html")]
		Html,

		/// <summary>Comma-separated values, for spreadsheets.</summary>
		[Display(Name = "Comma-Separated Values", ShortName = "csv")]
		Csv,

		/// <summary>Plain text, columns separated by tabs.</summary>
		[Display(Name = "Text", ShortName = "txt")]
		Text
	}
}
