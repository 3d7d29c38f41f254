/*
 * Each time the camera renders, this class sends the camera matrices, the view centre, zoom and
 * iteration count from MoveCamera, and the inspector-tuned parameters to a compute shader. It then
 * runs kernel 0 over the screen into a float render texture and blits that texture to the screen.
 * The texture is kept between frames and rebuilt only when the screen size changes. SaveImage
 * reads the last rendered frame back and writes it as a timestamped PNG. SetShaderParameters must
 * run before Render, because Render disposes the buffer that SetShaderParameters creates.
 */
using System;
using UnityEngine;

public class RayTracingMaster : MonoBehaviour
{
    public ComputeShader RayTracingShader;
    /// <summary>
    /// Output of the compute shader, kept across frames by InitRenderTexture and also read by
    /// SaveImage.
    /// </summary>
    private RenderTexture _target;
    private Camera _camera;

    /// <summary>
    /// Created in SetShaderParameters and disposed at the end of Render, so it only exists during a
    /// single frame.
    /// </summary>
    private ComputeBuffer coordinates;
    private double[] coordinateArr;

    public int power = 2;
    public float blurStrength;
    public bool cCoordinate = false;
    /// <summary>
    /// The initialiser applies only to ci; zr, zi and cr are fields, so they start at zero by
    /// default.
    /// </summary>
    public float zr,zi,cr,ci = 0.0f;
    public float rx2 = 0.051f;
    public float ry1 = 1f, ry2, ry3;
    /// <summary>
    /// gy1 has no initialiser and starts at zero; only gy2 is set to 1.
    /// </summary>
    public float gx2 = 0.500f; public float gy1, gy2 = 1f; public float gy3;
    public float bx2 = 0.61f; public float by1 = 0.100f; public float by2 = 0.22f; public float by3 = 1f;


    public int centreMode = 0;


    private void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    private void SetShaderParameters()
    {
    RayTracingShader.SetMatrix("_CameraToWorld", _camera.cameraToWorldMatrix);
    RayTracingShader.SetMatrix("_CameraInverseProjection", _camera.projectionMatrix.inverse);
    RayTracingShader.SetFloat("zoom", (float)MoveCamera.zoom);
    RayTracingShader.SetFloat("x", (float)MoveCamera.x);
    RayTracingShader.SetFloat("y", (float)MoveCamera.y);
    RayTracingShader.SetInt("screenWidth", Screen.width);
    RayTracingShader.SetInt("screenHeight", Screen.height);
    RayTracingShader.SetInt("maxIter", MoveCamera.maxIter);
    RayTracingShader.SetInt("power", power);
    RayTracingShader.SetBool("cCoordinate", cCoordinate);
    RayTracingShader.SetFloat("zrStart", zr);
    RayTracingShader.SetFloat("ziStart", zi);
    RayTracingShader.SetFloat("crStart", cr);
    RayTracingShader.SetFloat("ciStart", ci);
    RayTracingShader.SetFloat("blurStrength", blurStrength);
    RayTracingShader.SetFloat("rx2", rx2);
    RayTracingShader.SetFloat("ry1", ry1);
    RayTracingShader.SetFloat("ry2", ry2);
    RayTracingShader.SetFloat("ry3", ry3);
    RayTracingShader.SetFloat("gx2", gx2);
    RayTracingShader.SetFloat("gy1", gy1);
    RayTracingShader.SetFloat("gy2", gy2);
    RayTracingShader.SetFloat("gy3", gy3);
    RayTracingShader.SetFloat("bx2", bx2);
    RayTracingShader.SetFloat("by1", by1);
    RayTracingShader.SetFloat("by2", by2);
    RayTracingShader.SetFloat("by3", by3);

    // Holds the same centre as x and y above, but as doubles rather than values cast to float.
    coordinateArr = new double[]{MoveCamera.x, MoveCamera.y};
    coordinates = new ComputeBuffer(2, sizeof(double));
    coordinates.SetData(coordinateArr);
    // Bound to kernel 0, the same kernel that Render dispatches.
    RayTracingShader.SetBuffer(0, "coordinates", coordinates);

    RayTracingShader.SetInt("centreMode", centreMode);

    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        SetShaderParameters();
        Render(destination);
    }

    private void Render(RenderTexture destination)
    {
        InitRenderTexture();
        RayTracingShader.SetTexture(0, "Result", _target);
        // The count rounds up so edge pixels are covered, e.g. a height of 1080 gives 1080/32 =
        // 33.75, rounded to 34 groups.
        int threadGroupsX = Mathf.CeilToInt((float)Screen.width / 32);
        int threadGroupsY = Mathf.CeilToInt((float)Screen.height / 32);

        RayTracingShader.Dispatch(0, threadGroupsX, threadGroupsY, 1);

        Graphics.Blit(_target, destination);
        // The next frame's SetShaderParameters creates a new buffer.
        coordinates.Dispose();

    }


    Texture2D toTexture2D(RenderTexture rTex)
    {
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render texture, so rTex has to be made active first.
        RenderTexture.active = rTex;
        tex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        tex.Apply();
        return tex;
    }

    public void SaveImage()
    {
        Texture2D tex = toTexture2D(_target);
        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);
        // The file goes one folder above persistentDataPath, named from the current time down to
        // the second, with no zero padding.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + string.Format("/../Fractal visualiser/Mandelbrot {0}-{1}-{2} {3}-{4}-{5}.png",DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second) , bytes);
    }
    private void InitRenderTexture()
    {
        // The texture is rebuilt when there is none yet or when the screen has been resized.
        if (_target == null || _target.width != Screen.width || _target.height != Screen.height)
        {
            // Release render texture if we already have one
            if (_target != null)
                _target.Release();

            _target = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGBFloat, RenderTextureReadWrite.Linear);
            // Random write has to be set before Create so the kernel can write to the texture as
            // Result.
            _target.enableRandomWrite = true;
            _target.Create();
        }
    }
}
