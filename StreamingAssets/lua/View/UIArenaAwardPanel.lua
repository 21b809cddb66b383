-- UIArenaAwardPanel: the arena award view; C# asks it to drop its render images on resume.
UIArenaAwardPanel = {}

function UIArenaAwardPanel.DestroyRenderImages()
    print("UIArenaAwardPanel.DestroyRenderImages")
end
