// Stand-in for the platform's bar data: bar series, Series<T> read and written by bars ago, and
// the EMA, SMA, CCI and DM studies, computed from the bars and brought up to date bar by bar.
using System;
using System.Collections.Generic;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.Data
{
	public enum BarsPeriodType
	{
		Tick,
		Volume,
		Range,
		Second,
		Minute
	}

	public class BarsPeriod
	{
		public BarsPeriodType BarsPeriodType { get; set; }

		public int Value { get; set; }
	}

	public class BarsType
	{
		private readonly BarsPeriodType periodType;

		public BarsType(BarsPeriodType periodType)
		{
			this.periodType = periodType;
		}

		/// <summary>The bar type's full type name, as the platform's bar types give it.</summary>
		public override string ToString()
		{
			return "NinjaTrader.NinjaScript.BarsTypes." + periodType + "BarsType";
		}
	}

	/// <summary>One series of bars: the chart's own, or one that an indicator added.</summary>
	public class Bars
	{
		internal readonly Dictionary<string, Study> Studies = new Dictionary<string, Study>();

		public Bars(BarsPeriodType periodType, int value)
		{
			BarsPeriod = new BarsPeriod { BarsPeriodType = periodType, Value = value };
			BarsType = new BarsType(periodType);
			Time = new Series<DateTime>(() => CurrentBar);
			Open = new Series<double>(() => CurrentBar);
			High = new Series<double>(() => CurrentBar);
			Low = new Series<double>(() => CurrentBar);
			Close = new Series<double>(() => CurrentBar);
		}

		public BarsPeriod BarsPeriod { get; }

		public BarsType BarsType { get; }

		public int CurrentBar
		{
			get { return Close.Count - 1; }
		}

		public Series<DateTime> Time { get; }

		public Series<double> Open { get; }

		public Series<double> High { get; }

		public Series<double> Low { get; }

		public Series<double> Close { get; }

		internal void Add(DateTime time, double open, double high, double low, double close)
		{
			Time.Add(time);
			Open.Add(open);
			High.Add(high);
			Low.Add(low);
			Close.Add(close);
		}
	}
}

namespace NinjaTrader.NinjaScript
{
	public enum State
	{
		SetDefaults,
		Configure
	}

	public enum Calculate
	{
		OnBarClose
	}

	/// <summary>
	/// Values kept for each bar of one bar series, read and written by bars ago from that series'
	/// current bar. A bar that was never written reads as the type's default.
	/// </summary>
	public class Series<T>
	{
		private readonly List<T> values = new List<T>();
		private readonly Func<int> currentBar;

		public Series(Func<int> currentBar)
		{
			this.currentBar = currentBar;
		}

		public T this[int barsAgo]
		{
			get { return GetValueAt(BarIndex(barsAgo)); }
			set
			{
				int index = BarIndex(barsAgo);
				while (values.Count <= index)
					values.Add(default(T));
				values[index] = value;
			}
		}

		/// <summary>The number of bars written so far.</summary>
		internal int Count
		{
			get { return values.Count; }
		}

		public T GetValueAt(int barIndex)
		{
			return barIndex < values.Count ? values[barIndex] : default(T);
		}

		internal void Add(T value)
		{
			values.Add(value);
		}

		private int BarIndex(int barsAgo)
		{
			int index = currentBar() - barsAgo;
			if (barsAgo < 0 || index < 0)
				throw new ArgumentOutOfRangeException(nameof(barsAgo), barsAgo, "Bars ago " + barsAgo + " is not a bar of the series, whose current bar is " + currentBar() + ".");
			return index;
		}
	}

	/// <summary>A study on one bar series, computed bar by bar as the series grows.</summary>
	public abstract class Study
	{
		private int barsDone;

		protected Study(Data.Bars input)
		{
			Input = input;
		}

		protected Data.Bars Input { get; }

		internal void Update()
		{
			for (; barsDone <= Input.CurrentBar; barsDone++)
				Step(barsDone);
		}

		protected abstract void Step(int bar);

		protected Series<double> NewSeries()
		{
			return new Series<double>(() => Input.CurrentBar);
		}
	}

	/// <summary>EMA seeded with the first close, k = 2 / (period + 1).</summary>
	public class ExponentialAverage : Study
	{
		private readonly double k;

		public ExponentialAverage(Data.Bars input, int period) : base(input)
		{
			k = 2.0 / (period + 1);
			Value = NewSeries();
		}

		public Series<double> Value { get; }

		protected override void Step(int bar)
		{
			double close = Input.Close.GetValueAt(bar);
			double previous = bar == 0 ? close : Value.GetValueAt(bar - 1);
			Value.Add(previous + k * (close - previous));
		}
	}

	/// <summary>SMA over the last min(period, bars so far) closes.</summary>
	public class SimpleAverage : Study
	{
		private readonly int period;

		public SimpleAverage(Data.Bars input, int period) : base(input)
		{
			this.period = period;
			Value = NewSeries();
		}

		public Series<double> Value { get; }

		protected override void Step(int bar)
		{
			int count = Math.Min(period, bar + 1);
			double sum = 0;
			for (int i = bar - count + 1; i <= bar; i++)
				sum += Input.Close.GetValueAt(i);
			Value.Add(sum / count);
		}
	}

	/// <summary>CCI: (typical price - its SMA) / (0.015 * mean deviation from that SMA).</summary>
	public class CommodityChannelIndex : Study
	{
		private readonly int period;

		public CommodityChannelIndex(Data.Bars input, int period) : base(input)
		{
			this.period = period;
			Value = NewSeries();
		}

		public Series<double> Value { get; }

		protected override void Step(int bar)
		{
			int count = Math.Min(period, bar + 1);
			double mean = 0, deviation = 0;
			for (int i = bar - count + 1; i <= bar; i++)
				mean += TypicalPrice(i) / count;
			for (int i = bar - count + 1; i <= bar; i++)
				deviation += Math.Abs(TypicalPrice(i) - mean) / count;
			Value.Add(deviation == 0 ? 0 : (TypicalPrice(bar) - mean) / (0.015 * deviation));
		}

		private double TypicalPrice(int bar)
		{
			return (Input.High.GetValueAt(bar) + Input.Low.GetValueAt(bar) + Input.Close.GetValueAt(bar)) / 3;
		}
	}

	/// <summary>DI+ and DI-: Wilder-smoothed directional movement over Wilder-smoothed true range.</summary>
	public class DirectionalMovement : Study
	{
		private readonly int period;
		private double plus, minus, range;

		public DirectionalMovement(Data.Bars input, int period) : base(input)
		{
			this.period = period;
			DiPlus = NewSeries();
			DiMinus = NewSeries();
		}

		public Series<double> DiPlus { get; }

		public Series<double> DiMinus { get; }

		protected override void Step(int bar)
		{
			double high = Input.High.GetValueAt(bar), low = Input.Low.GetValueAt(bar);
			double up = 0, down = 0, trueRange = high - low;
			if (bar > 0)
			{
				double previousClose = Input.Close.GetValueAt(bar - 1);
				up = high - Input.High.GetValueAt(bar - 1);
				down = Input.Low.GetValueAt(bar - 1) - low;
				trueRange = Math.Max(trueRange, Math.Max(Math.Abs(high - previousClose), Math.Abs(low - previousClose)));
			}
			double plusMove = up > down && up > 0 ? up : 0;
			double minusMove = down > up && down > 0 ? down : 0;
			plus = bar == 0 ? plusMove : plus + (plusMove - plus) / period;
			minus = bar == 0 ? minusMove : minus + (minusMove - minus) / period;
			range = bar == 0 ? trueRange : range + (trueRange - range) / period;
			DiPlus.Add(range == 0 ? 0 : 100 * plus / range);
			DiMinus.Add(range == 0 ? 0 : 100 * minus / range);
		}
	}
}
