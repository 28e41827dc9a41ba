// Own e-mail check (static): the routine of PurchaseCancelledPopup.IsValidEmail, with the domain turned to ASCII first, for callers without that popup.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Common.Utils
{
	public static class RegexUtilities
	{
		/// <summary>
		/// Returns false for null or empty input, for a domain that IdnMapping cannot convert, and
		/// for any exception thrown by either regex step.
		/// </summary>
		public static bool IsValidEmail(string strIn)
		{
			bool invalid = false;
			if (String.IsNullOrEmpty(strIn))
			{
				return false;
			}
			try
			{
				// Only the text after the first "@" is rewritten: group 1 keeps the "@" and group
				// 2 holds the domain that is converted to ASCII.
				strIn = Regex.Replace(strIn, @"(@)(.+)$", delegate(Match match)
				{
					IdnMapping idn = new IdnMapping();
					string domainName = match.Groups[2].Value;
					try
					{
						domainName = idn.GetAscii(domainName);
					}
					catch (ArgumentException)
					{
						// The lambda must still return a string to Regex.Replace, so the failure
						// leaves it through this flag.
						invalid = true;
					}
					return match.Groups[1].Value + domainName;
				});
			}
			catch (Exception)
			{
				return false;
			}
			if (invalid)
			{
				return false;
			}
			try
			{
				// The match ignores case. The local part is either quoted, or starts and ends with
				// a letter or digit and has no two dots in a row.
				return Regex.IsMatch(strIn, @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" + @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
