// Stand-in for the platform's settings attributes, plot styles and install folder, as far as the
// indicator names them. The attributes only carry what they are given; the platform's property
// grid that reads them is not rebuilt.
using System;
using System.Globalization;
using System.IO;
using System.Windows.Media;

namespace NinjaTrader.Custom
{
	/// <summary>The resource type that the Display attributes name.</summary>
	public class Resource
	{
	}
}

namespace NinjaTrader.Core
{
	public static class Globals
	{
		/// <summary>The folder the program runs from.</summary>
		public static string InstallDir
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
		}
	}
}

namespace NinjaTrader.NinjaScript
{
	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification
	{
		Right
	}
}

namespace NinjaTrader.Gui
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order)
		{
			Category = category;
			Order = order;
		}

		public string Category { get; }

		public int Order { get; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyEditorAttribute : Attribute
	{
		public PropertyEditorAttribute(string editorType)
		{
			EditorType = editorType;
		}

		public string EditorType { get; }

		public string Filter { get; set; }
	}

	public enum DashStyleHelper
	{
		Dash,
		Solid
	}

	public enum PlotStyle
	{
		Hash,
		Line
	}

	public class Stroke
	{
		public Stroke(Brush brush, DashStyleHelper dashStyleHelper, int width)
		{
			Brush = brush;
			DashStyleHelper = dashStyleHelper;
			Width = width;
		}

		public Brush Brush { get; }

		public DashStyleHelper DashStyleHelper { get; }

		public int Width { get; }
	}

	public class Plot
	{
		public Plot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Brush = stroke.Brush;
			DashStyleHelper = stroke.DashStyleHelper;
			Width = stroke.Width;
			PlotStyle = plotStyle;
			Name = name;
		}

		public string Name { get; }

		public PlotStyle PlotStyle { get; }

		public Brush Brush { get; set; }

		public int Width { get; set; }

		public DashStyleHelper DashStyleHelper { get; set; }
	}

	/// <summary>Turns brushes into strings and back, for settings saved in chart templates.</summary>
	public static class Serialize
	{
		public static string BrushToString(Brush brush)
		{
			return brush + ";" + brush.Opacity.ToString("R", CultureInfo.InvariantCulture);
		}

		public static Brush StringToBrush(string value)
		{
			string[] parts = value.Split(';');
			Brush brush = new Brush(uint.Parse(parts[0].TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
			brush.Opacity = double.Parse(parts[1], CultureInfo.InvariantCulture);
			brush.Freeze();
			return brush;
		}
	}
}
