/*
 * Tests for the lines TalreDex plots. Each test loads the indicator through Chart.Load with its
 * own settings and feeds closes through Chart.Feed. It then reads the chart's last bar of Values
 * or PlotBrushes, where plots are numbered in AddPlot order: 0 BaseLine, 1 MinorTrend, 2 ENTRY, 3
 * TRENDCHANGE, 4 ChangeOver, 5 to 12 the ribbon and 15 InstitutionLine. Brush checks use
 * Assert.Same, so a plot must hold the setting's brush object itself.
 */
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;

public class LineTests
{
	[Theory]
	[InlineData(false, BarsPeriodType.Minute, 3, BarsPeriodType.Minute, 3)]
	[InlineData(false, BarsPeriodType.Volume, 500, BarsPeriodType.Volume, 500)]
	[InlineData(false, BarsPeriodType.Tick, 100, BarsPeriodType.Tick, 100)]
	[InlineData(false, BarsPeriodType.Range, 4, BarsPeriodType.Range, 4)]
	[InlineData(false, BarsPeriodType.Second, 30, BarsPeriodType.Second, 30)]
	[InlineData(true, BarsPeriodType.Volume, 500, BarsPeriodType.Minute, 15)]
	public void ConfigureAddsTheSeriesForTheLines(bool specified, BarsPeriodType chart, int value, BarsPeriodType added, int addedValue)
	{
		// When UseSpecifiedTimeFrame is off, series 1 copies the chart's type and value. When it
		// is on, series 1 is a Minute series of TimeFrameInMinutes, even on a Volume chart.
		TalreDex indicator = Chart.Load(t => { t.UseSpecifiedTimeFrame = specified; t.TimeFrameInMinutes = 15; }, chart, value);

		Assert.Equal(added, indicator.BarsArray[1].BarsPeriod.BarsPeriodType);
		Assert.Equal(addedValue, indicator.BarsArray[1].BarsPeriod.Value);
	}

	[Fact]
	public void TrendLinesHoldTheEmasOfSeriesOne()
	{
		TalreDex indicator = Chart.Load(t => { t.BaseLinePeriod = 30; t.MinorChangePeriod = 10; t.TrendChangePeriod = 20; t.EntryStrength = 5; });
		// Feed gives each close to series 0 and then series 1, so BarsInProgress is 1 afterwards
		// and indicator.EMA computes on series 1.
		Chart.Feed(indicator, Chart.Path(100, 1, 40));

		// Series 0 goes first on equal times, so the chart's last bar shows series 1 as of its bar before.
		Assert.Equal(indicator.EMA(30)[1], indicator.BaseLine[0]);
		Assert.Equal(indicator.EMA(10)[1], indicator.MinorTrend[0]);
		Assert.Equal(indicator.EMA(20)[1], indicator.TRENDCHANGE[0]);
		Assert.Equal(indicator.EMA(15)[1], indicator.ENTRY[0]);
		// Nothing here sets these two periods, yet 400 and 800 are expected. With 40 bars the EMAs
		// still have values because each is seeded with the first close.
		Assert.Equal(indicator.EMA(400)[1], indicator.ChangeOver[0]);
		Assert.Equal(indicator.EMA(800)[1], indicator.InstitutionLine[0]);
	}

	[Fact]
	public void AnglesWaitForTenChartBarsWhenTheAddedSeriesIsFaster()
	{
		// A 5-minute chart with a 1-minute added series, so the added series is the faster one.
		TalreDex indicator = Chart.Load(t => { t.UseSpecifiedTimeFrame = true; t.TimeFrameInMinutes = 1; }, BarsPeriodType.Minute, 5);
		Chart.Feed(indicator, Chart.Path(100, 1, 8), 0);
		// Forty bars reach series 1 alone, while the chart stays at 8 bars.
		Chart.Feed(indicator, Chart.Path(100, 0.2, 40), 1);
		// BarsInProgress is 1 here, so this is series 1's EMA(200) as of its last bar.
		double baseLine = indicator.EMA(200)[0];
		Chart.Feed(indicator, Chart.Path(108, 1, 4), 0);

		// Series 1 gets no bars after the snapshot, so by the chart's 12th bar BaseLine must equal
		// it.
		Assert.Equal(baseLine, indicator.BaseLine[0]);
	}

	[Theory]
	[InlineData(1.0, true)]
	[InlineData(0.001, false)]
	public void ShownTrendLinesTakeTheColourOfTheirAngle(double step, bool steep)
	{
		TalreDex indicator = Chart.Load(t => { t.ShowBaseLinePeriod = true; t.ShowMinorChangePeriod = true; });
		// A step of 1.0 counts as steep and a step of 0.001 as shallow.
		Chart.Feed(indicator, Chart.Path(100, step, 60));

		Brush expected = steep ? indicator.BEMA200 : indicator.TrendChangeColor;
		foreach (int plot in new[] { 0, 1, 3 })
			Assert.Same(expected, indicator.PlotBrushes[plot][0]);
	}

	[Fact]
	public void HiddenLinesAreTransparentWhateverTheirAngle()
	{
		TalreDex indicator = Chart.Load(t => { t.ShowTrendChangePeriod = false; t.ShowFoundationLIne = false; t.DisplayInstitutionLine = false; });
		// A slow fall, to check that hiding wins over any angle colour.
		Chart.Feed(indicator, Chart.Path(100, -0.001, 60));

		foreach (int plot in new[] { 0, 1, 3, 4, 15 })
			Assert.Same(Brushes.Transparent, indicator.PlotBrushes[plot][0]);
	}

	[Theory]
	[InlineData(0.001, "FoundationStrengthiningColor", null)]
	[InlineData(-0.001, "FoundationWeakeningColor", "InstitutionWeakeningColor")]
	[InlineData(1.0, null, null)]
	public void FoundationAndInstitutionLinesAreRecolouredOnlyAtShallowAngles(double step, string foundation, string institution)
	{
		TalreDex indicator = Chart.Load(t => { t.FoundationWeakeningColor = Brushes.OrangeRed; t.InstitutionWeakeningColor = Brushes.DeepPink; });
		Chart.Feed(indicator, Chart.Path(100, step, 60));

		// A null row means the bar's brush is left empty, so the plot keeps its own brush. Rising
		// shallow recolours only the foundation line, falling shallow recolours both lines, and
		// steep recolours neither.
		Assert.Same(Setting(indicator, foundation), indicator.PlotBrushes[4][0]);
		Assert.Same(Setting(indicator, institution), indicator.PlotBrushes[15][0]);
	}

	[Fact]
	public void RibbonLinesHoldEmasOfEvenlySpacedPeriods()
	{
		TalreDex indicator = Chart.Load(t => { t.ShowRibbon = true; t.BasePeriod = 5; t.IncrementalPeriod = 3; t.UseSpecifiedTimeFrame = true; });
		Chart.Feed(indicator, Chart.Path(100, 1, 30));

		// k from 0 to 7 gives periods 5, 8 and so on up to 26. Both series get the same closes, so
		// reading series 1's EMA at [0] matches the chart's ribbon value.
		for (int k = 0; k < 8; k++)
			Assert.Equal(indicator.EMA(5 + 3 * k)[0], indicator.Values[5 + k][0]);

		// Bars of the added series alone leave the chart's ribbon as it was.
		double[] ribbon = indicator.Values.Skip(5).Take(8).Select(line => line[0]).ToArray();
		// Six bars go to series 1 alone, so the chart's CurrentBar does not move.
		Chart.Feed(indicator, Chart.Path(200, 1, 6), 1);
		Assert.Equal(ribbon, indicator.Values.Skip(5).Take(8).Select(line => line[0]));
	}

	[Fact]
	public void ChartTemplateKeepsColoursAndPeriods()
	{
		TalreDex indicator = Chart.Load(t => { t.CloudUpColor = Brushes.Orange; t.BaseLinePeriod = 150; });
		XmlSerializer serializer = new XmlSerializer(typeof(TalreDex));
		StringWriter template = new StringWriter();
		serializer.Serialize(template, indicator);

		TalreDex restored = (TalreDex)serializer.Deserialize(new StringReader(template.ToString()));

		// The colour is compared by Argb rather than by reference.
		Assert.Equal(Brushes.Orange.Argb, restored.CloudUpColor.Argb);
		Assert.Equal(150, restored.BaseLinePeriod);
	}

	internal static Brush Setting(TalreDex indicator, string name)
	{
		// This reads a Brush setting by property name through reflection. A null name gives null,
		// which the callers use to mean that no brush is expected.
		return name == null ? null : (Brush)typeof(TalreDex).GetProperty(name).GetValue(indicator);
	}
}
