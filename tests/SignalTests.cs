/*
 * Tests for what TalreDex shows as bars arrive: candle colours, re-entry sounds, the cloud regions
 * and their cycling tags, the trend background, the limit line, entry and exit regions, and
 * exhaustion arrows. Most tests feed a straight run of closes with Chart.Path to set up a trend,
 * then a turn or a single extra close, and read the last bars' brushes, PlayedSounds or
 * DrawObjects.
 */
using System.Linq;
using System.Windows.Media;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;

public class SignalTests
{
	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void ReEntryColoursTheBarAndSoundsOnceForEachBarOfSeriesOne(int direction)
	{
		TalreDex indicator = Chart.Load(t => t.PlayReentrySound = true);
		// With direction 1 the run goes from 501 to 560, so last is 560 and the dips close at 548
		// and 547.5.
		double last = 500 + 60 * direction;
		Chart.Feed(indicator, Chart.Path(500, direction, 60));

		// Two chart bars dip against the trend inside one bar of series 1.
		Chart.Feed(indicator, new[] { last - 12 * direction, last - 12.5 * direction }, 0);
		// Only the first dip bar, one bar back, gets the re-entry colour. The second dip falls in
		// the same series 1 bar and neither colours nor sounds.
		Assert.Same(indicator.ReEntryColorBar, indicator.BarBrushes[1]);
		Assert.Same(indicator.ReEntryColorBar, indicator.CandleOutlineBrushes[1]);
		Assert.NotSame(indicator.ReEntryColorBar, indicator.BarBrushes[0]);
		string sound = direction > 0 ? indicator.sBuyReEntrySoundFile : indicator.sSellReEntrySoundFile;
		Assert.Equal(new[] { sound }, indicator.PlayedSounds);

		Chart.Feed(indicator, new[] { last - 12.5 * direction }, 1);
		// A new series 1 bar comes first, so the next chart dip sounds again.
		Chart.Feed(indicator, new[] { last - 13 * direction }, 0);
		Assert.Equal(new[] { sound, sound }, indicator.PlayedSounds);
	}

	[Theory]
	[InlineData("CandleStrongColorBar", 201.0)]
	[InlineData("WarningColorBar", 170.0)]
	[InlineData("NoEntryColorBar", 168.0, 168.0)]
	[InlineData("CandleEarlyEntryColorBar", 130.0, 130.0)]
	public void CandlesTakeTheColourOfWhereTheyStandToTheLines(string colour, params double[] closes)
	{
		// Re-entry colouring is off so that it cannot override the candle colour under test.
		TalreDex indicator = Chart.Load(t => t.ShowRentryBarColor = false);
		Chart.Feed(indicator, Chart.Path(100, 1, 100));
		// After closes 101 to 200, each row's extra closes land at a different distance below the
		// run's top.
		Chart.Feed(indicator, closes);

		Assert.Same(LineTests.Setting(indicator, colour), indicator.BarBrush);
		Assert.Same(LineTests.Setting(indicator, colour), indicator.CandleOutlineBrushes[0]);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void CandleSettingsChooseOutlineAndFill(bool outlines, bool fill)
	{
		TalreDex indicator = Chart.Load(t => { t.ShowCandleOutlines = outlines; t.FillCandleBars = fill; });
		Chart.Feed(indicator, Chart.Path(100, 1, 100));

		// Each setting alone decides whether its brush series gets the colour or stays null.
		Assert.Same(outlines ? indicator.CandleStrongColorBar : null, indicator.CandleOutlineBrushes[0]);
		Assert.Same(fill ? indicator.CandleStrongColorBar : null, indicator.BarBrush);
	}

	[Fact]
	public void CloudStartsANewRegionAtEachCross()
	{
		TalreDex indicator = Chart.Load();
		Chart.Feed(indicator, Chart.Path(100, 1, 60));
		// The first cross on the rising run is expected to be drawn under Tag2.
		DrawingTool up = indicator.DrawObjects["Tag2"];
		Assert.Same(indicator.CloudUpColor, up.AreaBrush);
		Assert.Same(indicator.BaseLine, up.Series1);
		Assert.Same(indicator.MinorTrend, up.Series2);
		Assert.Equal(indicator.Opacity, up.AreaOpacity);

		Chart.Feed(indicator, Chart.Path(160, -1, 120));

		DrawingTool down = indicator.DrawObjects["Tag3"];
		Assert.Same(indicator.CloudDownColor, down.AreaBrush);
		// The down region starts on the last bar before MinorTrend fell under BaseLine, and it is
		// extended up to the current bar.
		Assert.True(indicator.MinorTrend.GetValueAt(down.StartBar + 1) < indicator.BaseLine.GetValueAt(down.StartBar + 1));
		Assert.True(indicator.MinorTrend.GetValueAt(down.StartBar) > indicator.BaseLine.GetValueAt(down.StartBar));
		Assert.Equal(indicator.CurrentBar, down.EndBar);
		Assert.True(up.EndBar <= down.StartBar);
	}

	[Fact]
	public void CloudTagsCycleAfterFiftyOne()
	{
		TalreDex indicator = Chart.Load(t => { t.MinorChangePeriod = 2; t.BaseLinePeriod = 5; });
		// Thirty swings between 110 and 90 with short periods give about sixty crosses.
		for (int wave = 0; wave < 30; wave++)
			Chart.Feed(indicator, Enumerable.Repeat(110.0, 5).Concat(Enumerable.Repeat(90.0, 5)));

		string[] tags = indicator.DrawObjects.Keys.Where(tag => tag.StartsWith("Tag")).ToArray();
		// Only Tag1 to Tag51 exist. Later crosses reuse those tags, and DrawObjects replaces the
		// drawing kept under each one.
		Assert.Equal(Enumerable.Range(1, 51).Select(n => "Tag" + n).OrderBy(tag => tag), tags.OrderBy(tag => tag));
	}

	[Fact]
	public void TrendPaintsTheBackgroundAndSoundsAtEachChange()
	{
		TalreDex indicator = Chart.Load(t => { t.PlaySound = true; t.BackGroundOpacity = 25; });
		Chart.Feed(indicator, Chart.Path(100, 1, 40));
		AssertBackground(Brushes.Green, indicator.BackBrush);
		Assert.Equal(new[] { indicator.BuySoundFile }, indicator.PlayedSounds);

		Chart.Feed(indicator, Chart.Path(140, -1, 80));

		AssertBackground(Brushes.Red, indicator.BackBrush);
		Assert.Equal(new[] { indicator.BuySoundFile, indicator.SellSoundFile }, indicator.PlayedSounds);
		// The stock Green brush is frozen and unchanged, so the background must be a separate
		// brush carrying 0.25.
		Assert.Equal(1, Brushes.Green.Opacity);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LimitLineFollowsTheEntryLevel(bool display)
	{
		TalreDex indicator = Chart.Load(t => t.DisplayHorizontalLine = display);
		Chart.Feed(indicator, Chart.Path(100, 1, 30));

		DrawingTool[] lines = indicator.DrawObjects.Values.Where(drawing => drawing.Type == "Line").ToArray();
		if (!display)
		{
			Assert.Empty(lines);
			return;
		}
		DrawingTool line = Assert.Single(lines);
		Assert.Equal("LMTLN", line.Tag);
		Assert.Equal(indicator.BarsArray[0].Time[0], line.StartTime);
		// One line from the chart's last bar time to one hour later, flat at ENTRY.
		Assert.Equal(line.StartTime.AddHours(1), line.EndTime);
		Assert.Equal(indicator.ENTRY[0], line.StartY);
		Assert.Equal(indicator.ENTRY[0], line.EndY);
		Assert.Same(indicator.SwingTradeColor, line.Brush);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void EntryExitShadesEachCrossingOfEma8AndSma20(bool show)
	{
		TalreDex indicator = Chart.Load(t => t.ShowEntryExit = show);
		Chart.Feed(indicator, Chart.Path(100, 1, 40));
		Chart.Feed(indicator, Chart.Path(140, -1, 40));
		Chart.Feed(indicator, Chart.Path(100, 1, 40));

		DrawingTool[] regions = indicator.DrawObjects.Values
			.Where(drawing => drawing.Tag.StartsWith("TradeLine") && drawing.StartTime > Chart.Start.AddMinutes(20))
			.OrderBy(drawing => drawing.StartTime).ToArray();
		if (!show)
		{
			Assert.Empty(regions);
			return;
		}
		// Like the trend lines, EMA8 and SMA20 lag series 1 by one bar.
		Assert.Equal(indicator.EMA(8)[1], indicator.EMA8[0]);
		Assert.Equal(indicator.SMA(20)[1], indicator.SMA20[0]);
		Assert.Equal(new[] { indicator.EntryExitDownColor, indicator.EntryExitUpColor }, regions.Select(region => region.AreaBrush));
		// Each region ends where the next begins, and the last one ends at the chart's last bar.
		Assert.Equal(regions[1].StartTime, regions[0].EndTime);
		Assert.Equal(indicator.BarsArray[0].Time[0], regions[1].EndTime);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void ExhaustionDrawsOneArrowForARunOfSlowingBars(int direction)
	{
		TalreDex indicator = Chart.Load();
		// Starting at 1000 for the fall keeps every close positive: 1000 minus 150 minus 200 is
		// 650, then the 33-bar bounce.
		double start = direction > 0 ? 100 : 1000;
		Chart.Feed(indicator, Chart.Path(start, direction, 150));
		// Ten bars of 20 points, then a reversal. The run of slowing bars must still give one
		// arrow.
		Chart.Feed(indicator, Chart.Path(start + 150 * direction, 20 * direction, 10));
		Chart.Feed(indicator, Chart.Path(start + 350 * direction, -direction, 33));

		DrawingTool arrow = Assert.Single(indicator.DrawObjects.Values, drawing => drawing.Tag.StartsWith("exhaust"));
		Assert.Equal(direction > 0 ? "ArrowDown" : "ArrowUp", arrow.Type);
		// The tag ends with the chart bar index, which places the arrow on that bar's high or low.
		int bar = int.Parse(arrow.Tag.Substring("exhaust".Length));
		Assert.Equal(direction > 0 ? indicator.High.GetValueAt(bar) : indicator.Low.GetValueAt(bar), arrow.StartY);
		Assert.Same(Brushes.Wheat, arrow.Brush);
	}

	private static void AssertBackground(Brush colour, Brush background)
	{
		// Compared by Argb and opacity, because the background brush is not the stock object.
		Assert.Equal(colour.Argb, background.Argb);
		Assert.Equal(0.25, background.Opacity);
		Assert.True(background.IsFrozen);
	}
}
