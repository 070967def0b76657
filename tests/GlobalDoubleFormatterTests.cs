/*
 * Checks DisplayFormat's rounding and suffixes: 999.999 stays below 1000, so it gets no suffix and
 * rounds to 1000, while 2345678 is divided twice to give 2.35M.
 */
using BrasaRenGodotUtilities;
using Xunit;

namespace Game.Tests;

public class GlobalDoubleFormatterTests
{
    [Theory]
    [InlineData(12.5, "12.5")]
    [InlineData(30, "30")]
    [InlineData(999.999, "1000")]
    [InlineData(1500, "1.5K")]
    [InlineData(2345678, "2.35M")]
    public void DisplayFormatKeepsTwoDecimalsAndScalesFromAThousand(double value, string shown)
    {
        Assert.Equal(shown, GlobalDoubleFormatter.DisplayFormat(value));
    }
}
