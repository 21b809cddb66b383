// Stand-in for Unity's UnityEngine.Camera: keeps its settings and does the real projection maths
// (perspective and orthographic, viewport rect) between world, screen and rays; draws nothing.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        // The first enabled, active camera tagged MainCamera, else null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        // Pixel area the camera draws into: its viewport rect over the target texture or the screen.
        Rect PixelRect()
        {
            float w = targetTexture != null ? targetTexture.width : Screen.width;
            float h = targetTexture != null ? targetTexture.height : Screen.height;
            Rect r = rect;
            return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
        }

        // Half extents of the view at camera-space depth z (z ignored when orthographic).
        Vector2 HalfView(Rect px, float z)
        {
            float aspect = px.height > 0 ? px.width / px.height : 1f;
            float hh = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(hh * aspect, hh);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Rect px = PixelRect();
            Vector2 half = HalfView(px, local.z);
            float nx = half.x != 0 ? local.x / half.x : 0, ny = half.y != 0 ? local.y / half.y : 0;
            return new Vector3(px.x + (nx + 1) * 0.5f * px.width, px.y + (ny + 1) * 0.5f * px.height, local.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect px = PixelRect();
            float nx = px.width > 0 ? (position.x - px.x) / px.width * 2 - 1 : 0;
            float ny = px.height > 0 ? (position.y - px.y) / px.height * 2 - 1 : 0;
            Vector2 half = HalfView(px, position.z);
            Transform t = transform;
            return t.position + t.rotation * new Vector3(nx * half.x, ny * half.y, position.z);
        }

        // Ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Transform t = transform;
            Vector3 dir = orthographic ? t.rotation * Vector3.forward : origin - t.position;
            return new Ray(origin, dir);
        }
    }
}
