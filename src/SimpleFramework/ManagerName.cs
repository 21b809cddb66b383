/*
 * Gives each manager a constant string name in one class, so callers share the same spelling.
 */
namespace SimpleFramework
{
    public class ManagerName
    {
        public const string Lua = "LuaScriptMgr";
        /// <summary>
        /// Same text as the GameObject name that InitGameManager in GlobalGenerator creates.
        /// </summary>
        public const string Game = "GameManager";
        public const string Timer = "TimeManager";
        public const string Network = "NetworkManager";
        public const string Resource = "ResManager";
        /// <summary>
        /// Matches the name of the ThreadManager component class that GlobalGenerator adds to its
        /// own GameObject.
        /// </summary>
        public const string Thread = "ThreadManager";
        public const string Scene = "SceneManager";
        public const string Panel = "PanelManager";
        public const string Music =  "MusicManager";
        public const string Model = "ModelManager";
        public const string UI="UIManager";
		public const string Load = "LoadManager";
        public const string Skill = "SkillManager"; 
    }
}
