using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
	/// <summary>
	/// Holds the text table (one line a key: KEY, English, Swedish, German, tab separated) and the current language.
	/// </summary>
	public class LocalizationManager : MonoBehaviour
	{
		public static LocalizationManager instance;

		public delegate void LanguageChange();
		public event LanguageChange onLanguageChange;

		public TextAsset textTable;

		public Language currentLanguage { get; private set; }

		// all three languages are in the table, so the player may always choose
		public bool LanguageChangeEnabled
		{
			get { return true; }
		}

		private Dictionary<string, string[]> texts = new Dictionary<string, string[]>();

		private void Awake()
		{
			instance = this;
			currentLanguage = Language.English;
			ParseTable();
		}

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		private void ParseTable()
		{
			texts.Clear();
			if (textTable == null || textTable.text == null)
			{
				Debug.LogWarning("LocalizationManager: no text table.");
				return;
			}

			string[] lines = textTable.text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r');
				if (line.Length == 0)
				{
					continue;
				}

				string[] columns = line.Split('\t');
				string[] values = new string[(int)Language.Count];
				for (int lang = 0; lang < values.Length; lang++)
				{
					string value = columns.Length > lang + 1 ? columns[lang + 1] : string.Empty;
					values[lang] = value.Replace("\\n", "\n");
				}
				texts[columns[0]] = values;
			}
		}

		/// <summary>
		/// Sets the language and tells the listeners. save: the player chose it, keep it in the settings.
		/// </summary>
		public void LoadLanguage(Language language, bool save)
		{
			currentLanguage = language;
			if (save)
			{
				AppSettings.data.language = language;
			}

			if (onLanguageChange != null)
			{
				onLanguageChange();
			}
		}

		/// <summary>
		/// True if a ship's name always starts with its article ("The Cow", "Die Kuh"); else only with an adjective.
		/// The table gives Swedish names in their definite form ("Kon"), so only "Den Gyllene Kon" takes the article.
		/// </summary>
		public bool CurrentLanguageAlwaysHasPre()
		{
			return currentLanguage == Language.English || currentLanguage == Language.German;
		}

		public bool TryGetValue(string key, out string value)
		{
			string[] values;
			if (key != null && texts.TryGetValue(key, out values))
			{
				value = values[(int)currentLanguage];
				if (string.IsNullOrEmpty(value))
				{
					value = values[(int)Language.English];
				}
				return true;
			}
			value = null;
			return false;
		}
	}
}
