// Stand-in for the mail (SMTP) server that the console sends notifications through: it listens on 127.0.0.1,
// accepts every mail whatever its sender and recipients, and keeps it (in memory, and as a .eml file when given a folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace MailServer
{
	/// <summary>An SMTP server on 127.0.0.1 that keeps the mails it receives.</summary>
	public sealed class SmtpSink : IDisposable
	{
		readonly TcpListener _listener;
		readonly string _folder;
		readonly List<string> _messages = new List<string>();

		/// <summary>Listens on the port of 127.0.0.1 (0: a free one), keeping mails in the folder too when one is given.</summary>
		public SmtpSink(int port, string folder)
		{
			_folder = folder;
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Task.Run(Accept);
		}

		/// <summary>The port listened on.</summary>
		public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

		/// <summary>The mails received, each as its text (headers and body).</summary>
		public IReadOnlyList<string> Messages
		{
			get
			{
				lock (_messages)
				{
					return _messages.ToArray();
				}
			}
		}

		/// <summary>Stops listening.</summary>
		public void Dispose()
		{
			_listener.Stop();
		}

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await _listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			using (var reader = new StreamReader(stream, Encoding.ASCII))
			using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
			{
				writer.WriteLine("220 localhost SMTP sink");
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					var command = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
					switch (command)
					{
						case "DATA":
							writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
							Keep(ReadData(reader));
							writer.WriteLine("250 OK");
							break;
						case "QUIT":
							writer.WriteLine("221 Bye");
							return;
						case "EHLO":
						case "HELO":
						case "MAIL":
						case "RCPT":
						case "RSET":
						case "NOOP":
							writer.WriteLine("250 OK");
							break;
						default:
							writer.WriteLine("502 Command not implemented");
							break;
					}
				}
			}
		}

		static string ReadData(StreamReader reader)
		{
			var data = new StringBuilder();
			string line;
			while ((line = reader.ReadLine()) != null && line != ".")
			{
				data.Append(line.StartsWith("..", StringComparison.Ordinal) ? line.Substring(1) : line).Append("\r\n");
			}
			return data.ToString();
		}

		void Keep(string message)
		{
			lock (_messages)
			{
				_messages.Add(message);
				if (_folder != null)
				{
					Directory.CreateDirectory(_folder);
					File.WriteAllText(Path.Combine(_folder, string.Format("{0:yyyy-MM-dd HH-mm-ss} {1}.eml", DateTime.Now, _messages.Count)), message);
				}
			}
		}
	}
}
