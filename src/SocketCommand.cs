/*
 * Passes an arrived socket packet, carried as a KeyValuePair<int, ByteBuffer> message body, to
 * Util.CallMethod with "Network" and "OnSocket".
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleFramework;

public class SocketCommand : ControllerCommand
{
    //用于处理socket远端发送数据数据达到之后的处理
    public SocketCommand() { }

    public override void Execute(IMessage message)
    {
        object data = message.Body;
        // Null bodies are dropped; a body of any other type throws at the cast below.
        if (data == null) return;
       
        KeyValuePair<int, ByteBuffer> buffer = (KeyValuePair<int, ByteBuffer>)data;
        Util.CallMethod("Network", "OnSocket", buffer.Key, buffer.Value);
    }
}
