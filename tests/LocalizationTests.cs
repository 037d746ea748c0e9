/*
 * Checks that Localization picks strings by the current UI culture and falls back to English.
 */
using System.Globalization;
using Syladex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests {

	[Fact]
	public void GetStringReadsTheSystemLanguageFileAndFallsBackToEnglish() {
		CultureInfo before = CultureInfo.CurrentUICulture;
		try {
			CultureInfo.CurrentUICulture = new CultureInfo("en-US");
			Assert.Equal("Time up!", Localization.GetString("message_TimeUp"));
			CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
			Assert.Equal("Время вышло!", Localization.GetString("message_TimeUp"));
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			Assert.Equal("New record!", Localization.GetString("message_NewRecord"));
		} finally {
			// The culture belongs to the thread, so it is restored for the tests that follow.
			CultureInfo.CurrentUICulture = before;
		}
	}
}
