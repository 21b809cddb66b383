/*
 * Keeps a UI blood bar over a world object by projecting the target's "BloodPivot" child through
 * the main camera to the screen and back through the GUI camera. SetTarget records the pivot and
 * scene ID, and Init gives the fill image its own material for SetHitEffect. Update moves the bar
 * only while updatePosition is raised, as DoUpdate does.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodBarController : MonoBehaviour {
    GameObject target = null;

    public bool updatePosition = false;

    //立绘中的npc血条是静止的
    public bool isNpc = false;
    public int updateCount = 0;

    //立绘电影中的battleID
    public string sceneID = string.Empty;
    private string barSceneID = "1";    //立绘电影
    private Vector3 lastTargetPosition = new Vector3(0, 0, 0);

    private Camera mainCamera;
    private Camera uiCamera;

    Material mBloodColor ;

    public void SetTarget(GameObject tar) {
        target = Helper.FindChild(tar, "BloodPivot");
        var sceneManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.SceneManager>("SceneManager");
        sceneID = sceneManager.currentSceneID;
    }
    // Use this for initialization
    public void Init() {
        GameObject imgBlood = Helper.FindChild(this.gameObject, "imgBlood");
        if (imgBlood != null) {
            Image BloodColor = Helper.FindChild(imgBlood.gameObject, "BloodColor").GetComponent<Image>();
            // A new material for each bar, so tinting one bar leaves the others alone.
            mBloodColor = new Material(Shader.Find("UI/BloodBar"));

            mBloodColor.SetColor("_FixColor", new Color(0, 0, 0));
            BloodColor.material = mBloodColor;

        }
    }

    /// <summary>
    /// Writes one value to all three channels: 0.5 gives (0.5, 0.5, 0.5), and 0 restores the colour
    /// Init set; Init must have found imgBlood first.
    /// </summary>
    public void SetHitEffect(float fixColor) {

        mBloodColor.SetColor("_FixColor", new Color(fixColor, fixColor, fixColor));

    }

    /// <summary>
    /// Raises the flag only around this direct call, so the bar moves now and later frames leave it
    /// in place.
    /// </summary>
    public void DoUpdate() {
        updatePosition = true;
        Update();
        updatePosition = false;
    }

    void Update() {
        // In this scene the moved check is skipped; an NPC bar is placed once, on its first frame,
        // and then left still.
        if (sceneID == barSceneID) {
            if (updatePosition) {
                transform.position = GetUIPosition();

            }
            else if (isNpc && updateCount == 0) {
                transform.position = GetUIPosition();
                updateCount++;
            }
            return;
        }
        if (lastTargetPosition == target.transform.position)
            return;
        if (updatePosition) {
            lastTargetPosition = target.transform.position;
            transform.position = GetUIPosition();
        }
    }

    Vector3 GetUIPosition() {
        if (target != null) {
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
                uiCamera = GameObject.FindGameObjectWithTag("GuiCamera").GetComponent<Camera>();
                
            }

            // The screen point keeps the depth in front of the main camera, which the GUI camera
            // uses as its distance; z is then zeroed.
            Vector3 screenPosition = mainCamera.WorldToScreenPoint(target.transform.position);

            Vector3 uiPosition = uiCamera.ScreenToWorldPoint(screenPosition);
            uiPosition.z = 0f;
            return uiPosition;
        }
        else {
            return new Vector3(0, 0, 0);
        }
    }
}
