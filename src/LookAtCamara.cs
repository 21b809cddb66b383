/*
 * Each LateUpdate copies the camera's world rotation onto this object, optionally turned 180
 * degrees about y. The camera used is the assigned one, else the main camera, else a camera on a
 * parent.
 */
using UnityEngine;

	public class LookAtCamara:MonoBehaviour
	{
		[SerializeField]
		private Transform _TargetCamera;
		[SerializeField]
		private bool Lock=false;
		
		private Transform _mTrans;
		private Transform _transCamera;
		
		void Awake()
		{
			_mTrans=transform;
		}
		
		void Start ()
		{
			// 找到相机
			if((null!=_TargetCamera))
			{
				_transCamera=_TargetCamera;
			}
			else if(null!=Camera.main)
			{
				_transCamera=Camera.main.transform;
			}
			else
			{
				Camera parentCamera=GetComponentInParent<Camera>();
				if(null!=parentCamera)
				{
					_transCamera=parentCamera.transform;
				}
			}
		}
		
		void LateUpdate()
		{
			if(null==_transCamera)
			{
				return;
			}
			
			// 实时朝向相机
			Vector3 euler=_transCamera.eulerAngles;
			if(Lock)
			{
				euler.y+=-180f;
			}
			
			_mTrans.rotation=Quaternion.Euler(euler);
			
			// 确定缩放（当存在镜像时）
			float scale=1f;
			Transform trans=_mTrans;
			while(null!=trans)
			{
				scale*=trans.localScale.x;
				trans=trans.parent;
			}
			// A negative product of x scales up the hierarchy means the object is mirrored, so its
			// y and z angles are negated to compensate.
			if(scale<0)
			{
				Vector3 eulerState=_mTrans.localEulerAngles;
				eulerState.y*=-1f;
				eulerState.z*=-1f;
				_mTrans.localEulerAngles=eulerState;
			}
		}
		
		
	}
