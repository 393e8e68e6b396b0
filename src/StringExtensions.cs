/*
 * Trims a raw message, resolves regex escape sequences, then strips at most one leading and one
 * trailing double quote.
 */
using System.Text.RegularExpressions;

namespace DeepL.NativeMessagingHost.Common;

public static class StringExtensions
{
    public static string Unescape(this string rawMessage)
    {
        var message = Regex.Unescape(rawMessage.Trim());
        if (message.StartsWith("\"")) message = message.Substring(1);
        if (message.EndsWith("\"")) message = message.Substring(0, message.Length - 1);
        return message;
    }
}
