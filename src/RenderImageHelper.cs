/*
 * Copies what the Camera on this object renders into a screen-sized temporary texture and shows it
 * on a UI Image through a material. The copy is refreshed on every rendered frame once
 * SetTargetImage has named an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderImageHelper : MonoBehaviour
{
    private Camera renderCamera;
    private Material mImage;
    private Image targetImage;
    private RenderTexture rt;

    void Start()
    {
        renderCamera = this.gameObject.GetComponent<Camera>();

        print("width: " + Screen.width);
        print("height: " + Screen.height);
        // Depth 0 means the texture has no depth buffer.
        rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 0);
        renderCamera.targetTexture = rt;

        mImage = new Material(Shader.Find("UI/Default"));
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (targetImage != null)
        {
            Graphics.Blit(source, rt);
            mImage.SetTexture("_MainTex", rt);
            targetImage.material = mImage;
        }
    }

    public void SetTargetImage(Image image)
    {
        targetImage = image;
    }

    public void SetTargetImage(Image image, string shaderName)
    {
        // The old material is destroyed first; the Image gets the new one on the next
        // OnRenderImage.
        Destroy(mImage);
        mImage = new Material(Shader.Find(shaderName));
        targetImage = image;
    }
}
