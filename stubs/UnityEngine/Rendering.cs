// Stand-in for the Unity engine's camera, screen and rendering components. Nothing is drawn: the
// Camera does the projection maths (screen points to rays and back, perspective or orthographic) and
// the renderers, light, particles and text mesh only keep their state.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        [NonSerialized]
        float? mAspect;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        /// <summary>
        /// The pixel size here is always the whole screen, unlike Unity, where it is the size of
        /// the camera's viewport rect in pixels.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public float aspect
        {
            get { return mAspect ?? (float)pixelWidth / pixelHeight; }
            set { mAspect = value; }
        }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        void ToViewport(Vector3 p, out float x, out float y)
        {
            x = p.x / pixelWidth * 2f - 1f;
            y = p.y / pixelHeight * 2f - 1f;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x, y;
            ToViewport(position, out x, out y);
            Quaternion r = transform.rotation;
            if (orthographic)
            {
                Vector3 origin = transform.position + r * new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane);
                return new Ray(origin, r * Vector3.forward);
            }
            // A perspective ray starts at the camera's own position here, unlike Unity, whose ray
            // starts on the near clip plane.
            Vector3 dir = r * new Vector3(x * TanHalf * aspect, y * TanHalf, 1f);
            return new Ray(transform.position, dir);
        }

        /// <summary>z of the result is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x, y;
            if (orthographic)
            {
                x = l.x / (orthographicSize * aspect);
                y = l.y / orthographicSize;
            }
            else
            {
                float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
                x = l.x / (z * TanHalf * aspect);
                y = l.y / (z * TanHalf);
            }
            return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, l.z);
        }

        /// <summary>position.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x, y;
            ToViewport(position, out x, out y);
            float z = position.z;
            Vector3 l = orthographic
                ? new Vector3(x * orthographicSize * aspect, y * orthographicSize, z)
                : new Vector3(x * TanHalf * aspect * z, y * TanHalf * z, z);
            return transform.position + transform.rotation * l;
        }
    }

    public static class Screen
    {
        static int sWidth = 1280;
        static int sHeight = 800;

        public static int width { get { return sWidth; } }
        public static int height { get { return sHeight; } }

        /// <summary>
        /// The new size applies at once and the fullscreen flag is ignored, unlike Unity, which
        /// switches resolution only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            sWidth = width;
            sHeight = height;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public static class RenderSettings
    {
        public static float reflectionIntensity { get; set; } = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
    }

    public class ParticleEmitter : Component
    {
        /// <summary>No particles are simulated, so there are none to clear.</summary>
        public void ClearParticles()
        {
        }
    }

    public sealed class EllipsoidParticleEmitter : ParticleEmitter
    {
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
    }

    public class Material : Object
    {
    }

    public sealed class Sprite : Object
    {
    }
}
