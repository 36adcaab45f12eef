/*
 * Maps the system language to a language file name.
 */
using UnityEngine;

//For automatic language detection.
public static class LanguageDetect  {

	//Language files
	const string englishFile = "English";
	const string frenchFile = "French";
	const string germanFile = "German";
	const string italianFile = "Italian";
	const string spanishFile = "Spanish";
    public const string chineseFile = "Chinese";
	
	//Get the language file from the system language.
	//Default is english
	public static string getLanguageFileFromAutoDetect() {
		// English is the default, so any system language without a case below returns the English
		// file.
		var lang = englishFile;
    // Chinese maps to chineseFile, the only one of these names that is public.
    switch( Application.systemLanguage ) {
		case SystemLanguage.English:
			lang = englishFile;
		break;
		case SystemLanguage.French:
			lang = frenchFile;
		break;
		case SystemLanguage.German:
			lang = germanFile;
		break;
		case SystemLanguage.Italian:
			lang = italianFile;
		break;
		case SystemLanguage.Spanish:
			lang = spanishFile;
		break;
		case SystemLanguage.Chinese:
			lang = chineseFile;
		break;

		}
		return lang;
	}
}
