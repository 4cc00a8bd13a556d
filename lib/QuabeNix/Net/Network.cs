using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace QuabeNix.Net
{
	/// <summary>Names and addresses on the network.</summary>
	public static class Network
	{
		static readonly Regex _hostName = new Regex(@"^(?=.{1,253}$)[A-Za-z0-9_](?:[A-Za-z0-9_-]{0,61}[A-Za-z0-9_])?(?:\.[A-Za-z0-9_](?:[A-Za-z0-9_-]{0,61}[A-Za-z0-9_])?)*\.?$");

		/// <summary>The domain (or computer name) of the user running the program.</summary>
		[NotNull]
		public static string CurrentUserDomainName => Environment.UserDomainName;

		/// <summary>The name of the user running the program.</summary>
		[NotNull]
		public static string CurrentUserName => Environment.UserName;

		/// <summary>Tells whether the text is a well-formed host name (letters, digits, '-' and '_' in dot-separated labels).</summary>
		public static bool IsValidHostName([CanBeNull] string name)
		{
			return name.IsNotEmpty() && _hostName.IsMatch(name);
		}

		/// <summary>Tells whether the text is an IPv4 or IPv6 address.</summary>
		public static bool IsIpAddress([CanBeNull] string text)
		{
			return text.IsNotEmpty() && IPAddress.TryParse(text, out _);
		}

		/// <summary>Resolves the name (or address) through DNS and returns the host's name; null when DNS does not know it.</summary>
		[CanBeNull]
		public static string LookupHostName([NotNull] string name)
		{
			try
			{
				return Dns.GetHostEntry(name).HostName;
			}
			catch (SocketException x) when (x.SocketErrorCode == SocketError.HostNotFound || x.SocketErrorCode == SocketError.NoData)
			{
				return null;
			}
		}

		/// <summary>Opens the address for reading: a file address as the file, any other read whole over HTTP.</summary>
		[NotNull]
		public static Stream OpenRead([NotNull] Uri address)
		{
			if (address.IsFile)
			{
				return File.OpenRead(address.LocalPath);
			}
			using (var client = new HttpClient())
			{
				return new MemoryStream(client.GetByteArrayAsync(address).GetAwaiter().GetResult());
			}
		}
	}
}
