/*
 * Texture wrap modes, plus a contract for loading an atlas page's texture from its path and
 * unloading that texture later.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat = 0,
		ClampToEdge = 1,
		Repeat = 2
	}

	public interface TextureLoader {
		/** @param path The path to the texture asset, as specified in the atlas. */
		void Load(AtlasPage page, string path);
		void Unload(object texture);
	}	
}
