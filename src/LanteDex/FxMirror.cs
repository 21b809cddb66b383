/*
 * Keeps the left object active and the right one hidden, or the reverse. It starts on the left,
 * each Mirror call swaps sides, and isLeft reports the current side. An unassigned object is
 * skipped.
 */
using UnityEngine;

namespace LanteDex
{
public class FxMirror : MonoBehaviour {
	
	[SerializeField]
	private GameObject _objLeft;
	
	[SerializeField]
	private GameObject _objRight;
	
	private bool _isLeft;
	public bool isLeft
	{
		get
		{
			return _isLeft;
		}
	}
	
	// Use this for initialization
	private void Awake () {
		_isLeft = true;
		ActiveEffect();
	}
	
	public void Mirror()
	{
		_isLeft =!_isLeft;
		ActiveEffect();
	}
	
	private void ActiveEffect()
	{
		if(null != _objLeft)
		{
			_objLeft.SetActive(_isLeft);
		}
		
		if(null != _objRight)
		{
			_objRight.SetActive(!_isLeft);
		}
	}

}
}
