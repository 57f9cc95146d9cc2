/*
 * Provides a string extension that reports whether text matches an email pattern.
 */
using System;
using System.Text.RegularExpressions;

namespace TorriTra.Utils
{
    public static class Extensions
    {
        private const string emailRegex = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
        public static bool MailValidation(this string text)
        {
            bool isValid = false;

            // Null, empty and whitespace-only input returns false without running the pattern.
            if (!string.IsNullOrWhiteSpace(text))
            {
                // The match ignores case and is limited to 250 ms. On timeout the library throws
                // RegexMatchTimeoutException, which is not caught here.
                isValid = Regex.IsMatch(text, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }

            return isValid;
        }
    }
}
