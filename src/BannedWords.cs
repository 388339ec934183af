using System.Text.RegularExpressions;

/// <summary>
/// Filters player names: every banned word is masked with stars, whatever its case, so a name
/// that comes back changed held a banned word.
/// </summary>
public static class BannedWords
{
	static readonly string[] words = { "fuck", "shit", "cunt", "bitch", "bastard", "wanker", "twat", "whore", "slut", "penis", "vagina" };

	public static string checkSwearing(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;

		foreach (string word in words)
		{
			text = Regex.Replace(text, Regex.Escape(word), match => new string('*', match.Length), RegexOptions.IgnoreCase);
		}
		return text;
	}
}
