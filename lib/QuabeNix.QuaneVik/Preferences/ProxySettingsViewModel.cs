using System;
using System.Net;
using System.Net.Http;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The proxy server through which the program reaches web servers (updates, package library); none set: the system's proxy.</summary>
	public sealed class ProxySettingsViewModel : SettingsViewModel
	{
		[NotNull]
		static readonly IWebProxy _systemProxy = HttpClient.DefaultProxy;

		ProxySettingsViewModel()
		{
		}

		/// <summary>The proxy settings.</summary>
		[NotNull]
		public static ProxySettingsViewModel Current { get; } = new ProxySettingsViewModel();

		/// <summary>The proxy server's address, e.g. http://proxy:8080; empty: the system's proxy.</summary>
		[NotNull]
		public string Address
		{
			get => GetSetting("Proxy Address", string.Empty).AsString();
			set => SetSetting("Proxy Address", value.AsString().Trim());
		}

		/// <summary>Makes every web request use the proxy, then writes the settings (an address that isn't one is refused).</summary>
		public override void AcceptChanges()
		{
			Apply();
			base.AcceptChanges();
		}

		/// <summary>Makes every web request of the program (through HttpClient) use the proxy set, logged on as the user.</summary>
		void Apply()
		{
			var address = Address;
			HttpClient.DefaultProxy = address.IsEmpty() ? _systemProxy : new WebProxy(new Uri(address.Contains("://") ? address : "http://" + address)) { UseDefaultCredentials = true, BypassProxyOnLocal = true };
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(() => Current.Apply());
		}
	}
}
