// Stand-in for the platform's drawing tools: nothing is rendered. Each call keeps what it was
// given on the indicator under its tag, a later call with the same tag replacing it, so that a
// caller can list what the chart shows.
using System;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class DrawingTool
	{
		public DrawingTool(string type, string tag)
		{
			Type = type;
			Tag = tag;
		}

		public string Type { get; }

		public string Tag { get; }

		/// <summary>The chart's bars, for a drawing placed by bars ago.</summary>
		public int StartBar { get; set; }

		public int EndBar { get; set; }

		public DateTime StartTime { get; set; }

		public DateTime EndTime { get; set; }

		public double StartY { get; set; }

		public double EndY { get; set; }

		public Series<double> Series1 { get; set; }

		public Series<double> Series2 { get; set; }

		/// <summary>The arrow's or line's brush, or a region's outline.</summary>
		public Brush Brush { get; set; }

		public Brush AreaBrush { get; set; }

		public int AreaOpacity { get; set; }

		public DashStyleHelper DashStyleHelper { get; set; }

		public int Width { get; set; }
	}

	public static class Draw
	{
		public static DrawingTool ArrowDown(Indicator owner, string tag, bool isAutoScale, DateTime time, double y, Brush brush)
		{
			return Keep(owner, new DrawingTool("ArrowDown", tag) { StartTime = time, StartY = y, Brush = brush });
		}

		public static DrawingTool ArrowUp(Indicator owner, string tag, bool isAutoScale, DateTime time, double y, Brush brush)
		{
			return Keep(owner, new DrawingTool("ArrowUp", tag) { StartTime = time, StartY = y, Brush = brush });
		}

		public static DrawingTool Line(Indicator owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Keep(owner, new DrawingTool("Line", tag) { StartTime = startTime, StartY = startY, EndTime = endTime, EndY = endY, Brush = brush, DashStyleHelper = dashStyle, Width = width });
		}

		public static DrawingTool Region(Indicator owner, string tag, int startBarsAgo, int endBarsAgo, Series<double> series1, Series<double> series2, Brush outlineBrush, Brush areaBrush, int areaOpacity, int displacement)
		{
			DrawingTool region = Region(owner, tag, owner.Time[startBarsAgo], owner.Time[endBarsAgo], series1, series2, outlineBrush, areaBrush, areaOpacity);
			region.StartBar = owner.CurrentBar - startBarsAgo;
			region.EndBar = owner.CurrentBar - endBarsAgo;
			return region;
		}

		public static DrawingTool Region(Indicator owner, string tag, DateTime startTime, DateTime endTime, Series<double> series1, Series<double> series2, Brush outlineBrush, Brush areaBrush, int areaOpacity)
		{
			return Keep(owner, new DrawingTool("Region", tag) { StartTime = startTime, EndTime = endTime, Series1 = series1, Series2 = series2, Brush = outlineBrush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		private static DrawingTool Keep(Indicator owner, DrawingTool drawing)
		{
			owner.DrawObjects[drawing.Tag] = drawing;
			return drawing;
		}
	}
}
