// Stand-in for the Spine runtime's Animation: the keyframe search its timelines use.
namespace Spine {
	public static class Animation {
		/// <summary>values holds frames of step floats, time first. Returns the index of the first frame
		/// time above target; target must lie in [first time, last time).</summary>
		public static int binarySearch (float[] values, float target, int step) {
			int low = 0, high = values.Length / step - 2;
			if (high == 0) return step;
			int current = high >> 1;
			while (true) {
				if (values[(current + 1) * step] <= target) low = current + 1;
				else high = current;
				if (low == high) return (low + 1) * step;
				current = (low + high) >> 1;
			}
		}
	}
}
