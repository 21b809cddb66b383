using UnityEngine;
using SimpleFramework;
using SimpleFramework.Manager;

/// <summary>
/// Starts the framework once the resources are in place: routes socket messages to
/// SocketCommand, registers the managers under ManagerName's names and starts ClientMainLua.
/// </summary>
public class StartUpCommand : ControllerCommand
{
    public override void Execute(IMessage message)
    {
        AppFacade facade = AppFacade.Instance;
        Application.targetFrameRate = AppConst.GameFrameRate;
        facade.RegisterCommand(NotiConst.DISPATCH_MESSAGE, typeof(SocketCommand));

        // Order matters: each component's Awake runs inside AddManager, and GameManager's Awake
        // starts Lua, the network scripts and the asset bundles, so it comes last.
        facade.AddManager(ManagerName.Lua, new LuaScriptMgr());
        facade.AddManager<ThreadManager>(ManagerName.Thread);
        facade.AddManager<ResourceManager>(ManagerName.Resource);
        facade.AddManager<NetworkManager>(ManagerName.Network);
        facade.AddManager<LoadManager>(ManagerName.Load);
        facade.AddManager<MusicManager>(ManagerName.Music);
        facade.AddManager<ModelManager>(ManagerName.Model);
        facade.AddManager<SkillManager>(ManagerName.Skill);
        facade.AddManager<UIManager>(ManagerName.UI);
        facade.AddManager<PanelManager>(ManagerName.Panel);
        facade.AddManager<SceneManager>(ManagerName.Scene);
        facade.AddManager<GameManager>(ManagerName.Game);

        // ClientMainLua runs the Lua entry script (Entry/ClientMain) from its Start.
        GameObject clientMain = new GameObject("ClientMain");
        Object.DontDestroyOnLoad(clientMain);
        clientMain.AddComponent<ClientMainLua>();
    }
}
