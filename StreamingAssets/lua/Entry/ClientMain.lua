-- Entry/ClientMain: the game's Lua entry, run by ClientMainLua once the managers are up.
print("ClientMain: game started")
