/*
 * Once, on Awake, scales x by the screen aspect divided by _defaultWidthHeightRatio; for example,
 * 1920 by 1080 gives 1.78 / 1.5, about 1.19.
 */
using UnityEngine;

public class ScaleFromCamera : MonoBehaviour {
	[SerializeField]
	private float _defaultWidthHeightRatio = 1.5f;

    private void Awake()
    {
        float ratio = (float)Screen.width / Screen.height;
        float scaleX = ratio / _defaultWidthHeightRatio;
        Vector3 scale = this.transform.localScale;
        scale.x *= scaleX;
        this.transform.localScale = scale;
    }
}
