// Stand-in for the Spine runtime's Skeleton, Bone, BoneData and Event: only the pose data timelines touch.
namespace Spine {
	public class Skeleton {
		public ExposedList<Bone> bones = new ExposedList<Bone>();
	}

	/// <summary>Setup pose of a bone.</summary>
	public class BoneData {
		public string name;
		public float rotation;

		public BoneData (string name) {
			this.name = name;
		}
	}

	/// <summary>Current pose of a bone; starts at its setup pose.</summary>
	public class Bone {
		public BoneData data;
		public float rotation;

		public Bone (BoneData data) {
			this.data = data;
			rotation = data.rotation;
		}
	}

	/// <summary>An event keyed in an animation (nothing here fires any).</summary>
	public class Event {
	}
}
