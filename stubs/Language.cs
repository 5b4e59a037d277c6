// Stand-in for the Language localizer: one language, read from the KEY=text lines of strings.txt beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class Language {
	static Dictionary<string, string> strings;

	public static string Get(string key) {
		strings ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "strings.txt"))
			.Where(l => l.Contains('=')).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
		return strings.TryGetValue(key, out string text) ? text : key;
	}
}
