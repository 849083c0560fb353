// Drives TalreDex as the platform would, behind the licence: SetDefaults (refused), the settings
// under test, Configure, then bars in time order to series 0 and to series 1.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;

static class Chart
{
	public const double TickSize = 0.25;
	public static readonly DateTime Start = new DateTime(2026, 1, 5, 9, 30, 0);

	public static TalreDex Load(Action<TalreDex> settings = null, BarsPeriodType type = BarsPeriodType.Minute, int value = 1)
	{
		TalreDex indicator = new TalreDex();
		indicator.SetChart(type, value, TickSize);
		Assert.Throws<LicenseException>(() => indicator.SetState(State.SetDefaults));
		settings?.Invoke(indicator);
		indicator.SetState(State.Configure);
		return indicator;
	}

	/// <summary>One bar a close, opening at the last close, fed to the chart and to series 1, or to the series named.</summary>
	public static void Feed(TalreDex indicator, IEnumerable<double> closes, params int[] series)
	{
		foreach (double close in closes)
		{
			int bar = indicator.BarsArray[0].CurrentBar + 1;
			double open = bar == 0 ? close : indicator.BarsArray[0].Close.GetValueAt(bar - 1);
			foreach (int index in series.Length > 0 ? series : new[] { 0, 1 })
				indicator.AddBar(index, Start.AddMinutes(bar), open, Math.Max(open, close) + 0.5, Math.Min(open, close) - 0.5, close);
		}
	}

	/// <summary>Closes moving by a fixed step from a start.</summary>
	public static IEnumerable<double> Path(double from, double step, int bars)
	{
		for (int i = 1; i <= bars; i++)
			yield return from + step * i;
	}
}
