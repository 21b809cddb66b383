/*
 * While startUpdate is set, energy grows by speed per second each frame, is clamped to 0–10, and
 * the value goes to the Lua callback with false.
 */
using UnityEngine;
using LuaInterface;

public class UpdateEnergy : MonoBehaviour {

    public LuaFunction luaUpdateEnergy = null;
	public float Speed{set{ speed = value;}}
	public float currentEnergy;
	private float speed;
    public bool startUpdate;

	void Update ()
	{
        if (!startUpdate) {
            return;
        }
		currentEnergy += Time.deltaTime * speed;
		if (currentEnergy < 0) {
			currentEnergy = 0;
		}
		if (currentEnergy > 10)
        {
            currentEnergy = 10;
        }
        if (luaUpdateEnergy != null)
        {
			luaUpdateEnergy.Call(currentEnergy,false);
        }
	}
}
