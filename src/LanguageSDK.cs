/*
 * Converts a language name into an IxnelixLanguage and passes it to IxnelixSdk, through a
 * singleton created on first use. The constructor fills two lookup tables, one keyed by Unity
 * SystemLanguage names and one by locale codes, and GetLanguage tries them in that order before
 * falling back to English. SetBiLanguage picks the source string, the device language or the
 * player's saved language, and forwards the result.
 */
using Ixnelix;
using Ixnelix.Abstract;
using Ixnelix.Internal;
using System.Collections.Generic;
using UnityEngine;

public class LanguageSDK
{
	private static LanguageSDK _instance = null;

	/// <summary>
	/// Created on the first read of Instance; the constructor runs Init, so both tables are full
	/// before any lookup.
	/// </summary>
	public static LanguageSDK Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LanguageSDK();
			}

			return _instance;
		}
	}

	Dictionary<string, IxnelixLanguage> _languageMap = new Dictionary<string, IxnelixLanguage>();

	/// <summary>
	/// Keys compare exactly and case-sensitively, so "en-US" or "ZH-CN" miss and fall back to
	/// English.
	/// </summary>
	Dictionary<string, IxnelixLanguage> _localeCodeMap = new Dictionary<string, IxnelixLanguage>();

	/// <summary>
	/// Example: "Japanese" matches the first table, "ja" the second, and "pt", "ar" or null give
	/// English, since Portuguese and Arabic appear only under their SystemLanguage names.
	/// </summary>
	IxnelixLanguage GetLanguage(string local)
	{
		if (string.IsNullOrEmpty(local))
		{
			return IxnelixLanguage.English;
		}
		if (_languageMap.ContainsKey(local))
		{
			return _languageMap[local];
		}
		if (_localeCodeMap.ContainsKey(local))
		{
			return _localeCodeMap[local];
		}
		return IxnelixLanguage.English;
	}

	/// <summary>
	/// In the editor nothing is sent. With isGameLanguage the string comes from
	/// PlayerData.inst.userData.language and goes through both tables like the system name.
	/// </summary>
	public void SetBiLanguage(bool isGameLanguage = false)
	{
        if (Application.isEditor) {
            return;
        }
		string language = Application.systemLanguage.ToString();
		if (isGameLanguage) {
			language = PlayerData.inst.userData.language;
		}
		IxnelixSdk.Instance.setGameLanguage(GetLanguage(language));
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so this must run once per instance; both Chinese
	/// and ChineseSimplified map to SimplifiedChinese.
	/// </summary>
	private void Init()
	{
		_languageMap.Add(SystemLanguage.ChineseSimplified.ToString(),  IxnelixLanguage.SimplifiedChinese);
		_languageMap.Add(SystemLanguage.Chinese.ToString(),   IxnelixLanguage.SimplifiedChinese);
		_languageMap.Add(SystemLanguage.ChineseTraditional.ToString(), IxnelixLanguage.TraditionalChinese);
		_languageMap.Add(SystemLanguage.Arabic.ToString(),     IxnelixLanguage.Arabic);
		_languageMap.Add(SystemLanguage.Dutch.ToString(),      IxnelixLanguage.Dutch);
		_languageMap.Add(SystemLanguage.English.ToString(),    IxnelixLanguage.English);
		_languageMap.Add(SystemLanguage.French.ToString(),     IxnelixLanguage.French);
		_languageMap.Add(SystemLanguage.German.ToString(),     IxnelixLanguage.German);
		_languageMap.Add(SystemLanguage.Indonesian.ToString(), IxnelixLanguage.Indonesian);
		_languageMap.Add(SystemLanguage.Italian.ToString(),    IxnelixLanguage.Italian);
		_languageMap.Add(SystemLanguage.Japanese.ToString(),   IxnelixLanguage.Japanese);
		_languageMap.Add(SystemLanguage.Korean.ToString(),     IxnelixLanguage.Korean);
		_languageMap.Add(SystemLanguage.Norwegian.ToString(),  IxnelixLanguage.Norwegian);
		_languageMap.Add(SystemLanguage.Polish.ToString(),     IxnelixLanguage.Polish);
		_languageMap.Add(SystemLanguage.Portuguese.ToString(), IxnelixLanguage.Portuguese);
		_languageMap.Add(SystemLanguage.Russian.ToString(),    IxnelixLanguage.Russian);
		_languageMap.Add(SystemLanguage.Spanish.ToString(),    IxnelixLanguage.Spanish);
		_languageMap.Add(SystemLanguage.Swedish.ToString(),    IxnelixLanguage.Swedish);
		_languageMap.Add(SystemLanguage.Thai.ToString(),       IxnelixLanguage.Thai);
		_languageMap.Add(SystemLanguage.Turkish.ToString(),    IxnelixLanguage.Turkish);

		_localeCodeMap.Add("zh-CN", IxnelixLanguage.SimplifiedChinese);
		_localeCodeMap.Add("zh-TW", IxnelixLanguage.TraditionalChinese);
		_localeCodeMap.Add("nl",    IxnelixLanguage.Dutch);
		_localeCodeMap.Add("en",    IxnelixLanguage.English);
		_localeCodeMap.Add("fr",    IxnelixLanguage.French);
		_localeCodeMap.Add("de",    IxnelixLanguage.German);
		_localeCodeMap.Add("id",    IxnelixLanguage.Indonesian);
		_localeCodeMap.Add("it",    IxnelixLanguage.Italian);
		_localeCodeMap.Add("ja",    IxnelixLanguage.Japanese);
		_localeCodeMap.Add("ko",    IxnelixLanguage.Korean);
		_localeCodeMap.Add("no",    IxnelixLanguage.Norwegian);
		_localeCodeMap.Add("pl",    IxnelixLanguage.Polish);
		_localeCodeMap.Add("ru",    IxnelixLanguage.Russian);
		_localeCodeMap.Add("es",    IxnelixLanguage.Spanish);
		_localeCodeMap.Add("sv",    IxnelixLanguage.Swedish);
		_localeCodeMap.Add("th",    IxnelixLanguage.Thai);
		_localeCodeMap.Add("tr",    IxnelixLanguage.Turkish);
	}

	public LanguageSDK()
	{
		Init();
	}
}
