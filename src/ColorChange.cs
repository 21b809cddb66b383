/*
 * Cycles a renderer's colour through the Colors list, blending from each entry into the next over
 * ChangeInterval seconds and writing the result to whichever of the _Color and _TintColor material
 * properties exists. Start applies the first colour. Update advances a timer and an index that
 * wraps around the list.
 */
using UnityEngine;

public class ColorChange : MonoBehaviour {



    public Color[] Colors = new Color[] { };
    public float ChangeInterval = 1f;

    private int m_iCurrentIndex;
    private float m_fIntervalTime;
    private bool m_bHaveColor;
    private bool m_bHaveTintColor;
    private Renderer m_Render;

	// Use this for initialization
	void Start () 
    {        
        m_iCurrentIndex = 0;
        m_fIntervalTime = 0;
        m_Render = gameObject.GetComponent<Renderer>();
        if (m_Render != null)
        {
            m_bHaveColor = m_Render.material.HasProperty("_Color");
            m_bHaveTintColor = m_Render.material.HasProperty("_TintColor");
            if (m_bHaveColor)
            {
                m_Render.material.SetVector("_Color", Colors[0]);
            }
            if (m_bHaveTintColor)
            {
                m_Render.material.SetVector("_TintColor", Colors[0]);
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Taking the index modulo the length wraps the last colour back to the first. For example,
        // with 3 colours and index 2 it blends Colors[2] into Colors[0], giving an even mix when
        // half the interval has passed.
        Color targetColor = Color.Lerp(Colors[m_iCurrentIndex % Colors.Length], Colors[(m_iCurrentIndex+1)%Colors.Length], m_fIntervalTime / ChangeInterval);
        if (m_Render != null)
        {
            m_bHaveColor = m_Render.material.HasProperty("_Color");
            m_bHaveTintColor = m_Render.material.HasProperty("_TintColor");
            if (m_bHaveColor)
            {
                m_Render.material.SetVector("_Color", targetColor);
            }
            if (m_bHaveTintColor)
            {
                m_Render.material.SetVector("_TintColor", targetColor);
            }            
        }
        m_fIntervalTime += Time.deltaTime;
        // Any time past the interval is dropped, so each step starts again at ratio 0.
        if (m_fIntervalTime >= ChangeInterval)
        {
            m_fIntervalTime = 0;
            m_iCurrentIndex += 1;
        }

	}


}
