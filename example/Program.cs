// The start: does the host's part and no more. It puts TalreDex on a 1-minute chart in the
// stand-in host and loads its defaults; the licence refuses, so it prints the refusal and ends
// with a non-zero status.
using System;
using System.ComponentModel;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;

TalreDex indicator = new TalreDex();
indicator.SetChart(BarsPeriodType.Minute, 1, 0.25);
try
{
	indicator.SetState(State.SetDefaults);
}
catch (LicenseException refusal)
{
	Console.Error.WriteLine(refusal.Message);
	return 1;
}
return 0;
