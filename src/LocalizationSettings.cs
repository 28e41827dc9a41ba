/*
 * Keeps the table of supported languages and the one in use, and persists the choice as its short
 * code in a file under persistentDataPath. LoadLanguage prefers the saved code, otherwise maps the
 * system language (English if unmapped) and saves that. Assigning CurrentLanguage forces a "$"
 * currency symbol on its culture, sets the font index, raises OnFirstLanguageSet on the first
 * assignment only, and raises OnSwitchLanguage on every assignment. GetStringLanguage loads on
 * demand when nothing is set yet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public enum Language
{
	Eng,
	Fre,
	Ger,
	Rus,
	Ita,
	Spa,
	Por,
	Jpn,
	Tha,
	Chi,
	Kor,
	Zho
}


public static class LocalizationSettings
{
	public delegate void SwitchLanguage();
    /// <summary>
    /// A plain Action field rather than an event, so assigning it replaces any earlier handler.
    /// </summary>
    public static Action OnFirstLanguageSet;

	public static event SwitchLanguage OnSwitchLanguage;

	/// <summary>
	/// The leading slash is needed because the name is appended directly to persistentDataPath.
	/// </summary>
	private static string _languageFileName = "/Language.dat";

	/// <summary>
	/// Code equals each entry's list index. Chi and Zho both use SystemLanguage.Chinese, so lookups
	/// by system language always return Chi, the first match. FontNumber is passed on to
	/// FontsController.
	/// </summary>
	public static readonly List<LanguageSettigs> Languages = new List<LanguageSettigs>{
		 new LanguageSettigs(){Language = Language.Eng, SystemLanguage = SystemLanguage.English, StringLanguage = "eng", Code = 0, FontNumber = 0, CultureInfo = new CultureInfo("en-US")},
		 new LanguageSettigs(){Language = Language.Fre, SystemLanguage = SystemLanguage.French, StringLanguage = "fre", Code = 1, FontNumber = 0, CultureInfo = new CultureInfo("fr-FR")},
		 new LanguageSettigs(){Language = Language.Ger, SystemLanguage = SystemLanguage.German, StringLanguage = "ger", Code = 2, FontNumber = 0, CultureInfo = new CultureInfo("de-DE")},
		 new LanguageSettigs(){Language = Language.Rus, SystemLanguage = SystemLanguage.Russian, StringLanguage = "rus", Code = 3, FontNumber = 0, CultureInfo = new CultureInfo("ru-RU")},
		 new LanguageSettigs(){Language = Language.Ita, SystemLanguage = SystemLanguage.Italian, StringLanguage = "ita", Code = 4, FontNumber = 0, CultureInfo = new CultureInfo("it-IT")},
		 new LanguageSettigs(){Language = Language.Spa, SystemLanguage = SystemLanguage.Spanish, StringLanguage = "spa", Code = 5, FontNumber = 0, CultureInfo = new CultureInfo("es-ES")},
		 new LanguageSettigs(){Language = Language.Por, SystemLanguage = SystemLanguage.Portuguese, StringLanguage = "por", Code = 6, FontNumber = 0, CultureInfo = new CultureInfo("pt-BR")},
		 new LanguageSettigs(){Language = Language.Jpn, SystemLanguage = SystemLanguage.Japanese, StringLanguage = "jpn", Code = 7, FontNumber = 1, CultureInfo = new CultureInfo("ja-JP")},
		 new LanguageSettigs(){Language = Language.Tha, SystemLanguage = SystemLanguage.Thai, StringLanguage = "tha", Code = 8, FontNumber = 2, CultureInfo = new CultureInfo("th-TH")},
		 new LanguageSettigs(){Language = Language.Chi, SystemLanguage = SystemLanguage.Chinese, StringLanguage = "chi", Code = 9, FontNumber = 3, CultureInfo = new CultureInfo("zh-CN")},
		 new LanguageSettigs(){Language = Language.Kor, SystemLanguage = SystemLanguage.Korean, StringLanguage = "kor", Code = 10, FontNumber = 4, CultureInfo = new CultureInfo("ko-KR")},
		 new LanguageSettigs(){Language = Language.Zho, SystemLanguage = SystemLanguage.Chinese, StringLanguage = "zho", Code = 11, FontNumber = 5, CultureInfo = new CultureInfo("zh-CN")}
	 };

	private static LanguageSettigs _currentLanguage;

	public static LanguageSettigs CurrentLanguage
	{
		get
		{
			return _currentLanguage;
		}
		set
		{
			// True only when no language was set before, which limits OnFirstLanguageSet to the
			// first assignment.
			var languageChanged = _currentLanguage == null;
			_currentLanguage = value;
			// This changes the CultureInfo object stored in the table entry, so the "$" stays on
			// that entry. A null value throws here.
			_currentLanguage.CultureInfo.NumberFormat.CurrencySymbol = "$";
			FontsController.FontNumber = value.FontNumber;
            if (languageChanged && OnFirstLanguageSet != null)
                OnFirstLanguageSet();
			if (OnSwitchLanguage != null)
				OnSwitchLanguage();
		}
	}

	public static string GetStringLanguage()
	{
		if (_currentLanguage == null)
		{
			LoadLanguage();
		}
		return _currentLanguage.StringLanguage;
	}

	public static LanguageSettigs FindBySystemLanguage(SystemLanguage language)
	{
		// List.Find returns null on no match, so unmapped system languages fall back to entry 0,
		// English.
		var lang = Languages.Find(x => x.SystemLanguage == language);
		if (lang == null)
			lang = Languages[0];
		return lang;
	}

	public static LanguageSettigs FindByLanguage(Language language)
	{
		// Returns null when no entry matches, as do the next two finders.
		return Languages.Find(x => x.Language == language);
	}

	public static LanguageSettigs FindByStringLanguage(string language)
	{
		return Languages.Find(x => x.StringLanguage == language);
	}

	/// <summary>
	/// Same match as FindBySystemLanguage but without the English fallback.
	/// </summary>
	public static LanguageSettigs FindByCodeLanguage(SystemLanguage language)
	{
		return Languages.Find(x => x.SystemLanguage == language);
	}

	public static void SaveLanguage()
	{
		// Writes an empty string when nothing is set. On load that code matches no entry, so the
		// system-language path runs.
		var stringLanguage = CurrentLanguage != null ? CurrentLanguage.StringLanguage : string.Empty;
		File.WriteAllText(Application.persistentDataPath + _languageFileName, stringLanguage);
	}

	public static void LoadLanguage()
	{
		LanguageSettigs savedLanguage = null;
		if (File.Exists(Application.persistentDataPath + _languageFileName))
		{
			// Trim allows a trailing newline or spaces in the file.
			var stringLanguage = File.ReadAllText(Application.persistentDataPath + _languageFileName).Trim();
			savedLanguage = FindByStringLanguage(stringLanguage);
		}

		if (savedLanguage != null)
		{
			CurrentLanguage = savedLanguage;
		}
		else
		{
			Debug.LogWarning("Language = " + Application.systemLanguage);
			CurrentLanguage = FindBySystemLanguage(Application.systemLanguage);
			// Saving the fallback means the next run takes the saved-file path.
			SaveLanguage();
		}
	}
}

[System.Serializable]
public class LanguageSettigs
{
	public Language Language;
	public SystemLanguage SystemLanguage;
	public string StringLanguage;
	public int Code;
	public CultureInfo CultureInfo;
	public int FontNumber;
}
