using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace QuabeNix.Validation
{
	/// <summary>Reads the e-mail addresses typed in one field.</summary>
	public static class EmailAddressValidator
	{
		/// <summary>Returns the addresses separated by semicolons or commas; throws a <see cref="FormatException"/> naming one that is no address.</summary>
		[NotNull]
		public static IList<MailAddress> Parse([CanBeNull] string text)
		{
			return text.AsString().Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).Where(item => item.IsNotEmpty()).Select(item =>
			{
				try
				{
					return new MailAddress(item);
				}
				catch (FormatException x)
				{
					throw new FormatException("'{0}' is not an e-mail address.".FormatWith(item), x);
				}
			}).ToList();
		}
	}
}
