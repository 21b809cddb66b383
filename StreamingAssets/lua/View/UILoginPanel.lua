-- UILoginPanel: the login screen; UILoginCtrl.LoadLogin is called from C# on re-login.
UILoginPanel = {}
UILoginCtrl = {}

function UILoginCtrl.LoadLogin()
    print("UILoginCtrl.LoadLogin")
end
