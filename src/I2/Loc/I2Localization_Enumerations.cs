/*
 * Enumerations for translation state, language loading flags, plural categories and spreadsheet
 * updates.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	public enum TranslationFlag : byte { Normal = 1, AutoTranslated = 2 }

	/// <summary>
	/// Each flag is one bit, so DISABLED | NOT_LOADED is 5.
	/// </summary>
	[Flags]
	public enum eLanguageDataFlags { DISABLED=1, KEEP_LOADED=2, NOT_LOADED=4 }

	public enum ePluralType { Zero, One, Two, Few, Many, Plural }

	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }

}
