/*
 * Binds one Lua callback to a Unity Button and one to a Toggle, playing a click sound before
 * calling into Lua. Each instance keeps a single button callback, toggle callback and extra
 * argument. The argument is shared, so the later Add call's value applies to both. A static guide
 * name, shared by all instances, limits button clicks to one named button while it is set;
 * ClearButtonList lifts that limit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LuaInterface;
using SimpleFramework;
using SimpleFramework.Manager;
public class EventDelegate
{
    public string AudioName
    {
        set
        {
            audioName = value;
        }
    }

    private string audioName = "Audio_Button_Common";

    public static void ClearButtonList()
    {
        guideButtonName = string.Empty;
    }

    public static void SetGuideButton(string btnName)
    {
        guideButtonName = btnName;
    }

    private static string guideButtonName = string.Empty;
    /// <summary>
    /// 新手引导使用普通按钮绑定
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="buttonClick"></param>
    public void AddButtonListener(Button btn, LuaFunction buttonClick)
    {
        AddButtonListener(btn, buttonClick, -1);
    }

    /// <summary>
    /// 新手引导使用普通按钮绑定
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="onButtonClick"></param>
    public void AddButtonListener(Button btn, LuaFunction onButtonClick, int args)
    {
        // Earlier listeners on this button are dropped, so a click reaches only this instance's
        // handler.
        btn.onClick.RemoveAllListeners();
        this.onButtonClick = onButtonClick;
        // OnButtonClick compares this GameObject name against the guide name.
        this.onButtonClick.name = btn.gameObject.name;
        this.args = args;
        btn.onClick.AddListener(OnButtonClick);
    }

    private LuaFunction onButtonClick;
    private LuaFunction onToggleClick;

    private int args = -1;

    /// <summary>
    /// 绑定toggle回调
    /// </summary>
    /// <param name="toggle"></param>
    /// <param name="onToggleClick"></param>
    public void AddToggleListener(Toggle toggle, LuaFunction onToggleClick)
    {
        AddToggleListener(toggle, onToggleClick, -1);
    }

    public void AddToggleListener(Toggle toggle, LuaFunction onToggleClick, int args)
    {
        toggle.onValueChanged.RemoveAllListeners();
        this.onToggleClick = onToggleClick;
        this.args = args;
        toggle.onValueChanged.AddListener(OnToggleClick);
    }

    private void OnToggleClick(bool value)
    {
        if (onToggleClick != null)
        {
            MusicManager musicManager = AppFacade.Instance.GetManager<MusicManager>("MusicManager");
            Audio audio = musicManager.CreateAudio(audioName);
            audio.playAudio = musicManager.playAudio;
            audio.Play();

            // -1 marks "no argument", so a bound value of -1 calls Lua with only the toggle state.
            if (args != -1)
            {
                onToggleClick.Call(value, args);
            }
            else
            {
                onToggleClick.Call(value);
            }
        }
    }

    private void OnButtonClick()
    {
        if (onButtonClick != null)
        {
            // With the guide name set to, say, btnStart, a click on any other button returns here
            // with no sound and no Lua call; an empty name lets every button through.
            if (guideButtonName != string.Empty && onButtonClick.name != guideButtonName)
            {
                return;
            }
            MusicManager musicManager = AppFacade.Instance.GetManager<MusicManager>("MusicManager");
            musicManager.PlayAudio(audioName);

            if (args != -1)
            {
                onButtonClick.Call(args);
            }
            else
            {
                onButtonClick.Call();
            }
        }
    }
}
