/*
 * Bind hands the same Lua state to each wrapper's static Register, one after another. Once it
 * returns, every class listed here is reachable from Lua under the names its wrapper chose. It
 * keeps no state of its own.
 */
using System;

/// <summary>
/// Registers every *Wrap class into a Lua state. Base classes come before the classes that name
/// them as base (GameChannel before GameBegine, TalreNia and NoChannel).
/// </summary>
public static class LuaBinder
{
    public static void Bind(IntPtr L)
    {
        GameChannelWrap.Register(L);
        GameBegineWrap.Register(L);
        TalreNiaWrap.Register(L);
        NoChannelWrap.Register(L);
        // AppConstWrap and ByteBufferWrap both give System.Object as their base, so their place in
        // this list depends on no other wrapper here.
        AppConstWrap.Register(L);
        BloodBarControllerWrap.Register(L);
        BossWarnHelperWrap.Register(L);
        ByteBufferWrap.Register(L);
        DragHelperWrap.Register(L);
        EventDelegateWrap.Register(L);
        GestureWrap.Register(L);
        GridBasicItemWrap.Register(L);
        HelperWrap.Register(L);
        ImageCDHelperWrap.Register(L);
        InputFieldHelperWrap.Register(L);
        RaceRotateWrap.Register(L);
        RawImageEffectWrap.Register(L);
        RaycastHelperWrap.Register(L);
        RenderImageHelperWrap.Register(L);
        ResourceManagerWrap.Register(L);
        ShakingCardWrap.Register(L);
        ShakingScreenWrap.Register(L);
        ShowFPSWrap.Register(L);
        SiShenSkillWrap.Register(L);
        TalkingDataWrap.Register(L);
        TriggerHelperWrap.Register(L);
        SimpleFramework_Manager_LoadManagerWrap.Register(L);
        SimpleFramework_Manager_ModelManagerWrap.Register(L);
        SimpleFramework_Manager_SceneManagerWrap.Register(L);
        SimpleFramework_Manager_SkillManagerWrap.Register(L);
        SimpleFramework_Manager_UIManagerWrap.Register(L);
    }
}
