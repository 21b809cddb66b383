/*
 * Shows an effect prefab inside UI. It instantiates the prefab under its own orthographic camera,
 * renders that camera into a half-screen RenderTexture and displays the texture on the RawImage.
 * Init builds these objects and OnDisable tears them down, so Init must run again after every
 * disable or Destroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RawImageEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject effectPrefab = null;

    private GameObject effectGO;

    private RenderTexture renderTexture;

    private Camera rtCamera;

    private RawImage rawImage;

    private int offsetPosition = 100;

    public RectTransform rectTransform
    {
        get
        {
            return this.transform as RectTransform;
        }
    }

    public void Init(GameObject targetEffect, int index)
    {
        OnDisable();   // a previous Init's objects
        this.effectPrefab = targetEffect;
        rawImage = this.gameObject.GetComponent<RawImage>();
        if (rawImage == null)
        {
            rawImage = this.gameObject.AddComponent<RawImage>();

            rawImage.material = new Material(Shader.Find("Custom/TexUIDefault"));
        }
        effectGO = GameObject.Instantiate(targetEffect);
        GameObject effectCameraObj = new GameObject("UIEffectCamera");
        // Each index gets its own position, e.g. index 2 puts the camera at (200, 200, 200), which
        // keeps effects with different indices apart.
        effectCameraObj.transform.localPosition = new Vector3(offsetPosition * index, offsetPosition * index, offsetPosition * index);

        rtCamera = effectCameraObj.AddComponent<Camera>();
        renderTexture = new RenderTexture(Screen.width / 2, Screen.height / 2, 24);

        rtCamera.clearFlags = CameraClearFlags.SolidColor;
        // new Color() is transparent black, so the texture is cleared to transparent before each
        // render.
        rtCamera.backgroundColor = new Color();
        rtCamera.orthographic = true;
        // 2^13 selects layer 13 only, so the prefab's objects must be on that layer to be drawn.
        rtCamera.cullingMask = (int)Mathf.Pow(2, 13);
        rtCamera.orthographicSize = 10;
        rtCamera.targetTexture = renderTexture;

        effectGO.transform.SetParent(effectCameraObj.transform, false);

        rawImage.enabled = true;
        rawImage.texture = renderTexture;

        rawImage.raycastTarget = false;

        rawImage.material = new Material(Shader.Find("Custom/TexUIDefault"));
    }

    /// <summary>
    /// The Destroy(x) calls in this class still resolve to Unity's static Object.Destroy, because
    /// this overload takes no arguments.
    /// </summary>
    public void Destroy()
    {
        OnDisable();
    }

    /// <summary>
    /// Destroys the effect, camera, texture and material. After re-enabling, Init must run again
    /// before anything is shown.
    /// </summary>
    void OnDisable()
    {
        if (effectGO != null)
        {
            Destroy(effectGO);
            effectGO = null;
        }

        if (rtCamera != null)
        {
            Destroy(rtCamera.gameObject);
            rtCamera = null;
        }

        if (renderTexture != null)
        {
            Destroy(renderTexture);
            renderTexture = null;
            Destroy(rawImage.material);
        }

        if (rawImage != null)
        {
            rawImage.enabled = false;
        }
    }
}
