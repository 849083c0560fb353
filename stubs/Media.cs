// Stand-in for WPF's brushes (System.Windows.Media), which the platform hands to indicators.
// Only what the indicator uses: a colour, Opacity, Clone and Freeze. The stock brushes are frozen,
// and setting Opacity on a frozen brush throws, as in WPF.
namespace System.Windows.Media
{
	public class Brush
	{
		private double opacity = 1;

		internal Brush(uint argb)
		{
			Argb = argb;
		}

		/// <summary>The colour as 0xAARRGGBB.</summary>
		public uint Argb { get; }

		public bool IsFrozen { get; private set; }

		public double Opacity
		{
			get { return opacity; }
			set
			{
				if (IsFrozen)
					throw new InvalidOperationException("Cannot set a property on object 'Brush' because it is in a read-only state.");
				opacity = value;
			}
		}

		/// <summary>An unfrozen copy with the same colour and opacity.</summary>
		public Brush Clone()
		{
			return new Brush(Argb) { opacity = opacity };
		}

		public void Freeze()
		{
			IsFrozen = true;
		}

		public override string ToString()
		{
			return "#" + Argb.ToString("X8");
		}
	}

	public static class Brushes
	{
		public static readonly Brush AliceBlue = Stock(0xFFF0F8FF);
		public static readonly Brush Chocolate = Stock(0xFFD2691E);
		public static readonly Brush DarkOrange = Stock(0xFFFF8C00);
		public static readonly Brush DeepPink = Stock(0xFFFF1493);
		public static readonly Brush Gold = Stock(0xFFFFD700);
		public static readonly Brush Goldenrod = Stock(0xFFDAA520);
		public static readonly Brush Green = Stock(0xFF008000);
		public static readonly Brush Ivory = Stock(0xFFFFFFF0);
		public static readonly Brush LimeGreen = Stock(0xFF32CD32);
		public static readonly Brush Orange = Stock(0xFFFFA500);
		public static readonly Brush OrangeRed = Stock(0xFFFF4500);
		public static readonly Brush Red = Stock(0xFFFF0000);
		public static readonly Brush RoyalBlue = Stock(0xFF4169E1);
		public static readonly Brush Silver = Stock(0xFFC0C0C0);
		public static readonly Brush Transparent = Stock(0x00FFFFFF);
		public static readonly Brush Wheat = Stock(0xFFF5DEB3);
		public static readonly Brush Yellow = Stock(0xFFFFFF00);

		private static Brush Stock(uint argb)
		{
			Brush brush = new Brush(argb);
			brush.Freeze();
			return brush;
		}
	}
}
