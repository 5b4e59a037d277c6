// Stand-in for CryptoPlayerPrefs: the same calls kept in PlayerPrefs, without the encryption.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class CryptoPlayerPrefs {
	public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
	public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
}

public static class CryptoPlayerPrefsX {
	public static Color GetColor(string key, Color defaultValue) {
		string saved = PlayerPrefs.GetString(key, null);
		if(saved == null) return defaultValue;
		float[] c = saved.Split(';').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		return new Color(c[0], c[1], c[2], c[3]);
	}

	public static void SetColor(string key, Color value) {
		PlayerPrefs.SetString(key, string.Join(";", new[] { value.r, value.g, value.b, value.a }.Select(f => f.ToString(CultureInfo.InvariantCulture))));
	}
}
