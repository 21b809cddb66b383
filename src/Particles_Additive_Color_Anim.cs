/*
 * Animates the _TintColor of this object's material over time. Every frame, each enabled channel
 * is replaced by its curve evaluated at the seconds elapsed since Start, while the other channels
 * keep the values read in Awake.
 */
using UnityEngine;

	public class Particles_Additive_Color_Anim : MonoBehaviour 
	{
		[SerializeField]
		protected bool _changColorR;
		[SerializeField]
		protected AnimationCurve _curveColorR;
		
		[SerializeField]
		protected bool _changColorG;
		[SerializeField]
		protected AnimationCurve _curveColorG;
		
		[SerializeField]
		protected bool _changColorB;
		[SerializeField]
		protected AnimationCurve _curveColorB;
		
		[SerializeField]
		protected bool _changColorA;
		[SerializeField]
		protected AnimationCurve _curveColorA;
		
		protected float _startTimePoint;
		
		protected Material _material;
		protected Color _color;
		
		
		void Awake()
		{
			// The renderer's own copy of its material, so these colour changes reach only this effect.
			_material=GetMaterial(GetComponent<Renderer>());
			
			// These are the starting values for channels that no curve drives.
			_color=_material.GetColor("_TintColor");
		}
		
		void Start () 
		{
			_startTimePoint=Time.time;
		}
		
		void Update()
		{
			// The time is scaled game time counted from Start, so a curve key at 1 applies one
			// second after the effect starts.
			float dtTime=Time.time-_startTimePoint;
			
			if(_changColorR && null!=_curveColorR)
			{
				_color.r=_curveColorR.Evaluate(dtTime);
			}
			
			if(_changColorG && null!=_curveColorG)
			{
				_color.g=_curveColorG.Evaluate(dtTime);
			}
			
			if(_changColorB && null!=_curveColorB)
			{
				_color.b=_curveColorB.Evaluate(dtTime);
			}
			
			if(_changColorA && null!=_curveColorA)
			{
				_color.a=_curveColorA.Evaluate(dtTime);
			}
			
			_material.SetColor("_TintColor", _color);
		}
		
		protected Material GetMaterial(Renderer renderer)
		{
			return renderer.material;
		}
	}
