/*
 * Declares the mix direction and mix pose enums used when blending animations.
 */
using UnityEngine;
using Spine;

namespace Spine {
	public enum MixDirection { In, Out }; 
	public enum MixPose { Setup, Current, CurrentLayered }
}
