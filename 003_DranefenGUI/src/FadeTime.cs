/*
 * Holds fade durations and a tick interval and derives the percent per tick: In 500 with Interval
 * 50 gives InStep 10, and Interval 0 gives 0.
 */
namespace Dranefen.GUI
{
	public struct FadeTime
	{
		public int Interval;
		public int In;
		public int Out;

		public FadeTime(int fadeIn, int fadeOut)
		{
			In = fadeIn;
			Out = fadeOut;
			Interval = 0;
		}

		public float InStep
		{
			get
			{
				if (Interval == 0) return 0;
				return (100 / (In / (float)Interval));
			}
		}

		public float OutStep
		{
			get
			{
				if (Interval == 0) return 0;
				return (100 / (Out / (float)Interval));
			}
		}
	}
}
