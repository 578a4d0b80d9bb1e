using System;
using UnityEngine;

namespace I2.Loc
{
    // Term Types recognizes by Localization Parsers
    public enum eTermType
    {
        /// <summary>
        /// Text is the zero value, so it is the default term type.
        /// </summary>
        Text,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite,
        Material,
        Object,
    }

    // Used by Import/Export functions to choose what to do when finding the term already exists
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }
}
