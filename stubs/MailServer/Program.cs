// Stand-in for the mail (SMTP) server that the console sends notifications through: run it on the console's machine
// (dotnet run --project stubs/MailServer [port] [folder]); the console's mail server setting (localhost, port 25) points at it.
using System;
using MailServer;

var port = args.Length > 0 ? int.Parse(args[0]) : 25;
var folder = args.Length > 1 ? args[1] : "ReceivedMail";
using (var sink = new SmtpSink(port, folder))
{
	Console.WriteLine("SMTP sink on 127.0.0.1:{0}, keeping mails in {1}. Press Enter to stop.", sink.Port, folder);
	Console.ReadLine();
}
