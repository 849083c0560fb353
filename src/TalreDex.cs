/*
 * Draws a trend overlay on a price chart from a stack of exponential moving averages, using two
 * bar series: the chart's own bars and a secondary series added in Configure. The secondary series
 * matches the chart's bar type and period, or is a fixed minute interval when the time-frame
 * option is on. Updates from the secondary series compute the line averages and their slope angles
 * into fields. Updates from the chart's bars copy those cached values to the plots, then colour
 * lines, candles, background and cloud regions from them. Exhaustion arrows, trend sounds and
 * re-entry marks are also raised on chart-bar updates, with counters and flags that keep them from
 * repeating on consecutive bars. Each brush property has a hidden string twin so its colour can be
 * saved with a chart.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Core;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
	[Gui.CategoryOrder("Template", 1)]
	public class TalreDex : Indicator
	{
		/// <summary>
		/// Number of chart bars the current cloud region spans. It is reset to 1 at each colour
		/// flip and passed as the region's start bars-ago, so the region widens by one bar per
		/// update.
		/// </summary>
		private int nCount = 1;
		/// <summary>
		/// Whether the current cloud region uses the up colour. It starts true, so the first region
		/// is the up colour unless the first drawn bar already has the minor line at or below the
		/// base line.
		/// </summary>
		private bool bCloudSwitchGreen = true;
		/// <summary>
		/// Counts consecutive chart bars that pass either exhaustion test. An arrow is drawn only
		/// while it is still 0, so a run of qualifying bars gets a single arrow on its first bar.
		/// </summary>
		private int nExhaustCount; 
		/// <summary>
		/// Fill colour for the current entry/exit region, switched to the up or down colour at each
		/// EMA8/SMA20 crossing.
		/// </summary>
		private Brush pRegionBrush = Brushes.Silver;
		/// <summary>
		/// Cached from secondary-series updates as EMA(MinorChangePeriod). The 50 is only the
		/// default period.
		/// </summary>
		private double dEMA50;
		/// <summary>
		/// Cached as EMA(BaseLinePeriod), which defaults to 200.
		/// </summary>
		private double dEMA200;
		/// <summary>
		/// Average with a period of 20 minus EntryStrength. It is the level of the limit line and
		/// the trigger for re-entry bars.
		/// </summary>
		private double dEMAEntry;
		private	double dEMA10;
		private	double dEMA20;
		/// <summary>
		/// Cleared on every secondary-series update and set when a re-entry bar is marked. This
		/// allows at most one re-entry mark and sound per secondary bar.
		/// </summary>
		private bool bBarCrossed;
		/// <summary>
		/// Suffix for the cloud region tags. It advances at each colour flip and wraps so that the
		/// tags are reused.
		/// </summary>
		private int nRegionStart;
		private int tTimeFrameInMinutes = 1;
		/// <summary>
		/// Last trend sound played: 1 after the buy sound, -1 after the sell sound, 0 before
		/// either. A sound plays only when the trend turns to the other side.
		/// </summary>
		private int nSoundNumber;
		private int nEnterCount;
		private double dDayEMA;
		private int nSoundCount;
		private double dCCI50;
		private bool bEMACrossedUp; 
		private bool bEMACrossedDown;
		/// <summary>
		/// CurrentBar at the last EMA8/SMA20 crossing. It is part of the region tag, so each
		/// crossing starts a new region and earlier ones stay on the chart.
		/// </summary>
		private int nCrossedOverCurrentBar;
		/// <summary>
		/// Time of the bar before the crossing, used as the left edge of the entry/exit region.
		/// </summary>
		private DateTime tTimecrossed;
		private double dEMA8;
		private double dSMA20;
		/// <summary>
		/// Slope angles in degrees from GetAngle. They stay 0 until enough history exists, and 0
		/// matches none of the colour thresholds.
		/// </summary>
		private double dEMA200Angle;	
		private double dEMA50Angle;
		private double dEMA120Angle;
		private double dEMA400Angle;
		private double dEMA800Angle;
		/// <summary>
		/// Cached as EMA(TrendChangePeriod). The 400 and 800 averages below use fixed periods.
		/// </summary>
		private double dEMA120;
		private double dEMA400;
		private double dEMA800;

		#region Trend Colors
		private	Brush pEMA200 						= Brushes.Green;
		/// <summary>
		/// Brush is excluded from XML because it cannot be stored directly. The hidden string
		/// property below carries its value instead.
		/// </summary>
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Strong Trend Color", GroupName = "Trend Colors")]
		public Brush BEMA200
		{
			get { return pEMA200; }
			set { pEMA200 = value; }
		}

		/// <summary>
		/// Hidden string form of the brush. It is written and read when the indicator is saved or
		/// restored with a workspace or template.
		/// </summary>
		[Browsable(false)]
		public string pEMA200Serialize
		{
			get { return Serialize.BrushToString(pEMA200); }
			set { pEMA200 = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Applied to plots 0, 1 and 3 in Configure. The setter keeps it at 1 or more.
		/// </summary>
		int nLineWidth = 2;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Trend Line Width", GroupName = "Trend Colors", Order = 2)]
		public int LineWidth
		{
			get { return nLineWidth; }
			set { nLineWidth = Math.Max(1, value); }
		}

		private	Brush pEMA50 						= Brushes.Yellow;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Intermediate Trend Color ", GroupName = "Trend Colors")]
		public Brush BEMA50
		{
			get { return pEMA50; }
			set { pEMA50 = value; }
		}

		[Browsable(false)]
		public string EMA50Serialize
		{
			get { return Serialize.BrushToString(pEMA50); }
			set { pEMA50 = Serialize.StringToBrush(value); }
		}
		#endregion

		#region Foundation Line
		/// <summary>
		/// When false, plot 4 is set transparent on every chart bar. This runs after the
		/// strengthening or weakening colour is chosen, so hiding always wins.
		/// </summary>
		private bool bShowFoundationLIne					= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Foundaton Line", GroupName = "Foundation Line", Order = 0)]
		public bool ShowFoundationLIne
		{
			get { return bShowFoundationLIne; }
			set { bShowFoundationLIne = value; }
		}

		private	Brush pFoundationLineColor 			= Brushes.Gold;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Foundation Line Color", GroupName = "Foundation Line", Order = 1)]
		public Brush FoundationLineColor
		{
			get { return pFoundationLineColor; }
			set { pFoundationLineColor = value; }
		}

		[Browsable(false)]
		public string pFoundationLineColorSerialize
		{
			get { return Serialize.BrushToString(pFoundationLineColor); }
			set { pFoundationLineColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Used for plot 4 when its angle is within 5 degrees of flat and the line rose since the
		/// previous bar.
		/// </summary>
		private	Brush pFoundationStrengthiningColor = Brushes.Green;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Foundation Strengthening Color", GroupName = "Foundation Line", Order = 1)]
		public Brush FoundationStrengthiningColor
		{
			get { return pFoundationStrengthiningColor; }
			set { pFoundationStrengthiningColor = value; }
		}
		[Browsable(false)]
		public string pFoundationStrengthiningColorSerialize
		{
			get { return Serialize.BrushToString(pFoundationStrengthiningColor); }
			set { pFoundationStrengthiningColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Used for plot 4 when its angle is within 5 degrees of flat and the line fell since the
		/// previous bar.
		/// </summary>
		private	Brush pFoundationWeakeningColor = Brushes.Red;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Foundation Weakening Color", GroupName = "Foundation Line", Order = 1)]
		public Brush FoundationWeakeningColor
		{
			get { return pFoundationWeakeningColor; }
			set { pFoundationWeakeningColor = value; }
		}

		[Browsable(false)]
		public string pFoundationWeakeningColorSerialize
		{
			get { return Serialize.BrushToString(pFoundationWeakeningColor); }
			set { pFoundationWeakeningColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Applied to plot 4 together with its brush and dash style in Configure.
		/// </summary>
		int nFoundationLineWidth								= 2;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Foundation Line Width", GroupName = "Foundation Line", Order = 3)]
		public int FoundationLineWidth
		{
			get { return nFoundationLineWidth; }
			set { nFoundationLineWidth = Math.Max(1, value); }
		}

		DashStyleHelper eFoundationLineStyle = DashStyleHelper.Dash;	
		[Display(ResourceType = typeof(Custom.Resource), Name = "Foundation Line Style", GroupName = "Foundation Line", Order = 4)]
		public DashStyleHelper FoundationLineStyle
		{
			get { return eFoundationLineStyle; }
			set { eFoundationLineStyle = value; }
		}
		#endregion

		#region TrendChange
		/// <summary>
		/// Starting brush of plot 3. On all three cloud lines it is also the brush for angles
		/// between 0 and ±5 degrees.
		/// </summary>
		private	Brush pTrendChangeColor 			= Brushes.Red;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Minor Trend Color", GroupName = "Trend Colors", Order = 2)]
		public Brush TrendChangeColor
		{
			get { return pTrendChangeColor; }
			set { pTrendChangeColor = value; }
		}
		[Browsable(false)]
		public string pTrendChangeColorSerialize
		{
			get { return Serialize.BrushToString(pTrendChangeColor); }
			set { pTrendChangeColor = Serialize.StringToBrush(value); }
		}
		#endregion

		#region Sounds
		/// <summary>
		/// Gates both trend sounds. The property shares its name with the base class method, which
		/// is why the calls use base.PlaySound.
		/// </summary>
		private bool bPlaySound;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Play Trend Change Sound", GroupName = "Sounds", Order = 0)]
		public bool PlaySound
		{
			get { return bPlaySound; }
			set { bPlaySound = value; }
		}

		/// <summary>
		/// Played once each time the averages stack bullishly. The default path is set in
		/// SetDefaults.
		/// </summary>
		[Display(Name = "Buy Alert sound", Order = 1, GroupName = "Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter = "Wav Files (*.wav)|*.wav")]
		public string BuySoundFile { get; set; }

		[Display(Name = "Sell Alert sound", Order = 2, GroupName = "Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter = "Wav Files (*.wav)|*.wav")]
		public string SellSoundFile { get; set; }

		/// <summary>
		/// Gates the re-entry sounds, which play on the same bar that is coloured as a re-entry
		/// bar.
		/// </summary>
		private bool bPlayReentrySound;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Play Re Entry Sound", GroupName = "Sounds", Order = 3)]
		public bool PlayReentrySound
		{
			get { return bPlayReentrySound; }
			set { bPlayReentrySound = value; }
		}

		[Display(Name = "Buy Re entry Alert sound", Order = 4, GroupName = "Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter = "Wav Files (*.wav)|*.wav")]
		public string sBuyReEntrySoundFile  { get; set; }

		[Display(Name = "Sell Re entry Alert sound", Order = 5, GroupName = "Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter = "Wav Files (*.wav)|*.wav")]
		public string sSellReEntrySoundFile { get; set; }
		#endregion

		#region ReEntry Settings
		/// <summary>
		/// Hidden from the dialog and false by default. With that default the ENTRY plot is set
		/// transparent on every chart bar.
		/// </summary>
		private bool bShowRentryLine				= false;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Re Entry Line", GroupName = "Re Entry", Order = 1)]
		public bool ShowRentryLine
		{
			get { return bShowRentryLine; }
			set { bShowRentryLine = value; }
		}

		/// <summary>
		/// Clamped to at most 19, so the entry average period 20 minus strength stays at least 1: 0
		/// gives EMA(20) and 19 gives EMA(1). There is no lower clamp, so -10 gives EMA(30).
		/// </summary>
		private int nEntryStrength;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Re Entry Strength", GroupName = "Re Entry", Order = 4)]
		public int EntryStrength
		{
			get { return nEntryStrength; }
			set { nEntryStrength = Math.Min(19, value); }
		}
		int nReEntryLineWidth									= 1;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Re Entry Line Width", GroupName = "Re Entry", Order = 3)]
		public int ReEntryLineWidth
		{
			get { return nReEntryLineWidth; }
			set { nReEntryLineWidth = Math.Max(1, value); }
		}

		/// <summary>
		/// Used when ENTRY fell since the previous bar. The down colour below is used otherwise,
		/// including when the value is unchanged.
		/// </summary>
		private	Brush pReEntryColorUpColor 			= Brushes.LimeGreen;
		[XmlIgnore]
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Re Entry Color Line", GroupName = "Re Entry", Order = 2)]
		public Brush ReEntryColorUpColor
		{
			get { return pReEntryColorUpColor; }
			set { pReEntryColorUpColor = value; }
		}

		[Browsable(false)]
		public string pReEntryColorUpColorSerialize
		{
			get { return Serialize.BrushToString(pReEntryColorUpColor); }
			set { pReEntryColorUpColor = Serialize.StringToBrush(value); }
		}
		private	Brush pReEntryColorDownColor 		= Brushes.OrangeRed;
		[XmlIgnore]
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Re Entry Color Line", GroupName = "Re Entry", Order = 3)]
		public Brush ReEntryColorDownColor
		{
			get { return pReEntryColorDownColor; }
			set { pReEntryColorDownColor = value; }
		}

		[Browsable(false)]
		public string pReEntryColorDownColorSerialize
		{
			get { return Serialize.BrushToString(pReEntryColorDownColor); }
			set { pReEntryColorDownColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// When true, re-entry bars take ReEntryColorBar whether or not FillCandleBars is set,
		/// because that colouring writes BarBrushes directly.
		/// </summary>
		private	bool bShowRentryBarColor			= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Re Entry Bar Color", GroupName = "Re Entry", Order = 5)]
		public bool ShowRentryBarColor
		{
			get { return bShowRentryBarColor; }
			set { bShowRentryBarColor = value; }
		}

		private	Brush pReEntryColorBar 				= Brushes.DeepPink;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Re Entry Color Bar", GroupName = "Re Entry", Order = 6)]
		public Brush ReEntryColorBar
		{
			get { return pReEntryColorBar; }
			set { pReEntryColorBar = value; }
		}

		[Browsable(false)]
		public string pReEntryColorBarSerialize
		{
			get { return Serialize.BrushToString(pReEntryColorBar); }
			set { pReEntryColorBar = Serialize.StringToBrush(value); }
		}

		#endregion

		#region CandleLogic
		/// <summary>
		/// Controls whether each candle rule writes CandleOutlineBrushes.
		/// </summary>
		private	bool bShowCandleOutlines			= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Candle Outlines", GroupName = "Candle Logic", Order = 1)]
		public bool ShowCandleOutlines
		{
			get { return bShowCandleOutlines; }
			set { bShowCandleOutlines = value; }
		}

		/// <summary>
		/// Controls whether each candle rule writes BarBrush. Re-entry colouring ignores this
		/// setting.
		/// </summary>
		private	bool bFillCandleBars				= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Fill Candle Bars", GroupName = "Candle Logic", Order = 0)]
		public bool FillCandleBars
		{
			get { return bFillCandleBars; }
			set { bFillCandleBars = value; }
		}

		/// <summary>
		/// Used when the whole candle body sits on the same side of the minor line as the minor
		/// line sits relative to the base line.
		/// </summary>
		private	Brush pCandleStrongColorBar 		= Brushes.Green;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Strong Confidance Factor", GroupName = "Candle Logic", Order = 2)]
		public Brush CandleStrongColorBar
		{
			get { return pCandleStrongColorBar; }
			set { pCandleStrongColorBar = value; }
		}

		[Browsable(false)]
		public string pCandleStrongColorBarSerialize
		{
			get { return Serialize.BrushToString(pCandleStrongColorBar); }
			set { pCandleStrongColorBar = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Used when the body sits beyond the base line while the minor line is on the other side
		/// of it.
		/// </summary>
		private	Brush pCandleEarlyEntryColorBar 	= Brushes.Yellow;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Early Entry Factor", GroupName = "Candle Logic", Order = 3)]
		public Brush CandleEarlyEntryColorBar
		{
			get { return pCandleEarlyEntryColorBar; }
			set { pCandleEarlyEntryColorBar = value; }
		}

		[Browsable(false)]
		public string pCandleEarlyEntryColorBarSerialize
		{
			get { return Serialize.BrushToString(pCandleEarlyEntryColorBar); }
			set { pCandleEarlyEntryColorBar = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Used when the body crosses the base line while the minor line is below it, or when the
		/// whole bar lies between the two lines.
		/// </summary>
		private	Brush pNoEntryColorBar 				= Brushes.Red;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "No Entry Factor", GroupName = "Candle Logic", Order = 4)]
		public Brush NoEntryColorBar
		{
			get { return pNoEntryColorBar; }
			set { pNoEntryColorBar = value; }
		}

		[Browsable(false)]
		public string pNoEntryColorBarSerialize
		{
			get { return Serialize.BrushToString(pNoEntryColorBar); }
			set { pNoEntryColorBar = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Used when a bar's range straddles either line. Its check runs after the strong, early
		/// and no-entry checks, so it overrides them.
		/// </summary>
		private	Brush pWarningColorBar 				= Brushes.Silver;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Warning Factor", GroupName = "Candle Logic", Order = 5)]
		public Brush WarningColorBar
		{
			get { return pWarningColorBar; }
			set { pWarningColorBar = value; }
		}

		[Browsable(false)]
		public string pWarningColorBarSerialize
		{
			get { return Serialize.BrushToString(pWarningColorBar); }
			set { pWarningColorBar = Serialize.StringToBrush(value); }
		}

		private	bool bHideDangerZoneCandles			= true;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Candle Cloud", GroupName = "Candle Logic", Order = 6)]
		public bool HideDangerZoneCandles
		{
			get { return bHideDangerZoneCandles; }
			set { bHideDangerZoneCandles = value; }
		}
		#endregion

		#region Cloud Color
		/// <summary>
		/// When false, no cloud regions are drawn and the region counters do not advance.
		/// </summary>
		private	bool bShowCloud						= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Candle Cloud", GroupName = "Cloud Color", Order = 1)]
		public bool ShowCloud
		{
			get { return bShowCloud; }
			set { bShowCloud = value; }
		}

		private	Brush pCloudUpColor 				= Brushes.Green;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Cloud Up Color", GroupName = "Cloud Color", Order = 5)]
		public Brush CloudUpColor
		{
			get { return pCloudUpColor; }
			set { pCloudUpColor = value; }
		}

		[Browsable(false)]
		public string ppCloudUpColorSerialize
		{
			get { return Serialize.BrushToString(pCloudUpColor); }
			set { pCloudUpColor = Serialize.StringToBrush(value); }
		}

		private	Brush pCloudDownColor 				= Brushes.Red;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Cloud Down Color", GroupName = "Cloud Color", Order = 5)]
		public Brush CloudDownColor
		{
			get { return pCloudDownColor; }
			set { pCloudDownColor = value; }
		}

		/// <summary>
		/// Passed as the opacity of each cloud region. The setter keeps it at 1 or more.
		/// </summary>
		int nOpacity 			= 30;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Cloud Opacity", GroupName = "Cloud Color", Order = 2)]
		public int Opacity
		{
			get { return nOpacity; }
			set { nOpacity = Math.Max(1, value); }
		}

		[Browsable(false)]
		public string pCloudDownColorSerialize
		{
			get { return Serialize.BrushToString(pCloudDownColor); }
			set { pCloudDownColor = Serialize.StringToBrush(value); }
		}
		#endregion
	
		#region Trend Background
		/// <summary>
		/// Master switch for background colouring, including the transition colour.
		/// </summary>
		private	bool bShowTrendBackground			= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Trend Background", GroupName = "Trend Background", Order = 1)]
		public bool ShowTrendBackground
		{
			get { return bShowTrendBackground; }
			set { bShowTrendBackground = value; }
		}

		private	Brush pUptrendBackgroundColor 		= Brushes.Green;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Uptrend Color", GroupName = "Trend Background", Order = 2)]
		public Brush UptrendBackgroundColor
		{
			get { return pUptrendBackgroundColor; }
			set { pUptrendBackgroundColor = value; }
		}

		[Browsable(false)]
		public string pUptrendBackgroundColorSerialize
		{
			get { return Serialize.BrushToString(pUptrendBackgroundColor); }
			set { pUptrendBackgroundColor = Serialize.StringToBrush(value); }
		}

		private	Brush pDowntrendBackgroundColor 	= Brushes.Red;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Downtrend Color", GroupName = "Trend Background", Order = 3)]
		public Brush DowntrendBackgroundColor
		{
			get { return pDowntrendBackgroundColor; }
			set { pDowntrendBackgroundColor = value; }
		}

		[Browsable(false)]
		public string pDowntrendBackgroundColorSerialize
		{
			get { return Serialize.BrushToString(pDowntrendBackgroundColor); }
			set { pDowntrendBackgroundColor = Serialize.StringToBrush(value); }
		}
		/// <summary>
		/// Hidden from the dialog and true by default. It only matters while ShowTrendBackground is
		/// also true.
		/// </summary>
		private	bool bShowTransitionBackground		= true;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Transition Background", GroupName = "Trend Background", Order = 4)]
		public bool ShowTransitionBackground
		{
			get { return bShowTransitionBackground; }
			set { bShowTransitionBackground = value; }
		}

		private	Brush pTransitionBackgroundColor 	= Brushes.AliceBlue;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Transition Color", GroupName = "Trend Background", Order = 5)]
		public Brush TransitionBackgroundColor
		{
			get { return pTransitionBackgroundColor; }
			set { pTransitionBackgroundColor = value; }
		}

		[Browsable(false)]
		public string pTransitionBackgroundColorSerialize
		{
			get { return Serialize.BrushToString(pTransitionBackgroundColor); }
			set { pTransitionBackgroundColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Divided by 100 into a brush opacity, so the default 10 gives 0.1. Only negatives are
		/// clamped.
		/// </summary>
		private	int nBackGroundOpacity 					= 10;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Opacity (0-100)", GroupName = "Trend Background", Order = 4)]
		public int BackGroundOpacity
		{
			get { return nBackGroundOpacity; }
			set { nBackGroundOpacity = Math.Max(0, value); }
		}
		#endregion

		#region Period
		/// <summary>
		/// Hidden and true by default. When false, plots 0, 1 and 3 are all transparent.
		/// </summary>
		private	bool bShowCloudLines 				= true;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Cloud Lines", GroupName = "Period", Order = 0)]
		public bool ShowCloudLines
		{
			get { return bShowCloudLines; }
			set { bShowCloudLines = value; }
		}

		/// <summary>
		/// Hidden and false by default. With that default the base line plot is made transparent on
		/// every chart bar after its colour is chosen.
		/// </summary>
		private	bool bShowBaseLinePeriod;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Base Line Period", GroupName = "Period", Order = 4)]
		public bool ShowBaseLinePeriod
		{
			get { return bShowBaseLinePeriod; }
			set { bShowBaseLinePeriod = value; }
		}

		/// <summary>
		/// Period of the BaseLine average and of the slowest average in the trend stack tests.
		/// </summary>
		int nBaseLinePeriod 							= 200;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Base Line Period", GroupName = "Period", Order = 5)]
		public int BaseLinePeriod
		{
			get { return nBaseLinePeriod; }
			set { nBaseLinePeriod = Math.Max(0, value); }
		}

		private	bool bShowTrendChangePeriod			= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Trend Change Line", GroupName = "Period", Order = 2)]
		public bool ShowTrendChangePeriod
		{
			get { return bShowTrendChangePeriod; }
			set { bShowTrendChangePeriod = value; }
		}

		/// <summary>
		/// Period of the TRENDCHANGE average and of the middle average in the trend stack tests.
		/// </summary>
		int nTrendChangePeriod 							= 120;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Trend Change Period", GroupName = "Period", Order = 3)]
		public int TrendChangePeriod
		{
			get { return nTrendChangePeriod; }
			set { nTrendChangePeriod = Math.Max(0, value); }
		}

		/// <summary>
		/// Hidden and false by default, which leaves the MinorTrend plot transparent on every chart
		/// bar.
		/// </summary>
		private	bool bShowMinorChangePeriod;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Minor Change Line", GroupName = "Period", Order = 0)]
		public bool ShowMinorChangePeriod
		{
			get { return bShowMinorChangePeriod; }
			set { bShowMinorChangePeriod = value; }
		}

		/// <summary>
		/// Period of the MinorTrend average and of the fastest average in the trend stack tests. It
		/// also sets the cloud's colour split against the base line.
		/// </summary>
		int nMinorChangePeriod 							= 50;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Minor Change Period", GroupName = "Period", Order = 1)]
		public int MinorChangePeriod
		{
			get { return nMinorChangePeriod; }
			set { nMinorChangePeriod = Math.Max(1, value); }
		}
		#endregion

		#region EMA Ribbon
		private	bool bShowRibbon;

		/// <summary>
		/// First ribbon period. The ribbon uses BasePeriod + k × IncrementalPeriod for k from 0 to
		/// 7, giving 10, 20, …, 80 by default, or 5, 8, …, 26 with base 5 and increment 3.
		/// </summary>
		int nBasePeriod 				= 10;
		[Range(1, int.MaxValue)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Base Period", GroupName = "Fast Trend Ribbon", Order = 1)]
		public int BasePeriod
		{
			get { return nBasePeriod; }
			set { nBasePeriod = Math.Max(1, value); }
		}

		/// <summary>
		/// Spacing between ribbon periods. The same eight periods drive the transition background
		/// test.
		/// </summary>
		int nIncrementalPeriod 			= 10;
		[Range(1, int.MaxValue)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Incremental Period", GroupName = "Fast Trend Ribbon", Order = 2)]
		public int IncrementalPeriod
		{
			get { return nIncrementalPeriod; }
			set { nIncrementalPeriod = Math.Max(1, value); }
		}
		private	Brush pLine1Color 				= Brushes.Yellow;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 1", GroupName = "Fast Trend Ribbon Color", Order = 0)]
		public Brush Line1Color
		{
			get { return pLine1Color; }
			set { pLine1Color = value; }
		}

		[Browsable(false)]
		public string pLine1ColorSerialize
		{
			get { return Serialize.BrushToString(pLine1Color); }
			set { pLine1Color = Serialize.StringToBrush(value); }
		}
		private	Brush pLine2Color 				= Brushes.Gold;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 2", GroupName = "Fast Trend Ribbon Color", Order = 1)]
		public Brush Line2Color
		{
			get { return pLine2Color; }
			set { pLine2Color = value; }
		}

		[Browsable(false)]
		public string pLine2ColorSerialize
		{
			get { return Serialize.BrushToString(pLine2Color); }
			set { pLine2Color = Serialize.StringToBrush(value); }
		}

		private	Brush pLine3Color 				= Brushes.Goldenrod;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 3", GroupName = "Fast Trend Ribbon Color", Order = 2)]
		[XmlIgnore]
		public Brush Line3Color
		{
			get { return pLine3Color; }
			set { pLine3Color = value; }
		}

		[Browsable(false)]
		public string pLine3ColorSerialize
		{
			get { return Serialize.BrushToString(pLine3Color); }
			set { pLine3Color = Serialize.StringToBrush(value); }
		}

		private	Brush pLine4Color 				= Brushes.Orange;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 4", GroupName = "Fast Trend Ribbon Color", Order = 3)]
		[XmlIgnore]
		public Brush Line4Color
		{
			get { return pLine4Color; }
			set { pLine4Color = value; }
		}

		[Browsable(false)]
		public string pLine4ColorSerialize
		{
			get { return Serialize.BrushToString(pLine4Color); }
			set { pLine4Color = Serialize.StringToBrush(value); }
		}

		private	Brush pLine5Color 				= Brushes.DarkOrange;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 5", GroupName = "Fast Trend Ribbon Color", Order = 4)]
		[XmlIgnore]
		public Brush Line5Color
		{
			get { return pLine5Color; }
			set { pLine5Color = value; }
		}

		[Browsable(false)]
		public string pLine5ColorSerialize
		{
			get { return Serialize.BrushToString(pLine5Color); }
			set { pLine5Color = Serialize.StringToBrush(value); }
		}
		
		private	Brush pLine6Color 				= Brushes.Chocolate;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 6", GroupName = "Fast Trend Ribbon Color", Order = 5)]
		[XmlIgnore]
		public Brush Line6Color
		{
			get { return pLine6Color; }
			set { pLine6Color = value; }
		}

		[Browsable(false)]
		public string pLine6ColorSerialize
		{
			get { return Serialize.BrushToString(pLine6Color); }
			set { pLine6Color = Serialize.StringToBrush(value); }
		}
		
		private	Brush pLine7Color 				= Brushes.OrangeRed;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 7", GroupName = "Fast Trend Ribbon Color", Order = 6)]
		[XmlIgnore]
		public Brush Line7Color
		{
			get { return pLine7Color; }
			set { pLine7Color = value; }
		}

		[Browsable(false)]
		public string pLine7ColorSerialize
		{
			get { return Serialize.BrushToString(pLine7Color); }
			set { pLine7Color = Serialize.StringToBrush(value); }
		}
		
		private	Brush pLine8Color 				= Brushes.Red;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Color 8", GroupName = "Fast Trend Ribbon Color", Order = 7)]
		[XmlIgnore]
		public Brush Line8Color
		{
			get { return pLine8Color; }
			set { pLine8Color = value; }
		}

		[Browsable(false)]
		public string pLine8ColorSerialize
		{
			get { return Serialize.BrushToString(pLine8Color); }
			set { pLine8Color = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// Applied to all eight ribbon plots in Configure.
		/// </summary>
		int nRibbonLineSize 	= 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Ribbon Line size", GroupName = "Fast Trend Ribbon Color", Order = 8)]
		public int RibbonLineSize
		{
			get { return nRibbonLineSize; }
			set { nRibbonLineSize = Math.Max(1, value); }
		}
			
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Ribbon", GroupName = "Fast Trend Ribbon Color", Order = 9)]
		public bool ShowRibbon
		{
			get { return bShowRibbon; }
			set { bShowRibbon = value; }
		}
		#endregion 

		#region Limit Line
		/// <summary>
		/// Colour of the single limit line drawn at the entry average.
		/// </summary>
		private Brush eSwingTradeColor 			= Brushes.Ivory;

		[XmlIgnore]
		[Display(Name = "Limit Line Color", Description = "", GroupName = "Limit Line Parameters", Order = 2)]
		public Brush SwingTradeColor
		{ get{ return eSwingTradeColor; } 
			set{ eSwingTradeColor = value; }
		}

		[Browsable(false)]
		public string eSwingTradeColorSerialize
		{
			get { return Serialize.BrushToString(eSwingTradeColor); }
			set { eSwingTradeColor = Serialize.StringToBrush(value); }
		}
		
		int nLimitLineWidth							= 1;
		[Display(Name = "Line Width", Order = 4, GroupName = "Limit Line Parameters")]
		public int LimitLineWidth
		{
			get { return nLimitLineWidth; }
			set { nLimitLineWidth = Math.Max(1, value); }
		}

		DashStyleHelper eLimitLineStyle = DashStyleHelper.Dash;		
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Limit Line Parameters", Order = 3)]
		public DashStyleHelper LimitLineStyle
		{
			get { return eLimitLineStyle; }
			set { eLimitLineStyle = value; }
		}

		/// <summary>
		/// When true, the limit line is redrawn at the current entry average on every chart bar.
		/// </summary>
		private bool bDisplayHorizontalLine				= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Display Horizontal Line", GroupName = "Limit Line Parameters", Order = 0)]
		public bool DisplayHorizontalLine
		{
			get { return bDisplayHorizontalLine; }
			set { bDisplayHorizontalLine = value; }
		}
		#endregion

		#region Entry/Exit
		/// <summary>
		/// Sets the width of the SMA20 and EMA8 plot strokes in SetDefaults. The setter allows 0.
		/// </summary>
		private	int nEntryExitLineWidth				= 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Entry Exit Line Width", GroupName = "Entry/Exit", Order = 4)]
		public int EntryExitLineWidth
		{
			get { return nEntryExitLineWidth; }
			set { nEntryExitLineWidth = Math.Max(0, value); }
		}

		/// <summary>
		/// Passed as the opacity of the entry/exit regions. The setter keeps it at 1 or more.
		/// </summary>
		private	int nEntryExitRegionOpacity			= 30;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Entry/Exit Opacity (0-100)", GroupName = "Entry/Exit", Order = 3)]
		public int EntryExitRegionOpacity
		{
			get { return nEntryExitRegionOpacity; }
			set { nEntryExitRegionOpacity = Math.Max(1, value); }
		}

		private	Brush pEntryExitUpColor 			= Brushes.LimeGreen;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Entry/Exit Up Color ", GroupName = "Entry/Exit", Order = 2)]
		public Brush EntryExitUpColor
		{
			get { return pEntryExitUpColor; }
			set { pEntryExitUpColor = value; }
		}

		[Browsable(false)]
		public string pEntryExitUpColorSerialize
		{
			get { return Serialize.BrushToString(pEntryExitUpColor); }
			set { pEntryExitUpColor = Serialize.StringToBrush(value); }
		}

		private	Brush pEntryExitDownColor 			= Brushes.Red;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Entry/Exit Down Color ", GroupName = "Entry/Exit", Order = 3)]
		public Brush EntryExitDownColor
		{
			get { return pEntryExitDownColor; }
			set { pEntryExitDownColor = value; }
		}

		[Browsable(false)]
		public string pEntryExitDownColorSerialize
		{
			get { return Serialize.BrushToString(pEntryExitDownColor); }
			set { pEntryExitDownColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// When false, the EMA8 and SMA20 plots are not written and no entry/exit regions are
		/// drawn.
		/// </summary>
		private bool bShowEntryExit							= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Entry/Exit Line", GroupName = "Entry/Exit", Order = 1)]
		public bool ShowEntryExit
		{
			get { return bShowEntryExit; }
			set { bShowEntryExit = value; }
		}
		#endregion
		
		#region  Institution Line
		/// <summary>
		/// When false, plot 15 is set transparent on every chart bar, after any strengthening or
		/// weakening colour.
		/// </summary>
		private bool bDisplayInstitutionLine	= true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Institution Line", GroupName = "Institution Line", Order = 0)]
		public bool DisplayInstitutionLine
		{
			get { return bDisplayInstitutionLine; }
			set { bDisplayInstitutionLine = value; }
		}

		private	Brush pInstitutionLineColor 		= Brushes.RoyalBlue;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Institution Line Color", GroupName = "Institution Line", Order = 1)]
		public Brush InstitutionLineColor
		{
			get { return pInstitutionLineColor; }
			set { pInstitutionLineColor = value; }
		}

		[Browsable(false)]
		public string pInstitutionLineColorSerialize
		{
			get { return Serialize.BrushToString(pInstitutionLineColor); }
			set { pInstitutionLineColor = Serialize.StringToBrush(value); }
		}

		private	Brush pInstitutionStrengthiningColor = Brushes.Green;
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Institution Strengthening Color", GroupName = "Institution Line", Order = 1)]
		public Brush InstitutionStrengthiningColor
		{
			get { return pInstitutionStrengthiningColor; }
			set { pInstitutionStrengthiningColor = value; }
		}

		[Browsable(false)]
		public string pInstitutionStrengthiningColorSerialize
		{
			get { return Serialize.BrushToString(pInstitutionStrengthiningColor); }
			set { pInstitutionStrengthiningColor = Serialize.StringToBrush(value); }
		}

		private	Brush pInstitutionWeakeningColor 	= Brushes.Red;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Institution Weakening Color", GroupName = "Institution Line", Order = 1)]
		[XmlIgnore]
		public Brush InstitutionWeakeningColor
		{
			get { return pInstitutionWeakeningColor; }
			set { pInstitutionWeakeningColor = value; }
		}

		[Browsable(false)]
		public string pInstitutionWeakeningColorSerialize
		{
			get { return Serialize.BrushToString(pInstitutionWeakeningColor); }
			set { pInstitutionWeakeningColor = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// Applied to plot 15 together with its brush and dash style in Configure.
		/// </summary>
		int nInstitutionLineWidth   						= 3;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Institution Line Width", GroupName = "Institution Line", Order = 3)]
		public int InstitutionLineWidth
		{
			get { return nInstitutionLineWidth; }
			set { nInstitutionLineWidth = Math.Max(1, value); }
		}

		DashStyleHelper eInstitutionLineStyle				= DashStyleHelper.Dash;		
		[Display(ResourceType = typeof(Custom.Resource), Name = "Institution Line Style", GroupName = "Institution Line", Order = 4)]
		public DashStyleHelper InstitutionLineStyle
		{
			get { return eInstitutionLineStyle; }
			set { eInstitutionLineStyle = value; }
		}
		#endregion

		#region Specified time frame
		/// <summary>
		/// Marked as a NinjaScript parameter. When true, the secondary series is a minute series of
		/// TimeFrameInMinutes instead of a copy of the chart's bar type.
		/// </summary>
		private	bool bUseSpecifiedTimeFrame						= false;		
		[NinjaScriptProperty]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Use Specified Time Frame", GroupName = "Time Frame", Order = 0)]
		public bool UseSpecifiedTimeFrame
		{
			get { return bUseSpecifiedTimeFrame; }
			set {  bUseSpecifiedTimeFrame = value; }
		}
		
		/// <summary>
		/// Minute length of the secondary series when the option above is on. The setter keeps it
		/// at 1 or more.
		/// </summary>
		int 	nTimeFrameInMinutes = 5;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Time Frame In Minutes", GroupName = "Time Frame", Order = 1)]
		[NinjaScriptProperty]
		public int TimeFrameInMinutes
		{
			get { return nTimeFrameInMinutes; }
			set { nTimeFrameInMinutes = Math.Max(1, value); }
		}
		#endregion

		/// <summary>
		/// SetDefaults builds the plots and default settings. Configure applies the user's styling
		/// and adds the secondary series, which becomes BarsInProgress 1 in OnBarUpdate and
		/// supplies every cached average.
		/// </summary>
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "TalreDex";
				// Each update runs once the bar has closed, so the signals and colours are based
				// on completed bars.
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= false;
				DrawOnPricePanel							= false;
				PaintPriceMarkers							= false;
				ScaleJustification 							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				IsSuspendedWhileInactive					= true;

				// Plot
				AddPlot(new Stroke(pEMA200, DashStyleHelper.Solid, nLineWidth), PlotStyle.Line, "BaseLine");			      //0
				// The order of these AddPlot calls fixes the Values indices used by the series
				// properties and by the numeric Plots and PlotBrushes indices. Inserting or
				// reordering a call shifts all of them.
				AddPlot(new Stroke(pEMA50, DashStyleHelper.Solid, nLineWidth), PlotStyle.Line, "MinorTrend");				 //1
				AddPlot(new Stroke(pReEntryColorDownColor, DashStyleHelper.Solid, nReEntryLineWidth), PlotStyle.Line, "ENTRY");  //2
				AddPlot(new Stroke(pTrendChangeColor, DashStyleHelper.Solid, nLineWidth), PlotStyle.Line, "TRENDCHANGE"); //3
                // Uses the hash plot style. Its brush, width and dash style are replaced in
                // Configure from the foundation settings.
                AddPlot(new Stroke(pFoundationLineColor, DashStyleHelper.Dash, nLineWidth), PlotStyle.Hash, "ChangeOver");	//4
				AddPlot(new Stroke(pLine1Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line1"); 
				AddPlot(new Stroke(pLine2Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line2"); 
				AddPlot(new Stroke(pLine3Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line3"); 
				AddPlot(new Stroke(pLine4Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line4"); 
				AddPlot(new Stroke(pLine5Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line5"); 
				AddPlot(new Stroke(pLine6Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line6"); 
				AddPlot(new Stroke(pLine7Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line7"); 
				AddPlot(new Stroke(pLine8Color, DashStyleHelper.Solid, nRibbonLineSize), PlotStyle.Line, "Line8"); 
                AddPlot(new Stroke(pLine7Color, DashStyleHelper.Solid, nEntryExitLineWidth), PlotStyle.Line, "SMA20");  
                AddPlot(new Stroke(pLine8Color, DashStyleHelper.Solid, nEntryExitLineWidth), PlotStyle.Line, "EMA8");  
                AddPlot(new Stroke(pInstitutionLineColor, eInstitutionLineStyle, nInstitutionLineWidth), PlotStyle.Line, "InstitutionLine"); //15
        		// The default alert sounds resolve under the platform install folder. The file
        		// picker accepts any wav path.
        		BuySoundFile 	= String.Format("{0}\\sounds\\ABC123Tradersounds\\BuySignal.wav", Globals.InstallDir);
            	SellSoundFile 	= String.Format("{0}\\sounds\\ABC123Tradersounds\\SellSignal.wav", Globals.InstallDir);
				sBuyReEntrySoundFile = String.Format("{0}\\sounds\\ABC123Tradersounds\\Trend Cloud Re Entry Buy Opportunity.wav", Globals.InstallDir);
				sSellReEntrySoundFile = String.Format("{0}\\sounds\\ABC123Tradersounds\\Trend Cloud Re Entry Sell Opportunity.wav", Globals.InstallDir);

				// Plots are not user-configurable, so their styles come only from the properties,
				// which Configure copies onto the plots.
				IsAutoScale = false;
				ArePlotsConfigurable = false;

				// Vendor License
				string strAppName			= "ABC123SingleIndicator"; 
				// Registers a vendor license check with the platform using these identifiers.
				string strVendorName		= "ABC123Trader"; 
		    	string emailSupport         = "register@vendor.example"; 
				string strVendorWebsite		= "https://vendor.example"; 
				VendorLicense(strVendorName, strAppName, strVendorWebsite, emailSupport);
			}
			else if (State == State.Configure)
			{
				// Clears the display name once the settings are applied.
				Name																	= "" ;
				// These widths are reapplied because the strokes built in SetDefaults carry only
				// the default values, not the edited or restored settings.
				Plots[0].Width															= nLineWidth;
				Plots[1].Width															= nLineWidth;	
				Plots[3].Width															= nLineWidth;
				Plots[2].Width															= nReEntryLineWidth;

				Name											= "" ;
				Plots[5].Brush 						= pLine1Color;
				Plots[6].Brush 						= pLine2Color;
				Plots[7].Brush 						= pLine3Color;
				Plots[8].Brush 						= pLine4Color;
				Plots[9].Brush 						= pLine5Color;
				Plots[10].Brush						= pLine6Color;
				Plots[11].Brush 					= pLine7Color;
				Plots[12].Brush 					= pLine8Color;
				Plots[5].Width 						= nRibbonLineSize;
				Plots[6].Width 						= nRibbonLineSize;
				Plots[7].Width 						= nRibbonLineSize;
				Plots[8].Width 						= nRibbonLineSize;
				Plots[9].Width 						= nRibbonLineSize;
				Plots[10].Width 					= nRibbonLineSize;
				Plots[11].Width 					= nRibbonLineSize;
				Plots[12].Width 					= nRibbonLineSize;
				Plots[4].Width 						= nFoundationLineWidth;	
				Plots[4].Brush 						= pFoundationLineColor;
				Plots[4].DashStyleHelper 			= eFoundationLineStyle;
				
				// The institution plot takes its width, colour and dash style from the Institution
				// Line settings.
				Plots[15].Width 					= nInstitutionLineWidth;	
				Plots[15].Brush 					= pInstitutionLineColor;
				Plots[15].DashStyleHelper 			= eInstitutionLineStyle;

				// Writes the chart's bar type to the output window. Its string form is what the
				// comparisons below match against.
				Print(Bars.BarsType);

				// With the option on, the secondary series is a minute series of the chosen length
				// regardless of the chart's own bar type.
				if(bUseSpecifiedTimeFrame == true)
				{
					tTimeFrameInMinutes = nTimeFrameInMinutes;
					AddDataSeries(BarsPeriodType.Minute, nTimeFrameInMinutes);
				}

				else
				{
			 		// Volume, tick, range and second charts get a secondary series of the same
			 		// type and value, so a 500-tick chart gets a 500-tick series.
			 		if("NinjaTrader.NinjaScript.BarsTypes.VolumeBarsType" == Bars.BarsType.ToString())
						 AddDataSeries(BarsPeriodType.Volume, BarsPeriod.Value);	
					else if("NinjaTrader.NinjaScript.BarsTypes.TickBarsType" == Bars.BarsType.ToString())
						AddDataSeries(BarsPeriodType.Tick, BarsPeriod.Value);  
					else if("NinjaTrader.NinjaScript.BarsTypes.RangeBarsType" == Bars.BarsType.ToString())
						AddDataSeries(BarsPeriodType.Range, BarsPeriod.Value); 
					else if("NinjaTrader.NinjaScript.BarsTypes.SecondBarsType" == Bars.BarsType.ToString())
						AddDataSeries(BarsPeriodType.Second, BarsPeriod.Value);
					else
					{
						// Every other bar type falls through here and its period value is used as
						// minutes, so a 3-minute chart gets a 3-minute series.
						tTimeFrameInMinutes = BarsPeriod.Value;
						AddDataSeries(BarsPeriodType.Minute, tTimeFrameInMinutes); //1
					} 
				}
			}
		}


		/// <summary>
		/// Runs once per closed bar of each series, with BarsInProgress naming the series.
		/// Secondary updates compute and cache the averages and angles. Chart updates run the
		/// exhaustion test, write the plots, apply all colouring and alerts, and fill the ribbon.
		/// </summary>
		protected override void OnBarUpdate()
		{
			// CurrentBar counts the bars of whichever series is updating. The exhaustion test
			// reads two bars back, so each series' first five bars are skipped.
			if (CurrentBar < 5)
				return;

			if (BarsInProgress == 0)
			{
				// Bearish exhaustion: EMA(199) is above EMA(200) but the gap grew less this bar
				// than last bar. The close also fell, EMA8 is below EMA20, the close is still
				// above EMA62, and DI+ leads DI-. With gaps of 0.5, 0.8 and 1.0 from two bars ago
				// to now, the gap grew by 0.2 now against 0.3 before, so the test passes.
				if((EMA(199)[0] > EMA(200)[0]) && EMA(199)[0]-EMA(200)[0]-(EMA(199)[1]-EMA(200)[1]) < EMA(199)[1]-EMA(200)[1]-(EMA(199)[2]-EMA(200)[2]) 
				&& Close[1] > Close[0] && EMA(8)[0] < EMA(20)[0] && Close[0] > EMA(62)[0] && DM(14).DiPlus[0] > DM(14).DiMinus[0])
				{
					// The tag includes CurrentBar, so each run's arrow stays on the chart and is
					// not replaced by later arrows.
					if(nExhaustCount == 0)
						Draw.ArrowDown(this, "exhaust" + CurrentBar, false, Time[0], High[0], Brushes.Wheat);
					nExhaustCount++;
				}
				else if((EMA(199)[0] < EMA(200)[0]) && EMA(199)[0]-EMA(200)[0]-(EMA(199)[1]-EMA(200)[1]) > EMA(199)[1]-EMA(200)[1]-(EMA(199)[2]-EMA(200)[2])
				&& Close[1] < Close[0] && EMA(8)[0] > EMA(20)[0] && Close[0] <EMA(62)[0] && DM(14).DiPlus[0] < DM(14).DiMinus[0])
				{
					// Reached by the bullish mirror test, where a negative gap is widening more
					// slowly. With gaps of -0.5, -0.8 and -1.0, the gap moved by -0.2 now against
					// -0.3 before, and -0.2 > -0.3.
					if(nExhaustCount == 0)
						Draw.ArrowUp(this, "exhaust" + CurrentBar, false, Time[0], Low[0], Brushes.Wheat);
					nExhaustCount++;
				}
				else
					nExhaustCount = 0;
			}
			
			if(nEnterCount > 99)
				nEnterCount = 0;
			
			// These values are computed only when the secondary series updates. They stay in the
			// fields until the next secondary bar, and chart-bar updates read them from there.
			if(BarsInProgress == 1)
			{    
				dEMA50 			= EMA(nMinorChangePeriod)[0];
				dEMA200 		= EMA(nBaseLinePeriod)[0];
				// The period is 20 minus EntryStrength. The setter's cap of 19 keeps it at 1 or
				// more.
				dEMAEntry 		= EMA(-1 * nEntryStrength + 20)[0];
				dEMA120			= EMA(nTrendChangePeriod)[0];
				dEMA400			= EMA(400)[0];
				dEMA800			= EMA(800)[0];
				dCCI50			= CCI(50)[0];
				// Cleared once per secondary bar so that a new re-entry mark can be made on a
				// later chart bar.
				bBarCrossed 	= false;
				
				dEMA50 			= EMA(nMinorChangePeriod)[0];
				dEMA200 		= EMA(nBaseLinePeriod)[0];
				dEMAEntry 		= EMA(-1 * nEntryStrength + 20)[0];
				// dEMA10 and dEMA20 feed only the re-entry stack test.
				dEMA10 			= EMA(10)[0];
				dEMA20 			= EMA(20)[0];
				dEMA120			= EMA(nTrendChangePeriod)[0];
				dEMA400			= EMA(400)[0];
				dEMA800			= EMA(800)[0];
				dEMA8			= EMA(8)[0];
				dSMA20			= SMA(20)[0];
				// The angles read the plotted series 10 bars back, so they wait until enough
				// history exists on both series. Until then the angle fields keep their default
				// of 0, which leaves the default line colours in place.
				if (CurrentBar > 11 && CurrentBars[0] > 10)
				{
					// Each angle compares the fresh average with the value its plot held ten bars
					// back, measured in ticks over a run of 10.
					dEMA200Angle = GetAngle(dEMA200,BaseLine[10],TickSize);
					dEMA50Angle = GetAngle(dEMA50,MinorTrend[10],TickSize);
					dEMA120Angle =GetAngle(dEMA120,TRENDCHANGE[10],TickSize);
					dEMA400Angle =GetAngle(dEMA400,ChangeOver[10],TickSize);
					dEMA800Angle =GetAngle(dEMA800,InstitutionLine[10],TickSize);
				}	
			}
			
			if (BarsInProgress == 0)
			{
				// The plots receive the cached secondary values. With a 1-minute chart and a
				// 5-minute secondary series, consecutive chart bars repeat the same value until
				// the next 5-minute update.
				BaseLine[0]    				= dEMA200;
				MinorTrend[0]   			= dEMA50;
				TRENDCHANGE[0]    			= dEMA120;
				ENTRY[0]    				= dEMAEntry;
				ChangeOver[0]    			= dEMA400;
				InstitutionLine[0]    		= dEMA800;
				
				if(bShowEntryExit)
				{
					EMA8[0]						= dEMA8;
					SMA20[0]					= dSMA20;
					// The two flags let each direction fire once until the other direction occurs.
					// Both start false, so the first bar sets whichever side EMA8 is on, and equal
					// values change nothing.
					if(EMA8[0] > SMA20[0] && !bEMACrossedUp)
					{
						bEMACrossedUp	 		= true;
						bEMACrossedDown			= false;
						tTimecrossed			= Time[1];
						nCrossedOverCurrentBar	= CurrentBar;
						pRegionBrush           = pEntryExitUpColor;
						
					}
					else if(EMA8[0] < SMA20[0] && !bEMACrossedDown)
					{
						bEMACrossedUp			= false;
						bEMACrossedDown			= true;
						nCrossedOverCurrentBar	= CurrentBar;
						pRegionBrush			= pEntryExitDownColor;
						tTimecrossed			= Time[1];
					}
					
					if(CurrentBar > 1)
					{	
						// The tag is fixed per crossing and the region is redrawn each bar to
						// Time[0], so it extends until the next crossing starts a new tag.
						Draw.Region(this, "TradeLine" + nCrossedOverCurrentBar, tTimecrossed,Time[0], EMA8, SMA20, pRegionBrush, pRegionBrush, nEntryExitRegionOpacity);
					}	
				}
				
				if(bDisplayHorizontalLine)
				{
					// The fixed tag means this line replaces itself each bar. Only one line
					// exists: a segment at the entry average from the current bar's time to one
					// hour later.
					Draw.Line(this, "LMTLN", false, Time[0], dEMAEntry, Time[0].AddHours(1), dEMAEntry, eSwingTradeColor, eLimitLineStyle, nLimitLineWidth);
				}

				// Plot 4 is recoloured only when its angle lies strictly between 0 and 5 degrees.
				// A 5-degree slope over the 10-bar run is about 0.87 ticks, since tan 5° × 10 ≈
				// 0.875. Steeper angles, or an unchanged value since the previous bar, leave the
				// stroke colour.
				if(dEMA400Angle < 5 && dEMA400Angle > 0 && ChangeOver[0] > ChangeOver[1])
				{
					PlotBrushes[4][0] = pFoundationStrengthiningColor;
				}
				else if(dEMA400Angle < 5 && dEMA400Angle > 0 && ChangeOver[0] < ChangeOver[1])
				{
					PlotBrushes[4][0] = pFoundationWeakeningColor;
				}

				// The same rule applies on the negative side, between -5 and 0 degrees. The
				// direction still comes from the one-bar change, which can disagree with the
				// ten-bar slope.
				if(dEMA400Angle > -5 && dEMA400Angle < 0 && ChangeOver[0] < ChangeOver[1])
				{
					PlotBrushes[4][0] = pFoundationWeakeningColor;
				}
				else if(dEMA400Angle > -5 && dEMA400Angle < 0 && ChangeOver[0] > ChangeOver[1])
				{
					PlotBrushes[4][0] = pFoundationStrengthiningColor;
				}

				// The institution line is recoloured only for shallow negative angles. Shallow
				// positive or steeper angles keep its stroke colour.
				if(dEMA800Angle > -5 && dEMA800Angle < 0 && InstitutionLine[0] < InstitutionLine[1])
				{
					PlotBrushes[15][0] = pInstitutionWeakeningColor;
				}
				else if(dEMA800Angle > -5 && dEMA800Angle < 0 && InstitutionLine[0] > InstitutionLine[1])
				{
					PlotBrushes[15][0] = pInstitutionStrengthiningColor;
				}

				// These visibility checks come after the colour choices so that a hidden line
				// stays hidden whatever colour was chosen.
				if(!bShowFoundationLIne)
				{
					PlotBrushes[4][0] = Brushes.Transparent;
				}

				if(!bDisplayInstitutionLine)
				{
					PlotBrushes[15][0] = Brushes.Transparent;
				}

				if(bShowRentryLine)
				{
					// A falling entry average takes the up colour. A rising or unchanged one takes
					// the down colour.
					if(ENTRY[0] < ENTRY[1])
					{
						PlotBrushes[2][0] = ReEntryColorUpColor;
					}
					else
					{
						PlotBrushes[2][0] = pReEntryColorDownColor;
					}
				}
				else
				{
					PlotBrushes[2][0] = Brushes.Transparent;
				}
				
				if(bShowCloudLines)
				{
					// Starting brushes, used when the angle is exactly 0 or still at its default
					// before history is available.
					PlotBrushes[0][0] = pEMA50;
					PlotBrushes[1][0] = pEMA200;
					PlotBrushes[3][0] = pTrendChangeColor;
					
				    // Later checks override earlier ones, so the largest threshold passed decides
				    // the colour. For example, 3° gives the trend-change colour, 7° gives pEMA50
				    // and 12° gives pEMA200, with the mirror result for negative angles.
				    if(dEMA200Angle > 0)
						PlotBrushes[0][0] = pTrendChangeColor;	

					if(dEMA200Angle > 5)
						PlotBrushes[0][0] = pEMA50;	

					if(dEMA200Angle > 10)
						PlotBrushes[0][0] = pEMA200;	

					if(dEMA200Angle < 0)
						PlotBrushes[0][0] = pTrendChangeColor;	

					if(dEMA200Angle < -5)
						PlotBrushes[0][0] = pEMA50;	

					if(dEMA200Angle < -10)
						PlotBrushes[0][0] = pEMA200;	

					// The same threshold chain is applied to plot 1 using the minor line's angle.
					if(dEMA50Angle > 0)
						PlotBrushes[1][0] = pTrendChangeColor;	

					if(dEMA50Angle > 5)
						PlotBrushes[1][0] = pEMA50;	

					if(dEMA50Angle > 10)
						PlotBrushes[1][0] = pEMA200;	

					if(dEMA50Angle < 0)
						PlotBrushes[1][0] = pTrendChangeColor;	

					if(dEMA50Angle < -5)
						PlotBrushes[1][0] = pEMA50;	

					if(dEMA50Angle < -10)
						PlotBrushes[1][0] = pEMA200;	

					// The same threshold chain is applied to plot 3 using the trend-change line's
					// angle.
					if(dEMA120Angle > 0)
						PlotBrushes[3][0] = pTrendChangeColor;	

					if(dEMA120Angle > 5)
						PlotBrushes[3][0] = pEMA50;	

					if(dEMA120Angle > 10)
						PlotBrushes[3][0] = pEMA200;	

					if(dEMA120Angle < 0)
						PlotBrushes[3][0] = pTrendChangeColor;	

					if(dEMA120Angle < -5)
						PlotBrushes[3][0] = pEMA50;	

					if(dEMA120Angle < -10)
						PlotBrushes[3][0] = pEMA200;	
				}
				else
				{
					PlotBrushes[0][0] = Brushes.Transparent; 
					PlotBrushes[1][0] = Brushes.Transparent;
					PlotBrushes[3][0] = Brushes.Transparent;
				}

				// These per-line switches run after the colouring, so a hidden line is transparent
				// even when ShowCloudLines is on.
				if(!bShowBaseLinePeriod)
				{
					PlotBrushes[0][0] = Brushes.Transparent; 
				}
				if(!bShowTrendChangePeriod)
				{
                    PlotBrushes[3][0] = Brushes.Transparent;
				}

				if(!bShowMinorChangePeriod)
				{
                    PlotBrushes[1][0] = Brushes.Transparent;
				}
				
	            // Bullish stack: minor average above the trend-change average, which is above the
	            // base average, with the minor average still below the bar's high. Any fast-ribbon
	            // test below runs only when neither full stack holds.
	            if (EMA(nMinorChangePeriod)[0] > EMA(nTrendChangePeriod)[0] && 
				EMA(nTrendChangePeriod)[0] > EMA(nBaseLinePeriod)[0] && 
				EMA(nMinorChangePeriod)[0] < High[0])
	            {
					// nSoundNumber only changes when a sound plays, so a long uptrend plays the
					// buy sound once. It plays again only after a sell sound.
					if(nSoundNumber != 1 && bPlaySound)
	                {
				        // Called through base because the PlaySound property on this class hides
				        // the method name.
				        base.PlaySound(BuySoundFile);
						nSoundNumber = 1;
					}	

					if(bShowTrendBackground == true)
					{
						// The colours from Brushes are frozen and cannot have their opacity
						// changed. The code clones the brush, sets opacity as the setting divided
						// by 100, and freezes the copy before using it.
						BackBrush 	= pUptrendBackgroundColor;
						Brush b 	= BackBrush.Clone();
						b.Opacity 	= nBackGroundOpacity / 100d;
						b.Freeze();
						BackBrush 	= b;
					}
	            }
				
	            else if (EMA(nMinorChangePeriod)[0] < EMA(nTrendChangePeriod)[0] && EMA(nTrendChangePeriod)[0] < EMA(nBaseLinePeriod)[0] && EMA(nMinorChangePeriod)[0] > Low[0])
	            {
						// Bearish stack mirror, with the minor average still above the bar's low.
						// The sell sound plays once per switch to this side.
						if(nSoundNumber != -1 && bPlaySound)
	                    {
				            base.PlaySound(SellSoundFile);
							nSoundNumber = -1;
						}

					if(bShowTrendBackground == true)
					{	
						BackBrush 			= pDowntrendBackgroundColor;  
						Brush b 			= BackBrush.Clone();
						b.Opacity = nBackGroundOpacity / 100d;
						b.Freeze();
						BackBrush 			= b;
					}
				}
				
	            else if((EMA(nBasePeriod)[0] > EMA(nBasePeriod + nIncrementalPeriod)[0] && EMA(nBasePeriod + nIncrementalPeriod)[0] > EMA(nBasePeriod + nIncrementalPeriod * 2)[0] && EMA(nBasePeriod + nIncrementalPeriod * 2)[0] > EMA(nBasePeriod + nIncrementalPeriod * 3)[0] && EMA(nBasePeriod + nIncrementalPeriod * 3)[0] > EMA(nBasePeriod + nIncrementalPeriod * 4)[0] && 
				EMA(nBasePeriod + nIncrementalPeriod * 4)[0] > EMA(nBasePeriod + nIncrementalPeriod * 5)[0] && EMA(nBasePeriod + nIncrementalPeriod * 5)[0] > EMA(nBasePeriod + nIncrementalPeriod *6)[0]  && EMA(nBasePeriod + nIncrementalPeriod * 6)[0] > EMA(nBasePeriod + nIncrementalPeriod * 7)[0]))
	            {
					// Reached when neither full stack holds but the eight ribbon averages are
					// strictly ordered fastest-highest. If no branch matches, BackBrush is not set
					// on this bar.
					if(bShowTrendBackground && bShowTransitionBackground == true)
					{	
						BackBrush 			= pTransitionBackgroundColor;
						Brush b 			= BackBrush.Clone();
						b.Opacity 			= nBackGroundOpacity / 100d;
						b.Freeze();
						BackBrush 			= b;
					}
				}
				
	            else if((EMA(nBasePeriod)[0] < EMA(nBasePeriod + nIncrementalPeriod)[0] && EMA(nBasePeriod + nIncrementalPeriod)[0] < EMA(nBasePeriod + nIncrementalPeriod * 2)[0] && EMA(nBasePeriod + nIncrementalPeriod * 2)[0] < EMA(nBasePeriod + nIncrementalPeriod * 3)[0] && EMA(nBasePeriod + nIncrementalPeriod * 3)[0] < EMA(nBasePeriod + nIncrementalPeriod * 4)[0] && EMA(nBasePeriod + nIncrementalPeriod * 4)[0] < EMA(nBasePeriod + nIncrementalPeriod * 5)[0] 
				&& EMA(nBasePeriod + nIncrementalPeriod * 5)[0] < EMA(nBasePeriod + nIncrementalPeriod * 6)[0] && EMA(nBasePeriod + nIncrementalPeriod * 6)[0] < EMA(nBasePeriod + nIncrementalPeriod * 7)[0]) && bShowTrendBackground && bShowTransitionBackground == true)
	            {
					// Reached when the eight ribbon averages are strictly ordered fastest-lowest.
					// The visibility switches sit in the condition here rather than inside the
					// branch, which gives the same result.
					BackBrush 					= pTransitionBackgroundColor;  
					Brush b 					= BackBrush.Clone();
					b.Opacity 					= nBackGroundOpacity / 100d;
					b.Freeze();
					BackBrush 					= b;
				}
				
				if(bShowCloud && CurrentBar > 0)
				{
					// A difference of exactly 0 counts as the down side.
					if((dEMA50-dEMA200) > 0)
					{
						if(!bCloudSwitchGreen)
						{
							// The tag suffix runs 1 to 51 and then wraps back to 1. Drawing with a
							// reused tag replaces the old region of that name, so the 52nd flip
							// overwrites the first region.
							if(nRegionStart > 50)
								nRegionStart = 0;

							nRegionStart++;
							nCount = 1;
							bCloudSwitchGreen = true;
						}
					}
					else if(bCloudSwitchGreen)
					{
						if(nRegionStart > 50)
							nRegionStart = 0;

						nRegionStart++;
						nCount = 1;
						bCloudSwitchGreen = false;
					}
					if(bCloudSwitchGreen == true)
					{
						// The region spans from nCount bars ago to the current bar between
						// BaseLine and MinorTrend. The same tag is redrawn one bar wider on each
						// update.
						Draw.Region(this, "Tag" + nRegionStart, nCount, 0, BaseLine, MinorTrend, Brushes.Transparent, pCloudUpColor, nOpacity, 0);
						nCount++;
					}

					if(bCloudSwitchGreen == false)
					{
						Draw.Region(this, "Tag" + nRegionStart, nCount, 0, BaseLine, MinorTrend, Brushes.Transparent, pCloudDownColor, nOpacity, 0);
						nCount++;
					}
				}

				// The candle rules run in order and later matches overwrite earlier ones. This
				// rule is the bearish strong case: the body is below the minor line while the
				// minor line is below the base line.
				if(Open[0] < dEMA50 && Close[0] < dEMA50 && dEMA50 < dEMA200)
				{	
					if(bShowCandleOutlines)
						CandleOutlineBrushes[0] = pCandleStrongColorBar;
					if(bFillCandleBars)
						BarBrush = pCandleStrongColorBar;
				}

				// Early entry, bearish side: the body is below the base line while the minor line
				// is still above it.
				if(Open[0] < dEMA200 && Close[0] < dEMA200 && dEMA50 > dEMA200)
				{	
					if(bShowCandleOutlines)
						CandleOutlineBrushes[0] = pCandleEarlyEntryColorBar;
					if(bFillCandleBars)
						BarBrush = pCandleEarlyEntryColorBar;
				}

				// Bullish strong case: the body is above the minor line while the minor line is
				// above the base line.
				if(Open[0] > dEMA50 && Close[0] > dEMA50 && dEMA50 > dEMA200)
				{	
					if(bShowCandleOutlines)
						CandleOutlineBrushes[0] = pCandleStrongColorBar;
					if(bFillCandleBars)
						BarBrush = pCandleStrongColorBar;
				}
	
				// Early entry, bullish side: the body is above the base line while the minor line
				// is still below it.
				if(Open[0] > dEMA200 && Close[0] > dEMA200 && dEMA50 < dEMA200)
				{	
					if(bShowCandleOutlines)
						CandleOutlineBrushes[0] = pCandleEarlyEntryColorBar;
					if(bFillCandleBars)
						BarBrush = pCandleEarlyEntryColorBar;
				}

				// A body crossing the base line counts as no entry only while the minor line is
				// below the base line. Otherwise any earlier colour stays.
				if((Open[0] > dEMA200 && Close[0] < dEMA200) || (Open[0] < dEMA200 && Close[0] > dEMA200))
				{
					if(dEMA50 < dEMA200)
					{
						if(bShowCandleOutlines)
							CandleOutlineBrushes[0]= pNoEntryColorBar;
						if(bFillCandleBars)
							BarBrush = pNoEntryColorBar;
					}
				}
				
				// A bar lying wholly between the two lines is no entry, whichever line is on top.
				if((High[0] < dEMA50 && Low[0] > dEMA200) || (High[0] < dEMA200 && Low[0] > dEMA50))
				{
					if(bShowCandleOutlines)
						CandleOutlineBrushes[0] = pNoEntryColorBar;
					if(bFillCandleBars)
						BarBrush = pNoEntryColorBar;
				}
				
				// Any bar whose high-low range crosses either line takes the warning colour.
				// Because this check runs last among the candle rules, it overrides them.
				if((High[0] > dEMA50 && Low[0] < dEMA50) || (High[0] > dEMA200 && Low[0] < dEMA200))
				{	
					if(bShowCandleOutlines)
						CandleOutlineBrushes[0] = pWarningColorBar;
					if(bFillCandleBars)
						BarBrush = pWarningColorBar;
				}

				// Re-entry colouring runs after every candle rule, so it has the final say on a
				// marked bar.
				if(bShowRentryBarColor)
				{
					// Bullish re-entry: the averages are stacked 10 > 20 > minor > base and the
					// bar's low dips below the entry average. The cleared flag limits this to one
					// mark per secondary bar.
					if(dEMA10 > dEMA20 && dEMA20 > dEMA50 && dEMA50 > dEMA200 && Low[0] < dEMAEntry && !bBarCrossed)
					{	
						bBarCrossed = true;
						BarBrushes[0] = pReEntryColorBar;

						if(bShowCandleOutlines)
							CandleOutlineBrushes[0] = pReEntryColorBar;
	            
						if(bPlayReentrySound)
							base.PlaySound(sBuyReEntrySoundFile);
					}
					
					// Bearish re-entry mirror: the averages are stacked downward and the bar's
					// high pokes above the entry average.
					if(dEMA10 < dEMA20 && dEMA20 < dEMA50 && dEMA50 < dEMA200 && High[0] > dEMAEntry && !bBarCrossed)
					{	
						bBarCrossed = true;
						BarBrushes[0] = pReEntryColorBar;
						if(bShowCandleOutlines)
							CandleOutlineBrushes[0] = pReEntryColorBar;

						if(bPlayReentrySound)
							base.PlaySound(sSellReEntrySoundFile);
					}
				}
			}
			
			// The ribbon uses the same period series as the transition test above: base plus 0 to
			// 7 increments, on the chart's own bars.
			if(bShowRibbon == true && BarsInProgress == 0)
			{
				// The ribbon plots are written only while the ribbon is shown. Bars processed with
				// it off get no ribbon values.
				Line1[0] 		= EMA(nBasePeriod)[0];													
				Line2[0] 		= EMA(nBasePeriod + nIncrementalPeriod)[0];	
				Line3[0] 		= EMA(nBasePeriod + nIncrementalPeriod * 2)[0];								
				Line4[0] 		= EMA(nBasePeriod + nIncrementalPeriod * 3)[0];								
				Line5[0] 		= EMA(nBasePeriod + nIncrementalPeriod * 4)[0];								
				Line6[0] 		= EMA(nBasePeriod + nIncrementalPeriod * 5)[0];								
				Line7[0] 		= EMA(nBasePeriod + nIncrementalPeriod * 6)[0];								
				Line8[0] 		= EMA(nBasePeriod + nIncrementalPeriod * 7)[0];
			}

		}
		//Calculating angle of line
		private static double GetAngle(double dY0, double dY1, double dTickSize)
		{
			// The run of 10 matches the ten-bar lookback used by the callers, so the angle is the
			// slope in ticks per bar scaled to that span.
			int run = 10;

			// For example, a line at 4500.00 now and 4497.50 ten bars back with a 0.25 tick is 10
			// ticks. atan2(10, 10) is 45 degrees.
			double deltaYticks = (dY0 - dY1) / dTickSize;

			// Atan2 with a positive run returns values between -90 and 90 degrees once converted
			// from radians, and equal values give 0.
			return Math.Atan2(deltaYticks, run) * (180 / Math.PI);
		}



		#region Properties

		[Browsable(false)]	// this line prevents the data series from being displayed in the indicator properties dialog, do not remove
		[XmlIgnore()]		// this line ensures that the indicator can be saved/recovered as part of a chart template, do not remove
		public NinjaTrader.NinjaScript.Series<double> BaseLine
		{
			// Index 0 is the first AddPlot in SetDefaults. Every accessor here must stay aligned
			// with that order, as must the numeric Plots and PlotBrushes indices in OnConfigure
			// and OnBarUpdate.
			get { return Values[0]; }
		}

		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> MinorTrend
		{
			get { return Values[1]; }
		}

		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> ENTRY
		{
			get { return Values[2]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> TRENDCHANGE
		{
			get { return Values[3]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> ChangeOver
		{
			get { return Values[4]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line1
		{
			get { return Values[5]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line2
		{
			get { return Values[6]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line3
		{
			get { return Values[7]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line4
		{
			get { return Values[8]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line5
		{
			get { return Values[9]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line6
		{
			get { return Values[10]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line7
		{
			get { return Values[11]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> Line8
		{
			get { return Values[12]; }
		}
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> SMA20
		{
			// Holds the SMA(20) value written only while the entry/exit option is on. It is the
			// lower or upper edge of the entry/exit region.
			get { return Values[13]; }
		}		
		[Browsable(false)]
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> EMA8
		{
			// Holds the EMA(8) value compared against SMA20 to detect crossings and start new
			// entry/exit regions.
			get { return Values[14]; }
		}	
		[XmlIgnore()]
		public NinjaTrader.NinjaScript.Series<double> InstitutionLine
		{
			// Index 15, the last AddPlot. It holds the 800-period average and is coloured by its
			// angle in OnBarUpdate.
			get { return Values[15]; }
		}	
		#endregion


	}
}

#region NinjaScript generated code. Neither change nor remove.
#endregion
