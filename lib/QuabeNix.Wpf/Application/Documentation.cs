using System;

namespace QuabeNix.Application
{
	/// <summary>Opens the product's documentation on the vendor's web site in the user's browser.</summary>
	public static class Documentation
	{
		const string Site = "https://www.vendor.example/";

		/// <summary>Opens the documentation of the topic, at its section when one is given.</summary>
		public static void ShowTopic([NotNull] string topic, [CanBeNull] string section = null)
		{
			OpenUrl(Site + "docs/" + Uri.EscapeDataString(topic) + (section.IsEmpty() ? string.Empty : "#" + Uri.EscapeDataString(section)));
		}

		/// <summary>Opens the page the site's redirect of the name leads to, with the parameter when one is given.</summary>
		public static void OpenRedirect([NotNull] string name, [CanBeNull] string parameter)
		{
			OpenUrl(Site + "redirect/" + Uri.EscapeDataString(name) + (parameter.IsEmpty() ? string.Empty : "?" + Uri.EscapeDataString(parameter)));
		}

		/// <summary>Opens the start page of the documentation.</summary>
		public static void OpenOnlineDocumentation()
		{
			OpenUrl(Site + "docs/");
		}

		/// <summary>Opens the address.</summary>
		public static void OpenUrl([NotNull] string url)
		{
			WebBrowser.Open(url);
		}
	}
}
