using System;
using System.Windows;

namespace QuabeNix.Application
{
	/// <summary>Opens the product's documentation on the vendor's web site in the user's browser; Help (F1) opens the topic of the window.</summary>
	public static class Documentation
	{
		const string Site = "https://www.vendor.example/";

		/// <summary>The documentation topic of a window or control, and of the elements in it ("Topic" or "Topic#Section").</summary>
		[NotNull]
		public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.RegisterAttached(
			"HelpTopic", typeof(string), typeof(Documentation), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Sets the topic that Help opens from the element and the elements in it.</summary>
		public static void SetHelpTopic([NotNull] DependencyObject element, [CanBeNull] string topic)
		{
			element.SetValue(HelpTopicProperty, topic);
		}

		/// <summary>The topic Help opens from the element, or null.</summary>
		[CanBeNull]
		public static string GetHelpTopic([NotNull] DependencyObject element)
		{
			return (string)element.GetValue(HelpTopicProperty);
		}

		/// <summary>Opens the documentation of the topic ("Topic" or "Topic#Section"), at its section when one is given.</summary>
		public static void ShowTopic([NotNull] string topic, [CanBeNull] string section = null)
		{
			OpenUrl(Site + "docs/" + topic + (section.IsEmpty() ? string.Empty : "#" + Uri.EscapeDataString(section)));
		}

		/// <summary>Opens the page the site's redirect of the name leads to, with the parameter when one is given.</summary>
		public static void OpenRedirect([NotNull] string name, [CanBeNull] string parameter = null)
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

		/// <summary>Opens the topic of the element (see <see cref="SetHelpTopic"/>), or the start page of the documentation when it has none.</summary>
		internal static void ShowHelp([NotNull] DependencyObject element)
		{
			var topic = GetHelpTopic(element);
			if (topic.IsEmpty())
			{
				OpenOnlineDocumentation();
			}
			else
			{
				ShowTopic(topic);
			}
		}
	}
}
