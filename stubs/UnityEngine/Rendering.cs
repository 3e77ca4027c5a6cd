// Stand-in for UnityEngine's camera, renderers, textures, sprites and meshes: an orthographic camera,
// renderers that hear when they enter or leave its view, and textures that hold real pixels.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 3.84f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    Camera cam = go.live && go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        private Vector2 Half
        {
            get { return new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize); }
        }

        /// <summary>
        /// Always projects orthographically through orthographicSize and never reads fieldOfView,
        /// unlike Unity, which projects in perspective when the camera is not orthographic.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 local = new Vector3((screen.x / Screen.width * 2f - 1f) * Half.x, (screen.y / Screen.height * 2f - 1f) * Half.y, screen.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3((local.x / Half.x + 1f) / 2f * Screen.width, (local.y / Half.y + 1f) / 2f * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane)), transform.forward);
        }

        /// <summary>
        /// Tests a single point, so a renderer counts as seen when its transform position is in
        /// view, unlike Unity, which tests the renderer's bounds.
        /// </summary>
        internal bool Sees(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return Mathf.Abs(local.x) <= Half.x && Mathf.Abs(local.y) <= Half.y;
        }
    }

    public class Renderer : Component
    {
        internal bool visible;

        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        internal static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (GameObject go in Host.objects.ToArray())
            {
                foreach (Renderer r in go.components.OfType<Renderer>().ToArray())
                {
                    bool acting = r.enabled && go.live && !r.destroyed;
                    bool sees = acting && cam != null && cam.Sees(r.transform.position);
                    if (sees == r.visible)
                    {
                        continue;
                    }
                    r.visible = sees;
                    if (acting)
                    {
                        foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                        {
                            Host.Call(mb, sees ? "OnBecameVisible" : "OnBecameInvisible");
                        }
                    }
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        /// <summary>A blank (white) texture of this size: missing art is one of these.</summary>
        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        internal void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = Enumerable.Repeat(Color.white, w * h).ToArray();
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        /// <summary>
        /// miplevel is ignored here and in SetPixels, unlike Unity, which reads or writes the given
        /// mip level.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// Empty: nothing is uploaded, unlike Unity, where Apply sends the changed pixels to the
        /// GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        /// <summary>pivot is normalised, as in Unity; the sprite keeps it in pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
        }
    }

    public class Mesh : Object
    {
        private Vector2[] uvs = new Vector2[0];

        public Vector2[] uv
        {
            get { return (Vector2[])uvs.Clone(); }
            set { uvs = (Vector2[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }
}
