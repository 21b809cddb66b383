/*
 * Slides this object sideways to follow the camera's turning. Each LateUpdate takes how much the y
 * component of the camera's local rotation quaternion changed since the last frame, multiplies it
 * by _DelteDrag and adds it to the local x position.
 */
using UnityEngine;

namespace LanteDex
{
public class FixUIRota : MonoBehaviour {

    [SerializeField]
    private Camera _CameraTarget;
    public float _DelteDrag;

	private Transform _mTrans;
    private float _lastY;
    private float _deltaY;
	
	private void Awake () {
		_mTrans = transform;
	}
	
	private void Start () {
        if(null != _CameraTarget)
            _lastY = _CameraTarget.transform.localRotation.y;
	}
	
	private void LateUpdate () {
		if(null == _CameraTarget)
		{
			return;
		}

        _deltaY = _CameraTarget.transform.localRotation.y - _lastY;

        _lastY = _CameraTarget.transform.localRotation.y;
        Reset();
	}
	
	private void Reset()
	{        
        _mTrans.localPosition = new Vector3(_mTrans.localPosition.x + _deltaY * _DelteDrag, _mTrans.localPosition.y, _mTrans.localPosition.z);

    }
}
}
