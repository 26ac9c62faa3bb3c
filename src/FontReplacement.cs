/*
 * Serializable data mapping an original font to per-language replacement fonts with a scale, plus
 * per-language sets of line-wrapping characters; it only holds fields for Unity to serialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FontReplacementOption
{
    public Font ReplacementFont;
    public string LanguageCodes = string.Empty;
    public float RepacementScale = 1.0f;
}

[Serializable]
public class LineWrappingDetails
{
    public string LanguageCodes = string.Empty;
    public string NoLineStart = string.Empty;
    public string NoLineEnd = string.Empty;
    public string DoNotSplit = string.Empty;
}

[Serializable]
public class FontReplacement
{
    public Font OriginalFont;
    public List<FontReplacementOption> Replacements = new List<FontReplacementOption>();
}
