/*
 * Implements the game channel without an external login service. Login takes an ID that persists
 * in player prefs and reports it at once through the base login callback. On first run that ID is
 * built from the device info. The other hooks are either empty or simply forward to the base
 * class.
 */
using SimpleFramework;
using UnityEngine;

public class NoChannel : GameChannel
{

    public override void Init()
    {
    }

    public override void Login()
    {
        // The stored ID is reused on later logins. It is replaced only while the saved value is
        // empty, so one device keeps one ID across sessions.
        string loginID = Helper.GetPlayerPrefsString("LoginID");
        // Example: on a first run the pref is empty, so the device info string becomes the ID and
        // is saved. On the next run that saved string is returned and the device is not queried
        // again.
        if (loginID == string.Empty)
        {
            loginID = Helper.GetDeviceInfo();
            Helper.SetPlayerPrefsString("LoginID", loginID);
        }
        // The result uses the key=value format that TalreNia also builds, with status=1 marking
        // success. Because Login calls the callback directly, the login finishes synchronously.
        LoginCallBack("status=1&uid=" + loginID + "&username=TempUserName");
    }

    public override void Logout()
    {

    }

    public override void CreateRole(string roleName)
    {
    }

    public override void LoadingStart()
    {

    }

    public override void LoadingOver()
    {

    }
    public override void UpdateAssetsOver()
    {

    }

    public override void SetLevel(int level)
    {

    }

    public override void Share()
    {
    }
    public override void SetRoleInfo(string roleID, string roleName, string level, string gold, string diamond, int gender)
    {
    }

    public override void OnChargeRequest(string productIndex, string productID, string roleID)
    {
    }

    public override void SwitchAccount()
    {
    }

    public override void OnReady()
    {
    }

    public override void OnUpdateVersion()
    {
    }

    public override void OnTutorialCompletion()
    {

    }

    public override void GoogleUnlockAchievement(int index)
    {

    }

    public override void GoogleShowAchievements()
    {

    }

    public override void GoogleShowLeaderboard()
    {

    }

    public override void OpenRoleView()
    {

    }

    public override void GoogleSubmitScore(int score)
    {

    }

    public override void IsGoogleGameServicesConnected()
    {
        base.IsGoogleGameServicesConnected();
    }

    #region CallBack
    public override void LoginCallBack(string result)
    {
        base.LoginCallBack(result);
    }

    public override void LogoutCallBack(string result)
    {
    }

    public override void SwitchAccountCallBack(string result)
    {
    }

    public override void ShowError(string result)
    {
    }

    public override void OnChargeCallBack()
    {
    }

    public virtual void OnShareCallBack(string result)
    {
    }

    public override void OnGoogleLoginCallBack(string result)
    {
        base.OnGoogleLoginCallBack(result);
    }

    #endregion

    #region Permission

    public override void GetRecordAudioPermission()
    {
        base.GetRecordAudioPermission();
    }

    #endregion
}
