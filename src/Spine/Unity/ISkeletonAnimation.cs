/*
 * A skeleton animation exposes its Skeleton and raises UpdateLocal, UpdateWorld and UpdateComplete
 * events, each of which passes the animation itself to the handler.
 */
namespace Spine.Unity {
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
	}

	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
