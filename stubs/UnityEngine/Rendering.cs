// Stand-in for UnityEngine's rendering state types: Sprite, Texture2D, Material, SpriteRenderer, ParticleSystem, Camera (the engine is not available here).
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        // Pixel rect of the art; blank art is 100x100 unless the host sets it.
        public Rect rect = new Rect(0f, 0f, 100f, 100f);
    }

    public class Texture2D : Object
    {
        Color[] m_Pixels;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                m_Pixels[y * width + x] = color;
            }
        }

        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);

        public Material()
        {
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            if (propertyName == "_MainTex")
            {
                mainTextureOffset = value;
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        [NonSerialized] Material m_Material;

        // Like Unity: each renderer gets its own material instance on first use.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }
}
