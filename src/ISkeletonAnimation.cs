/*
 * Spine animation contract: three bone-update events, each passing a SkeletonRenderer, plus
 * LateUpdate and the current Skeleton.
 */
using Spine;

public delegate void UpdateBonesDelegate (SkeletonRenderer skeletonRenderer);

public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate ();
	Spine.Skeleton Skeleton { get; }
}
