/*
 * Builds one shared reader on first access from the Config/BuildSettings text asset, keeping its
 * JSON "defines" array; HasDefine then checks a name against that list.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The build's defines, read from the settings file Resources/Config/BuildSettings.
/// </summary>
public class SettingReader
{
	static SettingReader _instance;

	ArrayList _defines = new ArrayList();

	public static SettingReader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SettingReader();
				TextAsset settings = Resources.Load<TextAsset>("Config/BuildSettings");
				Hashtable data = settings == null ? null : Utils.Json2Object(settings.text, true) as Hashtable;
				// A missing asset, a non-object parse or a non-array "defines" leaves the list
				// empty, so HasDefine returns false.
				if (data != null && data["defines"] is ArrayList)
				{
					_instance._defines = (ArrayList)data["defines"];
				}
			}
			return _instance;
		}
	}

	public bool HasDefine(string define)
	{
		return _defines.Contains(define);
	}
}
