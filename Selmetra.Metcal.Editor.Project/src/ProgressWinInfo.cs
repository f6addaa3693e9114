/*
 * Carries one progress snapshot for both bars: whether the second bar is used, and each bar's
 * label, value, maximum (kept only when above zero) and indeterminate flag.
 */
namespace Selmetra.Metcal.Editor.Project
{
	public class ProgressWinInfo
	{
		public bool UseDualProgressBars { get; set; }
		public string Progress1_Text { get; set; }
		public string Progress2_Text { get; set; }
		public double Progress1_Value { get; set; }
		public double Progress2_Value { get; set; }
		public double Progress1_MAXValue { get; set; }
		public double Progress2_MAXValue { get; set; }
		public bool Progress1_ContinuousProgress { get; set; }
		public bool Progress2_ContinuousProgress { get; set; }
	}
}
