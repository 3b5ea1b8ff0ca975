/*
 * Exposes the renderer-side object behind an item, typed as object so any engine type fits.
 */
namespace Spine {
	public interface IHasRendererObject {
		object RendererObject { get; }
	}
}
