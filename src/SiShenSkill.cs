/*
 * Points the skill along a direction and plays it. The public overload turns the direction into a
 * signed yaw about y and rotates this object to it. It then passes the same angle to each direct
 * child's material as _TexRotation and plays that child's particle system.
 */
using UnityEngine;

public class SiShenSkill : MonoBehaviour {

    public void PlaySkill(Vector3 direction)
    {
        float angle = Vector3.Angle(Vector3.forward, direction);
        Vector3 cross = Vector3.Cross(Vector3.forward, direction);
        // A positive cross y means the direction lies to the right of forward; for example,
        // (1,0,1) gives +45.
        if (cross.y > 0)
        {
            transform.eulerAngles = new Vector3(0f, angle, 0f);
            PlaySkill(angle);
        }
        else
        {
            transform.eulerAngles = new Vector3(0f, -angle, 0f);
            PlaySkill(-angle);
        }
    }
    void PlaySkill(float angle)
    {
        for (int i = 0; i < gameObject.transform.childCount; i++ )
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            ParticleSystem ps = child.GetComponent<ParticleSystem>();
            Renderer rd = child.GetComponent<Renderer>();
            Material ma = rd.material;
            ma.SetFloat("_TexRotation", angle);
            ps.Play();
        }
    }
}
