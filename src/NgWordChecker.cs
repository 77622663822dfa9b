using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Checks names against the banned words of Settings/NgWords.txt (one a line) beside the game's
/// assembly. Width and letter case do not matter: "ＡＢＣ", "abc" and "ABC" are the same word.
/// </summary>
public static class NgWordChecker
{
	private static List<string> ngWords;

	public static bool IsNgWordContained(string text)
	{
		if (ngWords == null)
		{
			ngWords = new List<string>();
			string directoryName = Path.GetDirectoryName(typeof(NgWordChecker).Assembly.Location);
			foreach (string line in File.ReadAllLines(Path.Combine(directoryName, "Settings", "NgWords.txt")))
			{
				if (line.Trim().Length > 0)
				{
					ngWords.Add(Normalize(line.Trim()));
				}
			}
		}
		string value = Normalize(text);
		foreach (string ngWord in ngWords)
		{
			if (value.Contains(ngWord))
			{
				return true;
			}
		}
		return false;
	}

	private static string Normalize(string text)
	{
		return text.Normalize(NormalizationForm.FormKC).ToLowerInvariant();
	}
}
