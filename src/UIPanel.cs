/// <summary>
/// Plain data record for a UI panel: its ids and integer settings.
/// </summary>
public class UIPanel {

    public string id { get; set; }  
    public string name { get; set; }
    public int type { get; set; }
    public int sceneHide { get; set; }
    public int openType { get; set; }
}
