using UnityEngine;

public class MyObjRotate : MonoBehaviour {

	/// <summary>
	/// 控制特效的自旋转功能
	/// </summary>
	public float RotateSpeedY =0.0f;

	public float RotateSpeedZ=0.0f;

	public float RotateSpeedX = 90.0f;	
	public bool RotateLocal =true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (RotateLocal)
		{
			// Speeds are degrees per second on each axis. Self turns about the object's own axes,
			// World about the world axes.
			transform.Rotate(new Vector3(RotateSpeedX, RotateSpeedY,RotateSpeedZ) * Time.deltaTime, Space.Self);
		}
		else
		{
			transform.Rotate(new Vector3(RotateSpeedX, RotateSpeedY,RotateSpeedZ) * Time.deltaTime, Space.World);
		}
	}
}
