/*
 * Enums for path constraints: how spacing is measured, how bones rotate, and how position is
 * given.
 */
using UnityEngine;

namespace Spine {
	public enum SpacingMode { Length, Fixed, Percent }
	public enum RotateMode { Tangent, Chain, ChainScale }
	public enum PositionMode { Fixed, Percent }
}
