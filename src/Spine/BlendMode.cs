/*
 * Slot blend modes numbered 0 to 3, with Normal as the default.
 */
namespace Spine {
	public enum BlendMode {
		Normal = 0,
		Additive = 1,
		Multiply = 2,
		Screen = 3
	}
}
