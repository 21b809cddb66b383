/*
 * Hides its object when it starts and shows it again after delayTime seconds; RePlay cancels any
 * pending reveal and starts the same delay again.
 */
using UnityEngine;

public class DelaySfx : MonoBehaviour {
    public float delayTime = 1;
	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
        Invoke("DelayFunc", delayTime);
	}
    void DelayFunc()
    {
        gameObject.SetActive(true);
    }


    public void RePlay()
    {
        CancelInvoke("DelayFunc");
        gameObject.SetActive(false);
        Invoke("DelayFunc", delayTime);
    }
}
