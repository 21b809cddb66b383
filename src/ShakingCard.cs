/*
 * Rocks the object about its Z axis between -shakeRange and +shakeRange degrees, at shakeSpeed
 * degrees per second, while ShakeEnable(true) is in effect.
 */
using UnityEngine;

public class ShakingCard : MonoBehaviour
{
    public float shakeRange = 1;
    public float shakeSpeed = 1;
    private bool shakeLeft = true;//初始设置为向右

    private bool startShake;
    private float rotationZ;

    public void Init(float shakeRange, float shakeSpeed)
    {
        this.shakeRange = shakeRange;
        this.shakeSpeed = shakeSpeed;
        // E.g. 350 becomes (530 % 360) - 180 = -10.
        rotationZ = (gameObject.transform.localEulerAngles.z + 180) % 360 - 180;   // degrees, -180 to 180
    }

    public void ShakeEnable(bool enable)
    {
        startShake = enable;
    }

    // Update is called once per frame
    void Update()
    {
        if (!startShake) { return; }
        // Once past a limit, the next frame snaps the angle to that limit and reverses without
        // applying a rotation; an angle that starts outside the range, like -10 with range 5,
        // jumps to +5 first.
        if (rotationZ <= shakeRange && rotationZ >= -shakeRange)
        {
            if (shakeLeft)
            {
                rotationZ += (shakeSpeed * Time.deltaTime);
            }
            else
            {
                rotationZ -= (shakeSpeed * Time.deltaTime);
            }
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,0, rotationZ));
        }
        else if (shakeLeft)
        {
            rotationZ = shakeRange;
            shakeLeft = false;
        }
        else                        //以下逆向变换
        {
            rotationZ = -shakeRange;
            shakeLeft = true;
        }
    }
}
