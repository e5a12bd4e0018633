// Stand-in for the Spine runtime's CurveTimeline: per-keyframe easing (linear, stepped or a cubic bezier
// from (0,0) to (1,1), sampled at 10 points and interpolated linearly between them).
namespace Spine {
	public abstract class CurveTimeline {
		private const float LINEAR = 0, STEPPED = 1, BEZIER = 2;
		private const int BEZIER_SEGMENTS = 10, BEZIER_SIZE = BEZIER_SEGMENTS * 2 - 1;

		// Per frame: type, then x,y of samples 1..9 (sample 0 is 0,0 and sample 10 is 1,1).
		private readonly float[] curves;

		public int FrameCount { get { return curves.Length / BEZIER_SIZE + 1; } }

		public CurveTimeline (int frameCount) {
			curves = new float[(frameCount - 1) * BEZIER_SIZE];
		}

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);

		public void SetLinear (int frameIndex) {
			curves[frameIndex * BEZIER_SIZE] = LINEAR;
		}

		public void SetStepped (int frameIndex) {
			curves[frameIndex * BEZIER_SIZE] = STEPPED;
		}

		/// <summary>Control points of the bezier from (0,0) to (1,1), each axis from 0 to 1.</summary>
		public void SetCurve (int frameIndex, float cx1, float cy1, float cx2, float cy2) {
			int i = frameIndex * BEZIER_SIZE;
			curves[i++] = BEZIER;
			for (int s = 1; s < BEZIER_SEGMENTS; s++, i += 2) {
				float t = (float)s / BEZIER_SEGMENTS, u = 1 - t;
				float a = 3 * u * u * t, b = 3 * u * t * t, c = t * t * t;
				curves[i] = a * cx1 + b * cx2 + c;
				curves[i + 1] = a * cy1 + b * cy2 + c;
			}
		}

		/// <summary>Eased percent for a linear percent between frameIndex and the next frame.</summary>
		public float GetCurvePercent (int frameIndex, float percent) {
			int i = frameIndex * BEZIER_SIZE;
			float type = curves[i];
			if (type == LINEAR) return percent;
			if (type == STEPPED) return 0;
			float prevX = 0, prevY = 0;
			for (int n = i + BEZIER_SIZE, j = i + 1; j < n; j += 2) {
				float x = curves[j];
				if (x >= percent) return prevY + (curves[j + 1] - prevY) * (percent - prevX) / (x - prevX);
				prevX = x;
				prevY = curves[j + 1];
			}
			return prevY + (1 - prevY) * (percent - prevX) / (1 - prevX);
		}
	}
}
