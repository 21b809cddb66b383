/*
 * Moves several copies of a trail effect around the edge of a rectangle. Play keeps one chosen
 * style object, clones it up to the requested count and spaces the copies evenly along the path.
 * Update then advances each copy's progress, where 0 to 4 covers the four edges in turn, and
 * GetPos turns that progress into a local position with pulled-in corners.
 */
using UnityEngine;

namespace LanteDex{
public class FxQuadTrail : MonoBehaviour {

	#region 设置项
	[SerializeField]
	private GameObject[] _objStyleTrails;
	
	[SerializeField]
	[Range(0f, 0.5f)]
	private float _chamferRatio = 0.1f;
	#endregion
	
	#region 公共接口
	/// <summary>
	/// 播放光效
	/// </summary>
	public void Play(int num, float speed, Vector2 size, int style = 0)
	{
		if(num <= 0)
		{
			return;
		}
		_num = num;
		_speed = speed;
		_isPlaying = true;
		
		// 计算图形点
		_quadPoss = new Vector3[4];
		_quadPoss[0] = new Vector3(-0.5f * size.x, -0.5f * size.y, 0f);
		_quadPoss[1] = new Vector3( 0.5f * size.x, -0.5f * size.y, 0f);
		_quadPoss[2] = new Vector3( 0.5f * size.x,  0.5f * size.y, 0f);
		_quadPoss[3] = new Vector3(-0.5f * size.x,  0.5f * size.y, 0f);
		
		// GetTrail destroys every style object except the chosen one.
		GameObject objTrail = GetTrail(style);
		string objTrailName = objTrail.name;
		
		// 创建特效物体
		_objTrails = new GameObject[num];
		_objTrails[0] = objTrail;
		for(int i = 1; i < num; i ++)
		{
			_objTrails[i] = GameObject.Instantiate(objTrail) as GameObject;
			_objTrails[i].transform.parent = objTrail.transform.parent;
		}
		
		// 设置特效物体
		_progresss = new float[num];
		for(int i = 0; i < num; i ++)
		{
			// Copies are spread evenly over the 4-unit loop: with num 3 they start at 0, 1.33 and
			// 2.67.
			_progresss[i] = 4f * i / num;
			_objTrails[i].name = objTrailName + i.ToString("00");
			_objTrails[i].transform.localScale = Vector3.one;
			_objTrails[i].transform.localRotation = Quaternion.identity;
			_objTrails[i].transform.localPosition = GetPos(_progresss[i]);
			_objTrails[i].GetComponent<Renderer>().material.renderQueue += 100;
		}
	}
	#endregion
	
	#region 相关变量
	private int _num;
	private float _speed;
	private bool _isPlaying;
	
	private GameObject[] _objTrails;
	private Vector3[] _quadPoss;
	private float[] _progresss;
	#endregion
	
	#region 运行接口
	private void Update () {
		if(!_isPlaying)
		{
			return;
		}
		// 播放光效移动
		for(int i = 0; i < _num; i ++)
		{
			_progresss[i] += _speed * Time.deltaTime;
			// Both loops wrap progress back into 0 to 4 whatever the sign of speed, so a negative
			// speed runs the trail the other way.
			while(_progresss[i] > 4f)
			{
				_progresss[i] -= 4f;
			}
			while(_progresss[i] < 0f)
			{
				_progresss[i] += 4f;
			}
			
			_objTrails[i].transform.localPosition = GetPos(_progresss[i]);
		}
	}
	#endregion
	
	#region 逻辑函数
	/// <summary>
	/// 获得当前路径上的点坐标
	/// </summary>
	private Vector3 GetPos(float progress)
	{
		Vector3 pos = Vector3.zero;
		
		int pi = (int)(progress);
		// A progress of exactly 4 gets past the wrap in Update, so it is mapped back onto the
		// first corner.
		if(pi == 4)
		{
			pi = 0;
			progress -= 4f;
		}
		int pj = pi + 1;
		if(pj == 4)
		{
			pj = 0;
		}
		
		float ratio = progress - pi;
		// This is a linear blend from corner pi to the next corner; progress 1.25 gives 75% of
		// corner 1 plus 25% of corner 2.
		pos = (1f - ratio) * _quadPoss[pi] + ratio * _quadPoss[pj];
		
		// 平滑插值圆滑化
		if(ratio < _chamferRatio)
		{
			// Within _chamferRatio of a corner the point is pulled toward the centre. With 0.1,
			// the scale is 0.9 at a corner and rises to 1 at ratio 0.1, and the end of each edge
			// reaches 0.9 too, so neighbouring edges meet.
			pos *= (1f - _chamferRatio + ratio);
		}
		else if(ratio > (1f - _chamferRatio))
		{
			pos *= (2f - _chamferRatio - ratio);
		}
		
		return pos;
	}
	
	private GameObject GetTrail(int style)
	{
		int num = _objStyleTrails.Length;
		
		// Negative styles wrap as well: with 3 styles, -1 % 3 is -1, which becomes 2.
		style = style % num;
		if(style < 0)
		{
			style += num;
		}
		
		for(int i = 0; i < num; i ++)
		{
			if(i != style)
			{
				GameObject.Destroy(_objStyleTrails[i]);
			}
		}
		
		_objStyleTrails[style].SetActive(true);
		
		return _objStyleTrails[style];
	}
	#endregion

}
}
