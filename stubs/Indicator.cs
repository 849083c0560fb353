// Stand-in for the platform's indicator base class, and for the part of the host that drives it:
// the chart's bar series, SetState (which calls OnStateChange) and one bar at a time to
// OnBarUpdate. Plot values, brushes, drawings and sounds are kept where a caller can read them;
// nothing is rendered or played. The licence server is not rebuilt: VendorLicense always refuses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators
{
	public abstract class Indicator
	{
		private readonly List<Bars> barsArray = new List<Bars>();

		protected Indicator()
		{
			BackBrushes = ChartSeries<Brush>();
			BarBrushes = ChartSeries<Brush>();
			CandleOutlineBrushes = ChartSeries<Brush>();
		}

		public string Description { get; set; }

		public string Name { get; set; }

		public Calculate Calculate { get; set; }

		public bool IsOverlay { get; set; }

		public bool DisplayInDataBox { get; set; }

		public bool DrawOnPricePanel { get; set; }

		public bool PaintPriceMarkers { get; set; }

		public ScaleJustification ScaleJustification { get; set; }

		public bool IsSuspendedWhileInactive { get; set; }

		public bool IsAutoScale { get; set; }

		public bool ArePlotsConfigurable { get; set; }

		[XmlIgnore]
		public State State { get; private set; }

		[XmlIgnore]
		public List<Plot> Plots { get; } = new List<Plot>();

		/// <summary>One series a plot, kept for each bar of the chart's series.</summary>
		[XmlIgnore]
		public List<Series<double>> Values { get; } = new List<Series<double>>();

		/// <summary>One brush series a plot; a bar left empty takes the plot's own brush.</summary>
		[XmlIgnore]
		public List<Series<Brush>> PlotBrushes { get; } = new List<Series<Brush>>();

		[XmlIgnore]
		public Series<Brush> BackBrushes { get; }

		[XmlIgnore]
		public Series<Brush> BarBrushes { get; }

		[XmlIgnore]
		public Series<Brush> CandleOutlineBrushes { get; }

		[XmlIgnore]
		public Brush BackBrush
		{
			get { return BackBrushes[0]; }
			set { BackBrushes[0] = value; }
		}

		[XmlIgnore]
		public Brush BarBrush
		{
			get { return BarBrushes[0]; }
			set { BarBrushes[0] = value; }
		}

		/// <summary>The drawings on the chart by tag; a later drawing with the same tag replaces one.</summary>
		[XmlIgnore]
		public Dictionary<string, DrawingTool> DrawObjects { get; } = new Dictionary<string, DrawingTool>();

		/// <summary>The sound files asked for, in order; there is no sound device here.</summary>
		[XmlIgnore]
		public List<string> PlayedSounds { get; } = new List<string>();

		[XmlIgnore]
		public double TickSize { get; private set; }

		[XmlIgnore]
		public int BarsInProgress { get; private set; }

		public Bars Bars
		{
			get { return barsArray[BarsInProgress]; }
		}

		/// <summary>The series added by AddDataSeries follow the chart's own, series 0.</summary>
		public IReadOnlyList<Bars> BarsArray
		{
			get { return barsArray; }
		}

		public BarsPeriod BarsPeriod
		{
			get { return Bars.BarsPeriod; }
		}

		public int CurrentBar
		{
			get { return Bars.CurrentBar; }
		}

		/// <summary>The current bar of each series, by index in BarsArray.</summary>
		public int[] CurrentBars
		{
			get { return barsArray.Select(bars => bars.CurrentBar).ToArray(); }
		}

		public Series<DateTime> Time
		{
			get { return Bars.Time; }
		}

		public Series<double> Open
		{
			get { return Bars.Open; }
		}

		public Series<double> High
		{
			get { return Bars.High; }
		}

		public Series<double> Low
		{
			get { return Bars.Low; }
		}

		public Series<double> Close
		{
			get { return Bars.Close; }
		}

		/// <summary>Host: puts the indicator on a chart of this bar type and period.</summary>
		public void SetChart(BarsPeriodType periodType, int value, double tickSize)
		{
			barsArray.Clear();
			barsArray.Add(new Bars(periodType, value));
			TickSize = tickSize;
		}

		/// <summary>Host: moves the indicator to a state and lets it handle the change.</summary>
		public void SetState(State state)
		{
			State = state;
			OnStateChange();
		}

		/// <summary>Host: appends a closed bar to a series and lets the indicator handle it.</summary>
		public void AddBar(int series, DateTime time, double open, double high, double low, double close)
		{
			barsArray[series].Add(time, open, high, low, close);
			BarsInProgress = series;
			OnBarUpdate();
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		public void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Plots.Add(new Plot(stroke, plotStyle, name));
			Values.Add(ChartSeries<double>());
			PlotBrushes.Add(ChartSeries<Brush>());
		}

		public void AddDataSeries(BarsPeriodType periodType, int value)
		{
			barsArray.Add(new Bars(periodType, value));
		}

		public Series<double> EMA(int period)
		{
			return Study("EMA" + period, input => new ExponentialAverage(input, period)).Value;
		}

		public Series<double> SMA(int period)
		{
			return Study("SMA" + period, input => new SimpleAverage(input, period)).Value;
		}

		public Series<double> CCI(int period)
		{
			return Study("CCI" + period, input => new CommodityChannelIndex(input, period)).Value;
		}

		public DirectionalMovement DM(int period)
		{
			return Study("DM" + period, input => new DirectionalMovement(input, period));
		}

		/// <summary>Writes to the output window, here standard output.</summary>
		public void Print(object value)
		{
			Console.WriteLine(value);
		}

		public void PlaySound(string fileName)
		{
			PlayedSounds.Add(fileName);
		}

		/// <summary>Stands in for the licence server, which can't be reached here: it always refuses.</summary>
		public void VendorLicense(string vendorName, string productName, string vendorWebsite, string supportEmail)
		{
			throw new LicenseException(GetType(), this, "No licence for " + productName + " by " + vendorName + ": the licence was refused.");
		}

		private Series<T> ChartSeries<T>()
		{
			return new Series<T>(() => barsArray[0].CurrentBar);
		}

		/// <summary>The study of this kind and period on the series in progress, up to date.</summary>
		private TStudy Study<TStudy>(string key, Func<Bars, TStudy> create) where TStudy : Study
		{
			if (!Bars.Studies.TryGetValue(key, out Study study))
				Bars.Studies[key] = study = create(Bars);
			study.Update();
			return (TStudy)study;
		}
	}
}
