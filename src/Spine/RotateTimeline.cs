namespace Spine {
	/// <summary>Changes a bone's local <see cref="Bone.Rotation"/>.</summary>
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per keyframe: time, then angle.
			frames = new float[frameCount << 1];
		}

		/** The index of the bone in {@link Skeleton#bones} that this timeline modifies. */
		public int BoneIndex { get { return boneIndex; } set { boneIndex = value; } }

		/** The time in seconds and angle in degrees for each key frame. */
		public float[] Frames { get { return frames; } set { frames = value; } }

		/// <summary>Sets the time and angle of the specified keyframe.</summary>
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		/// <param name="lastTime">lastTime and time don't have to be in any particular order.</param>
		/// <param name="firedEvents">May be null.</param>
		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			// Past the end, the target is the setup rotation plus the last key's angle.
			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180)
					amount -= 360;
				while (amount < -180)
					amount += 360;

				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frame = Animation.binarySearch(frames, time, 2);
			float prevRotation = frames[frame - 1];
			float frameTime = frames[frame];
			// frame is the next keyframe's time slot and frame - 2 is the previous time. With keys
			// at times 1 and 2, time 1.25 gives 1 - (-0.75 / -1) = 0.25.
			float percent = 1 - (time - frameTime) / (frames[frame + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frame >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// Wrapped into [-180, 180] so the turn takes the shorter arc: keys 350 then 10 give
			// -340, which wraps to 20.
			float amount2 = frames[frame + FRAME_VALUE] - prevRotation;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			amount2 = bone.data.rotation + (prevRotation + amount2 * percent) - bone.rotation;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			bone.rotation += amount2 * alpha;
		}
	}
}
