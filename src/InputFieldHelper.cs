/*
 * Forwards each text change of this object's InputField to a Lua function, without the text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LuaInterface;



public class InputFieldHelper : MonoBehaviour
{
    public LuaFunction luaOnValueChanged;

    public void AddCallBack()
    {
        InputField inputField = this.gameObject.GetComponent<InputField>();
        // Each call adds another listener, so repeated calls invoke Lua repeatedly.
        inputField.onValueChanged.AddListener((string str) =>
        {
            OnValueChanged();
        });
    }

    public void OnValueChanged()
    {
        if (luaOnValueChanged != null)
        {
            luaOnValueChanged.Call();
        }
    }
}
