// Stand-in for spine-unity's SkeletonRenderer and SkeletonUtilityBone components.
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour {
}

/// <summary>Ties this transform to the skeleton bone of that name.</summary>
public class SkeletonUtilityBone : MonoBehaviour {
	public string boneName;
}
