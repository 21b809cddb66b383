-- UIGuidePanel: the tutorial view; C# tells it when a panel closes.
UIGuidePanel = {}

function UIGuidePanel.OnPanelClose()
    print("UIGuidePanel.OnPanelClose")
end
