-- Network: the game's socket events from C# (SocketCommand -> Network.OnSocket(code, ByteBuffer)).
Network = {}

function Network.Start()
    print("Network.Start")
end

function Network.Unload()
    print("Network.Unload")
end

function Network.OnSocket(code, buffer)
    print("Network.OnSocket " .. tostring(code))
end
