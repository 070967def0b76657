using System;
using System.Globalization;

namespace BrasaRenGodotUtilities;

public static class GlobalDoubleFormatter
{
    private static readonly string[] Suffixes = { "", "K", "M", "B", "T" };

    /// <summary>
    /// At most two decimals; from 1000 up the value is scaled, so 1500 shows as 1.5K.
    /// </summary>
    public static string DisplayFormat(double value)
    {
        int suffix = 0;
        while (Math.Abs(value) >= 1000 && suffix < Suffixes.Length - 1)
        {
            value /= 1000;
            suffix++;
        }

        return value.ToString("0.##", CultureInfo.InvariantCulture) + Suffixes[suffix];
    }
}
