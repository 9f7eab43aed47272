using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Parses text strictly: the As* readers return null when the text does not parse. Booleans
/// ignore case; numbers use the invariant culture, so "0.5" reads the same everywhere. Surrounding
/// spaces are allowed. "1" is an integer and a float, but not a boolean.
/// </summary>
public static class UTString
{
    public static bool IsBoolean(this string text)
    {
        return text.AsBoolean().HasValue;
    }

    public static bool IsInteger(this string text)
    {
        return text.AsInteger().HasValue;
    }

    public static bool IsFloat(this string text)
    {
        return text.AsFloat().HasValue;
    }

    public static bool? AsBoolean(this string text)
    {
        bool value;
        if (bool.TryParse(text, out value))
            return value;
        return null;
    }

    public static int? AsInteger(this string text)
    {
        int value;
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            return value;
        return null;
    }

    public static float? AsFloat(this string text)
    {
        float value;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return value;
        return null;
    }

    /// <summary>
    /// Splits at each separator and keeps the separators as tokens of their own. The text between
    /// is kept untrimmed; empty pieces are dropped. "f(a, b)" with "(", ",", ")" gives
    /// "f", "(", "a", ",", " b", ")".
    /// </summary>
    public static string[] Separate(this string text, params string[] separators)
    {
        List<string> tokens = new List<string>();
        int start = 0;
        int index = 0;
        while (index < text.Length)
        {
            string separator = Array.Find(separators, s => s.Length > 0 && string.CompareOrdinal(text, index, s, 0, s.Length) == 0);
            if (separator == null)
            {
                index++;
                continue;
            }

            if (index > start)
                tokens.Add(text.Substring(start, index - start));
            tokens.Add(separator);
            index += separator.Length;
            start = index;
        }

        if (index > start)
            tokens.Add(text.Substring(start, index - start));
        return tokens.ToArray();
    }

    /// <summary>
    /// True when any of the values occurs in the text.
    /// </summary>
    public static bool Contains(this string text, string[] values)
    {
        return Array.Exists(values, v => text.Contains(v));
    }

    public static string Join(this IEnumerable<string> items, string separator)
    {
        return string.Join(separator, items);
    }
}
