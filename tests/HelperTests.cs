/*
 * Checks that Helper's Base64 uses UTF-8, so non-ASCII text round-trips, and that malformed input
 * throws FormatException.
 */
using System;
using PelveRix;
using Xunit;

public class HelperTests
{
    [Fact]
    public void Base64RoundTripsNonAsciiTextAndRejectsInvalidInput()
    {
        const string text = "Olá, Zürich – 東京 €";

        string encoded = Helper.ConvertToBase64(text);

        Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text)), encoded);
        Assert.Equal(text, Helper.ConvertFromBase64(encoded));
        Assert.Throws<FormatException>(() => Helper.ConvertFromBase64("not base64!"));
    }
}
