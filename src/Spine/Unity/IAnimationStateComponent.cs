/*
 * Exposes the AnimationState of a component that plays animations.
 */
namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
