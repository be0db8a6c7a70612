using System.Globalization;
using UnityEngine;

/// <summary>
/// The language of the game's texts. Initialize reads the string file (Resources/UIString/Localize,
/// described in UIStringMng) and hands UIStringMng the texts of the language asked for.
/// </summary>
public class DnLocalize : Singleton<DnLocalize>
{
	// The names are the column heads of the string file.
	public enum Language
	{
		Korea,
		English,
	}

	/// <summary>
	/// The language chosen before the texts are loaded: the machine's at boot, the player's later.
	/// </summary>
	public Language PreSettingLanguage { get; set; }

	private DnLocalize()
	{
		PreSettingLanguage = Language.English;
	}

	/// <summary>
	/// Korea when the machine's display language is Korean, else English.
	/// </summary>
	public static Language GetSystemLanguage()
	{
		if( CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" )
			return Language.Korea;
		return Language.English;
	}

	public void Initialize( string szPath, Language eLanguage )
	{
		TextAsset kText = Singleton<EtResMng>.Instance.Load<TextAsset>( szPath, false );
		if( kText == null )
		{
			Debug.LogError( "DnLocalize : no string file " + szPath );
			Singleton<UIStringMng>.Instance.Load( string.Empty, eLanguage );
			return;
		}

		Singleton<UIStringMng>.Instance.Load( kText.text, eLanguage );
	}
}
