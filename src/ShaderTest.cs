/*
 * At start, sets _Lerp to zero on the attached Image's material, then logs that material's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShaderTest : MonoBehaviour 
{
    void Start()
    {
        Image image = transform.GetComponent<Image>();
        Material material = image.material;

        material.SetFloat("_Lerp", 0f);

        Debuger.Log(material.name);
    }
	void Update () 
    {
	
	}
}
