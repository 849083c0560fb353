/*
 * Checks what SetDefaults leaves behind even though the licence refuses: the sixteen plots' names
 * and brushes in order, and the four sound file paths. It then checks that Configure still adds
 * series 1.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Core;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;

public class LoadTests
{
	[Fact]
	public void SetDefaultsAddsThePlotsAndSoundsThenTheLicenceRefuses()
	{
		TalreDex indicator = new TalreDex();
		indicator.SetChart(BarsPeriodType.Minute, 1, Chart.TickSize);

		// The refusal propagates out of SetState, yet the plots and sound paths are checked
		// afterwards. They must therefore be set before the licence call.
		LicenseException refusal = Assert.Throws<LicenseException>(() => indicator.SetState(State.SetDefaults));

		Assert.Contains("ABC123Trader", refusal.Message);
		Assert.Contains("ABC123SingleIndicator", refusal.Message);
		Assert.Equal(new[] { "BaseLine", "MinorTrend", "ENTRY", "TRENDCHANGE", "ChangeOver", "Line1", "Line2", "Line3", "Line4", "Line5", "Line6", "Line7", "Line8", "SMA20", "EMA8", "InstitutionLine" },
			indicator.Plots.Select(plot => plot.Name));
		Assert.Equal(new[] { Brushes.Green, Brushes.Yellow, Brushes.OrangeRed, Brushes.Red, Brushes.Gold, Brushes.Yellow, Brushes.Gold, Brushes.Goldenrod, Brushes.Orange, Brushes.DarkOrange, Brushes.Chocolate, Brushes.OrangeRed, Brushes.Red, Brushes.OrangeRed, Brushes.Red, Brushes.RoyalBlue },
			indicator.Plots.Select(plot => plot.Brush));
		// Backslashes are joined on whatever the OS separator is, after InstallDir has had its
		// trailing separator trimmed.
		Assert.Equal(Globals.InstallDir + "\\sounds\\ABC123Tradersounds\\BuySignal.wav", indicator.BuySoundFile);
		Assert.Equal(Globals.InstallDir + "\\sounds\\ABC123Tradersounds\\SellSignal.wav", indicator.SellSoundFile);
		Assert.Equal(Globals.InstallDir + "\\sounds\\ABC123Tradersounds\\Trend Cloud Re Entry Buy Opportunity.wav", indicator.sBuyReEntrySoundFile);
		Assert.Equal(Globals.InstallDir + "\\sounds\\ABC123Tradersounds\\Trend Cloud Re Entry Sell Opportunity.wav", indicator.sSellReEntrySoundFile);

		indicator.SetState(State.Configure);

		Assert.Equal(BarsPeriodType.Minute, indicator.BarsArray[1].BarsPeriod.BarsPeriodType);
		// On a 1-minute chart with default settings, series 1 is also 1 minute.
		Assert.Equal(1, indicator.BarsArray[1].BarsPeriod.Value);
	}
}
