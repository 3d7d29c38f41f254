// Stands in for Unity's renderer (UnityEngine): cameras, compute shaders, buffers and textures. It
// draws nothing: a compute shader records what it is given, and a texture's pixels stay blank.
// Unity is not on these machines; only the members the scripts and the host's part call are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 }
    public enum RenderTextureFormat { ARGBFloat }
    public enum RenderTextureReadWrite { Linear }

    /// <summary>
    /// A camera at the origin with Unity's default perspective: 60 degrees high, clipping 0.3 to 1000.
    /// </summary>
    public class Camera : Behaviour
    {
        public Matrix4x4 cameraToWorldMatrix => Matrix4x4.identity;

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float near = 0.3f, far = 1000f, f = 1 / MathF.Tan(30 * Mathf.Deg2Rad);
                return new Matrix4x4(new float[] { f * Screen.height / Screen.width, 0, 0, 0, 0, f, 0, 0, 0, 0, (far + near) / (near - far), 2 * far * near / (near - far), 0, 0, -1, 0 });
            }
        }
    }

    /// <summary>
    /// Records each value by name and the size of the last dispatch.
    /// </summary>
    public class ComputeShader
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public int[] threadGroups;

        public void SetMatrix(string name, Matrix4x4 value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetInt(string name, int value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) => values[name] = buffer;
        public void SetTexture(int kernelIndex, string name, RenderTexture texture) => values[name] = texture;
        public void Dispatch(int kernelIndex, int x, int y, int z) => threadGroups = new[] { x, y, z };
    }

    /// <summary>
    /// Holds its data in memory, so Dispose has nothing to release.
    /// </summary>
    public class ComputeBuffer : IDisposable
    {
        public Array data;

        public ComputeBuffer(int count, int stride) { }

        public void SetData(Array data) => this.data = (Array)data.Clone();
        public void Dispose() { }
        public override string ToString() => string.Join(" ", data.Cast<object>());
    }

    public class RenderTexture
    {
        public static RenderTexture active;
        public readonly int width, height;
        public bool enableRandomWrite;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create() => true;
        public void Release() { }
        public override string ToString() => $"{width}x{height}";
    }

    public class Texture2D
    {
        private readonly int width, height;
        private readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using MemoryStream png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest) { }
    }
}
