/*
 * Shows a reusable update prompt under the "@UIPanel" object and reports the player's choice
 * through the onUpdateWarnClick delegate. Init activates and re-parents the dialog, and InitPanel
 * fills it for the current warn type: WarnUpdate and WarnDownload show the yes and no buttons,
 * while UpdateFail shows only the single confirm button. Each click handler reports its choice and
 * then hides the dialog. updateBundleSize must be set before Init, because InitPanel formats it
 * into the text, and onUpdateWarnClick must be set before any click.
 */
using UnityEngine;
using SimpleFramework;
using UnityEngine.UI;

public class UIUpdateWarn : MonoBehaviour {

    public UpdateWarnType currentWarnType;

    public OnUpdateWarnClick onUpdateWarnClick;

    /// <summary>
    /// Read only by InitPanel for the WarnUpdate message, so a later change shows only after
    /// InitPanel runs again.
    /// </summary>
    public float updateBundleSize;
    private Button btnYes;
    private Button btnNo;
    private Button btnSure;
    private Text txtYes;
    private Text txtNo;
    private Text txtSure;

    private Text txtContent;
    private Text txtTitle;

    // Use this for initialization
    public void Init (UpdateWarnType warnType) {

        gameObject.SetActive(true);
        currentWarnType = warnType;

        GameObject panel = GameObject.Find("@UIPanel");
        // SetParent keeps the world transform by default, so local position and scale are reset
        // after it to centre the dialog at the panel's scale.
        gameObject.transform.SetParent(panel.transform);
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        InitPanel();


    }

    /// <summary>
    /// 更新warn的panel
    /// </summary>
    public void InitPanel()
    {
        // Found on the first prompt, while all are active: FindChild skips the buttons a prompt hides.
        if (btnYes == null)
        {
            btnYes = Helper.FindChild(gameObject, "btnYes").GetComponent<Button>();
            btnNo = Helper.FindChild(gameObject, "btnNot").GetComponent<Button>();
            btnSure = Helper.FindChild(gameObject, "btnOne").GetComponent<Button>();

            txtYes = Helper.FindChild(btnYes.gameObject, "txtYes").GetComponent<Text>();
            txtNo = Helper.FindChild(btnNo.gameObject, "txtNot").GetComponent<Text>();
            txtSure = Helper.FindChild(btnSure.gameObject, "txtOne").GetComponent<Text>();
            txtContent = Helper.FindChild(gameObject, "txtContent").GetComponent<Text>();
            txtTitle = Helper.FindChild(gameObject, "txtTitle").GetComponent<Text>();
        }
        // The dialog is reused: the previous prompt's listeners go, so a click is reported once.
        btnYes.onClick.RemoveAllListeners();
        btnNo.onClick.RemoveAllListeners();
        btnSure.onClick.RemoveAllListeners();

        // Each branch sets which buttons are active and all the visible texts; an unlisted warn
        // type changes nothing here and is left with no listeners, since they were removed above.
        if (currentWarnType == UpdateWarnType.WarnUpdate)
        {
            btnYes.gameObject.SetActive(true);
            btnNo.gameObject.SetActive(true);
            btnSure.gameObject.SetActive(false);
            txtYes.text = GlobalGenerator.loginTextInfo["90421"];
            txtNo.text = GlobalGenerator.loginTextInfo["90420"];
            // The bundle size is passed as the only argument to the localised format string.
            txtContent.text = string.Format(GlobalGenerator.loginTextInfo["90419"], updateBundleSize);
            txtTitle.text = GlobalGenerator.loginTextInfo["90418"];

            btnYes.onClick.AddListener(OnYesClick);
            btnNo.onClick.AddListener(OnNoClick);
        }
        else if (currentWarnType == UpdateWarnType.UpdateFail)
        {
            btnYes.gameObject.SetActive(false);
            btnNo.gameObject.SetActive(false);
            btnSure.gameObject.SetActive(true);

            txtTitle.text = GlobalGenerator.loginTextInfo["90423"];
            txtContent.text = GlobalGenerator.loginTextInfo["90424"];
            txtSure.text = GlobalGenerator.loginTextInfo["90425"];

            btnSure.onClick.AddListener(OnSureClick);
        }
        else if (currentWarnType == UpdateWarnType.WarnDownload)
        {
            btnYes.gameObject.SetActive(true);
            btnNo.gameObject.SetActive(true);
            btnSure.gameObject.SetActive(false);
            txtYes.text = GlobalGenerator.loginTextInfo["90152"];
            txtNo.text = GlobalGenerator.loginTextInfo["90151"];
            txtContent.text = GlobalGenerator.loginTextInfo["90150"];
            // Reuses the WarnUpdate title key.
            txtTitle.text = GlobalGenerator.loginTextInfo["90418"];

            btnYes.onClick.AddListener(OnYesClick);
            btnNo.onClick.AddListener(OnNoClick);
        }
    }

    public void OnYesClick()
    {
        // The delegate is invoked directly, so it must be set before the click; the dialog is
        // hidden only after it returns.
        onUpdateWarnClick(UpdateClickInfo.Yes);
        gameObject.SetActive(false);
    }

    public void OnNoClick()
    {
        onUpdateWarnClick(UpdateClickInfo.No);
        gameObject.SetActive(false);
    }

    public void OnSureClick()
    {
        onUpdateWarnClick(UpdateClickInfo.Sure);
        gameObject.SetActive(false);
    }
}
