/*
 * MonoBehaviour base whose Awake runs the virtual OnInit hook. Release logs an error, then
 * destroys the object.
 */
using UnityEngine;

public class SceneObject : MonoBehaviour 
{
    public ulong instanceID;
    void Awake()
    {
        OnInit();
    }

    protected virtual void OnInit()
    {
    }
    public virtual void Release()
    {
        if(gameObject != null)
        {
            Debuger.LogError("can't destroy a effect");
            Destroy(gameObject);
        }
    }
} 
