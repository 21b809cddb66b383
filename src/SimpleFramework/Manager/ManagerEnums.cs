namespace SimpleFramework.Manager
{
    /// <summary>
    /// A map's kind, as the int that SceneManager.AddMap is given. Only these three are battle
    /// maps; any other value is a map without battle (e.g. the lobby).
    /// </summary>
    public enum MapType
    {
        pvp = 1,
        pve = 2,
        singlepve = 3,
    }

    /// <summary>
    /// Resource kinds, matched by name against the first segment of an asset name
    /// ("Icon_..._bundle", "NPC_...") or a skill asset's type.
    /// </summary>
    public enum ResourceType
    {
        Icon,
        Audio,
        UI,
        NPC,
    }
}
