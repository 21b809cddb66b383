/*
 * Turns the object about its local Y axis by a requested angle at speed degrees per second, then
 * calls a Lua callback unless ClearCallBack removed it.
 */
using UnityEngine;
using System.Collections;

public class RaceRotate : MonoBehaviour
{
    public LuaInterface.LuaFunction OnRotateOver;
    public float rotateAngle = 0;
    public float speed = 300;

    public void StartRotate(int angle)
    {
        rotateAngle = Mathf.Abs(angle);
        StartCoroutine(DoRotate(angle));
    }

    IEnumerator DoRotate(int angle)
    {
        // The sign of the angle sets the direction: an angle of -90 at speed 300 makes speed -300
        // and takes about 0.3 s.
        speed = Mathf.Abs(speed);
        if (angle < 0)
        {
            speed = -speed;
        }
        while (true)
        {
            this.gameObject.transform.localEulerAngles = new Vector3(0, this.gameObject.transform.localEulerAngles.y + Time.deltaTime * speed, 0);

            rotateAngle -= Mathf.Abs(Time.deltaTime * speed);

            // The check runs after a full frame step, so the turn can overshoot the angle by up to
            // one frame's rotation.
            if (rotateAngle < 0)
            {
                if (OnRotateOver != null)
                {
                    OnRotateOver.Call();
                }
                break;
            }

            yield return null;
        }
        yield return null;
    }

    public void ClearCallBack()
    {
        OnRotateOver = null;
    }
}
