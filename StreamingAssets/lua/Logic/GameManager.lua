-- GameManager: the Lua side of the C# GameManager (LuaBehaviour on the "GameManager" object).
GameManager = {}

-- The view scripts loaded from View/<name>Panel before OnInitOK.
function GameManager.LuaScriptPanel()
    return "UILogin", "UIArenaAward", "UIGuide"
end

function GameManager.OnInitOK()
    print("GameManager.OnInitOK")
end
