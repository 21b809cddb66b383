// Stand-in for Unity's rendering objects (UnityEngine.Renderer, SkinnedMeshRenderer, TrailRenderer, Material, Shader,
// Texture, Texture2D, RenderTexture, Graphics, ParticleSystem, Canvas, CanvasGroup, Rendering.ShadowCastingMode): they keep the
// values they are given and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // State of a component that its copy made by Instantiate (a field-by-field copy) must not share,
    // such as event listeners or animator parameters: kept per object identity, so a copy starts fresh.
    internal static class Own<TOwner, TState> where TOwner : class where TState : class, new()
    {
        static readonly ConditionalWeakTable<TOwner, TState> table = new ConditionalWeakTable<TOwner, TState>();
        public static TState Of(TOwner owner) { return table.GetValue(owner, k => new TState()); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public int renderQueue { get; set; } = 2000;

        // Shaders are not rebuilt: each name gives one blank placeholder shader.
        public static Shader Find(string name)
        {
            lock (found)
            {
                Shader s;
                if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        int queue = -1;

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            queue = source.queue;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        // -1 means "use the shader's queue", as in Unity.
        public int renderQueue
        {
            get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; }
            set { queue = value; }
        }

        // A placeholder shader has no declared properties: a property exists once a value was set.
        public bool HasProperty(string name) { return props.ContainsKey(name); }

        T Get<T>(string name) { object v; return props.TryGetValue(name, out v) && v is T t ? t : default(T); }
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetColor(string name, Color value) { props[name] = (Vector4)value; }
        public Color GetColor(string name) { Vector4 v = Get<Vector4>(name); return new Color(v.x, v.y, v.z, v.w); }
        public void SetVector(string name, Vector4 value) { props[name] = value; }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
    }

    // Copies source into dest; nothing is drawn here, so there are no pixels to copy.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Renderer : Component
    {
        sealed class Instanced { public Material[] of; }
        Material[] shared;
        // The material copies are this renderer's own; a copy of the renderer makes its own again.
        bool instanced { get { return Own<Renderer, Instanced>.Of(this).of == shared && shared != null; } set { Own<Renderer, Instanced>.Of(this).of = value ? shared : null; } }

        public bool enabled { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        // A renderer from a placeholder asset gets one blank placeholder material.
        public Material[] sharedMaterials
        {
            get
            {
                if (shared == null) shared = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
                return (Material[])shared.Clone();
            }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; }
        }

        public Material sharedMaterial
        {
            get { Material[] m = sharedMaterials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        // Like Unity: the first read gives this renderer its own copies of the shared materials.
        public Material material
        {
            get
            {
                Material[] m = sharedMaterials;
                if (!instanced)
                {
                    for (int i = 0; i < m.Length; i++)
                        if (m[i] != null) m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
                    shared = m;
                    instanced = true;
                }
                return m.Length > 0 ? m[0] : null;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        // Removes the trail's points; there are none to keep here.
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly TextureFormat format;
        readonly byte[] rgba;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height; this.format = format;
            rgba = new byte[Math.Max(0, width * height * 4)];
        }

        // Copies from the current render target. Nothing is drawn here, so the copied pixels are
        // opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px < 0 || py < 0 || px >= width || py >= height) continue;
                    int i = (py * width + px) * 4;
                    rgba[i] = rgba[i + 1] = rgba[i + 2] = 0; rgba[i + 3] = 255;
                }
        }

        // Real PNG of the pixels (RGB for RGB24, otherwise RGBA), rows from the top as PNG wants.
        public byte[] EncodeToPNG()
        {
            int ch = format == TextureFormat.RGB24 ? 3 : 4;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) raw.Write(rgba, (y * width + x) * 4, ch);
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, (uint)width); WriteBigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = (byte)(ch == 3 ? 2 : 6);
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            foreach (byte[] part in new[] { head, data })
                for (int i = part == head ? 4 : 0; i < part.Length; i++)
                {
                    crc ^= part[i];
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            var tail = new byte[4];
            WriteBigEndian(tail, 0, ~crc);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(tail, 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> free = new List<RenderTexture>();
        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        // Temporary textures are pooled: a released one of the same size is handed out again.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            lock (free)
            {
                int i = free.FindIndex(t => t != null && t.width == width && t.height == height && t.depth == depthBuffer);
                if (i >= 0) { RenderTexture t = free[i]; free.RemoveAt(i); return t; }
            }
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null) return;
            lock (free) if (!free.Contains(temp)) free.Add(temp);
        }
    }

    // The root of a UI tree; objects under it lay out with RectTransforms.
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        float a = 1f;
        public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}
