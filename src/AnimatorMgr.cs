using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only resets layout at start: the rect is moved to the parent's origin and its size delta is
/// zeroed, so it matches its anchors.
/// </summary>
public class AnimatorMgr : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debuger.Log ("animatro start");
		RectTransform _rect = this.transform.GetComponent<RectTransform> ();
		_rect.localPosition = new Vector3 (0, 0, 0);
		_rect.sizeDelta = new Vector3 (0, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onSkillFinish()
	{
		Animator animator = this.transform.GetComponent<Animator> ();
		animator.SetInteger ("isAttack", 0);
	}
}
