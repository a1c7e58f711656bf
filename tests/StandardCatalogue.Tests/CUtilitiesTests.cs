/*
 * Pins the string parsers of CUtilities by example: each fact feeds a few valid and invalid
 * strings and checks either the parsed value or the exception type. A change to the format that a
 * parser accepts therefore shows up here first.
 */
using System;
using System.Drawing;
using Xunit;

namespace StandardCatalogue.Tests
{
    public class CUtilitiesTests
    {
        [Fact]
        public void ColoursAreRedGreenBlue()
        {
            // Colours are three comma-separated decimal components in red, green, blue order, and
            // spaces around them are allowed; two parts or hex notation give FormatException,
            // while a component of 256 gives ArgumentException instead.
            Assert.Equal(Color.FromArgb(255, 128, 0), CUtilities.GetColorFromString("255, 128,0"));
            Assert.Throws<FormatException>(() => CUtilities.GetColorFromString("255,128"));
            Assert.Throws<FormatException>(() => CUtilities.GetColorFromString("#FF8000"));
            Assert.Throws<ArgumentException>(() => CUtilities.GetColorFromString("256,0,0"));
        }

        [Fact]
        public void FontSizesArePositivePixelsAndStylesAreNamedFlags()
        {
            // Sizes are trimmed plain integers; zero and a unit suffix both give FormatException.
            Assert.Equal(11, CUtilities.GetFontSizeFromString(" 11 "));
            Assert.Throws<FormatException>(() => CUtilities.GetFontSizeFromString("0"));
            Assert.Throws<FormatException>(() => CUtilities.GetFontSizeFromString("11px"));
            // Styles are comma-separated FontStyle names in any case, combined as flags; an empty
            // string gives Regular and an unknown name gives ArgumentException.
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, CUtilities.GetFontStyleFromString("bold, Italic"));
            Assert.Equal(FontStyle.Regular, CUtilities.GetFontStyleFromString(""));
            Assert.Throws<ArgumentException>(() => CUtilities.GetFontStyleFromString("Heavy"));
        }

        [Fact]
        public void StartTabIsNamedInAnyCaseAndTabsMayOverlap()
        {
            // Tab names are trimmed and matched in any case; the distance may be negative, as -4
            // shows.
            Assert.Equal(Tabs.Manuf, CUtilities.GetStartTabFromString(" manuf"));
            Assert.Throws<ArgumentException>(() => CUtilities.GetStartTabFromString("Home"));
            Assert.Equal(-4, CUtilities.GetTabDistanceFromString("-4"));
            Assert.Throws<FormatException>(() => CUtilities.GetTabDistanceFromString("wide"));
        }

        [Fact]
        public void OnlyTrueIsTrue()
        {
            // Only the word true, in any case and with surrounding spaces, gives true; other words
            // and null give false rather than throwing.
            Assert.True(CUtilities.GetBoolFromString(" TRUE "));
            Assert.False(CUtilities.GetBoolFromString("false"));
            Assert.False(CUtilities.GetBoolFromString("yes"));
            Assert.False(CUtilities.GetBoolFromString(null));
        }
    }
}
