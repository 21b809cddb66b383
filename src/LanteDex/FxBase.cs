/*
 * Base component whose Reset does nothing and can be overridden.
 */
using UnityEngine;

namespace LanteDex
{
public class FxBase : MonoBehaviour {
	
	public virtual void Reset()
	{
	}
}
}
