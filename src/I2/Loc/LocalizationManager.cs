/*
 * Declares byte-sized translation flags and a request struct carrying a term, its source text and
 * language code, target language codes and results.
 */
using I2.Loc.SimpleJSON;
using UnityEngine;

namespace I2.Loc
{
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 1,
        AutoTranslated_Touch = 2,
        /// <summary>
        /// 0xff sets every bit of the byte, so it includes both Normal and Touch.
        /// </summary>
        AutoTranslated_All = 0xff,
    }

    public struct TranslationRequest
    {
        public string   Term;
        public string   Text;           // The actual string to translate
        public string   LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;         // The translation results
    }
}
