// Stand-in for the Spine runtime's CurveTimeline: per-keyframe easing, linear (the default) or stepped;
// nothing here loads bezier curves.
namespace Spine {
	public abstract class CurveTimeline {
		// Per frame but the last: true when it holds its value until the next frame.
		private readonly bool[] stepped;

		public CurveTimeline (int frameCount) {
			stepped = new bool[frameCount - 1];
		}

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);

		public void SetStepped (int frameIndex) {
			stepped[frameIndex] = true;
		}

		/// <summary>Eased percent for a linear percent between frameIndex and the next frame.</summary>
		public float GetCurvePercent (int frameIndex, float percent) {
			return stepped[frameIndex] ? 0 : percent;
		}
	}
}
