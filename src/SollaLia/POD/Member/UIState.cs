namespace SollaLia.POD.Member
{
    public enum UIState : int
    {
        /// <summary>
        /// Values are implicit, AllLogin = 0 through TELLALIABind = 6, so inserting a member renumbers
        /// every later one.
        /// </summary>
        AllLogin,

        TELLALIALogin, // 單獨 TELLALIA 登入

        TELLALIARegister, // 單獨 TELLALIA 註冊

        Switch, // 單獨切換

        SwitchAndBind, // 切換再 TELLALIA 綁定

        Bind,

        TELLALIABind, // 單獨 TELLALIABind
    }
}
