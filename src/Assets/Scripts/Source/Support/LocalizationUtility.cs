using UnityEngine;
using Localization;

public static class LocalizationUtility
{
	/// <summary>
	/// The key's text in the current language; a missing key gives the key itself.
	/// </summary>
	public static string GetValueByKey(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}

		string value;
		if (LocalizationManager.instance && LocalizationManager.instance.TryGetValue(key, out value))
		{
			return value;
		}

		Debug.LogWarning("Missing localization key: " + key);
		return key;
	}
}
