/*
 * Sends payloads reliably over UDP to one server endpoint and passes incoming datagrams on to
 * NetworkManager. Each outgoing packet gets a three-hex-digit ack id and is stored in rtoTimes. A
 * 20 ms timer resends any entry not acked within 1.5 times the smoothed RTT, under a fresh id that
 * maps back to the original key. Incoming ack datagrams clear their entry and update the RTT;
 * other datagrams are acked back and forwarded with a length prefix. All state is static and
 * shared by every instance; the receive callback, the timer thread and the send calls serialize on
 * syncLock.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using SimpleFramework;
using SimpleFramework.Manager;

/// <summary>
/// UDP客户端
/// </summary>
public class UDPClient
{
    /// <summary>
    /// One unacknowledged packet. ackId is the id of its latest send, and the times are millisecond
    /// strings from OnGetMilTime. firstSendTime survives resends while endSendTime is renewed at
    /// each resend.
    /// </summary>
    public struct structRtoTime
    {
        public string ackId;
        public string firstSendTime;
        public byte[] sendData;
        public string endSendTime;
        public structRtoTime(string ackId, string firstSendTime,byte[] sendData, string endSendTime)
        {
            this.ackId = ackId;
            this.firstSendTime = firstSendTime;
            this.sendData = sendData;
            this.endSendTime = endSendTime;
        }
        /// <summary>
        /// Used for the user-id packet: sendData stays null, which tells OnCalLost to rebuild the
        /// '4' packet instead of resending a stored payload.
        /// </summary>
        public structRtoTime(string ackId, string firstSendTime, string endSendTime)
        {
            this.ackId = ackId;
            this.firstSendTime = firstSendTime;
            this.sendData = null;
            this.endSendTime = endSendTime;
        }
    }

    private static UdpClient client = null;
    private static IPEndPoint ipEndPoint;
    /// <summary>
    /// A received datagram whose first character equals this is treated as an ack, and OnSendAck
    /// prefixes every outgoing ack with it.
    /// </summary>
    private static string AckType = "1";
    private static int ackIdCount = 1;
    private static volatile SortedList<string, structRtoTime> rtoTimes = new SortedList<string, structRtoTime>();
    /// <summary>
    /// Maps the id the server echoes to the key in rtoTimes. On a first send both are the same;
    /// after a resend the new id points back to the original key.
    /// </summary>
    private static volatile SortedList<string, string> sourceAckIdMap = new SortedList<string, string>();
    /// <summary>
    /// Creation time per original key, which OnPopAckIdLife reads for the RTT sample.
    /// </summary>
    private static volatile SortedList<string, string> ackIdCreateTime = new SortedList<string, string>();
    /// <summary>
    /// Floor for aveRtt; with the starting 100 ms, a packet is first resent after 150 ms.
    /// </summary>
    private static int minAveRtt = 100;
    private static int aveRtt = 100;
    private static System.Object syncLock = new System.Object();
    /// <summary>
    /// Order matters: state is cleared before the timer can scan it, and client and ipEndPoint
    /// exist before the timer can resend or OnRead can receive.
    /// </summary>
    public UDPClient()
    {
        OnUDPInit();
        client = new UdpClient(0);   // bound to a free local port: .NET receives only on a bound socket
        ipEndPoint = new IPEndPoint(IPAddress.Parse(AppConst.UDPAddress), AppConst.UDPPort);
        OnInitLcp();
        OnRead();
    }

    /// <summary>
    /// 初始化UDP
    /// </summary>
    public void OnUDPInit()
    {
        lock (syncLock)
        {
            // Clearing under the lock keeps the timer from iterating the tables while they empty;
            // with the counter back at 1 the next id is "001".
            Close();
            ackIdCount = 1;
        }
    }

    /// <summary>
    /// Sends '4' + ack id + the user id parsed as an int, so a non-numeric id throws and leading
    /// zeros are dropped. The entry holds no payload, so a resend rebuilds the packet.
    /// </summary>
    public void OnSendUserid()
    {
        lock (syncLock)
        {
            String ackId = OnGetAckId();
            rtoTimes[ackId] = new structRtoTime(ackId, OnGetMilTime(), OnGetMilTime());
            sourceAckIdMap[ackId] = ackId;
            ackIdCreateTime[ackId] = OnGetMilTime();
            OnSessionSend(Encoding.Default.GetBytes("4" + ackId + int.Parse(AppConst.UserId)));
        }
    }

    /// <summary>
    /// 发送UDP初始化消息
    /// </summary>
    /// <param name="buffer"></param>
    public void SendInitMessage(ByteBuffer buffer)
    {
        ByteBuffer buff = new ByteBuffer(buffer.ToBytes());
        byte[] data = buff.ReadBytes();
        // The command is compared exactly as ASCII text; any other value only logs an error.
        string str = Encoding.ASCII.GetString(data);
        if (str == "battle_end")
        {
            OnUDPInit();
        }
        else if (str == "send_userid")
        {
            OnSendUserid();
        }
        else
        {
            Debuger.LogError("初始化udp失败!!!");
        }
        buffer.Close();
    }

    /// <summary>
    /// The payload is read from a copy and sent through OnSend, then the caller's buffer is closed,
    /// so it must not be reused afterwards.
    /// </summary>
    public void SendMessage(ByteBuffer buffer)
    {
        ByteBuffer buff = new ByteBuffer(buffer.ToBytes());
        byte[] data = buff.ReadBytes();
        OnSend(data);
        buffer.Close();
    }

    /// <summary>
    /// 发送UDP数据
    /// </summary>
    private void OnSessionSend(byte[] sendData)
    {
        // No callback is passed, so this returns at once without waiting for the send to complete.
        client.BeginSend(sendData, sendData.Length, ipEndPoint, null, null);
    }

    /// <summary>
    /// 读取udp消息
    /// </summary>
    private void OnRead()
    {
        // The finally block in OnReceiveCallback re-arms this after every completed receive,
        // keeping one receive outstanding at a time.
        client.BeginReceive(OnReceiveCallback, null);
    }

    /// <summary>
    /// 异步读取
    /// </summary>
    /// <param name="iar"></param>
    private void OnReceiveCallback(IAsyncResult iar)
    {
        try
        {
            lock (syncLock)
            {
                IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                byte[] recv = client.EndReceive(iar, ref remoteEndPoint);
                // Datagrams from any other address or port are dropped; finally still re-arms the
                // read.
                if (!remoteEndPoint.Equals(ipEndPoint))
                {
                    return;
                }
                // Header layout: character 0 is the type and characters 1–3 the ack id, so "101A"
                // acks 01A. A datagram under four characters makes Substring throw, and the catch
                // logs it.
                string recvData = Encoding.ASCII.GetString(recv);
                String recvType = recvData.Substring(0, 1);
                String recvAckId = recvData.Substring(1, 3);
                if (recvType == AckType)
                {
                    OnRecvAck(recvAckId);
                }
                else
                {
                    // Non-ack datagrams are acked first, then forwarded whole, header included.
                    OnRecvPack(recvAckId);
                    OnUDPRequestMsg(recv);
                }
            }
        }
        catch (Exception e)
        {
            Debuger.LogError("udp读取失败!!!" + e.ToString());
        }
        finally
        {
            lock (syncLock)
            {
                OnRead();
            }
        }
    }

    /// <summary>
    /// UDP 收到消息
    /// </summary>
    /// <param name="message"></param>
    private void OnUDPRequestMsg(byte[] message)
    {
        if (message != null && message.Length > 0)
        {
            int len = message.Length;
            // Prefixes the length as 4 bytes in machine byte order, so a 10-byte datagram becomes
            // a 14-byte buffer.
            byte[] lenArr = BitConverter.GetBytes(len);
            byte[] tempArr = CopyByte(lenArr, message);
            ByteBuffer buffer = new ByteBuffer(tempArr);

            NetworkManager.AddEvent(Protocal.BattleUDPMessage, buffer);
        }
    }

    private byte[] CopyByte(byte[] a, byte[] b)
    {
        byte[] r = new byte[a.Length + b.Length];
        a.CopyTo(r, 0);
        b.CopyTo(r, a.Length);
        return r;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        if (rtoTimes != null)
        {
            rtoTimes.Clear();
        }
        if (sourceAckIdMap != null)
        {
            sourceAckIdMap.Clear();
        }
        if (ackIdCreateTime != null)
        {
            ackIdCreateTime.Clear();
        }
    }

    /// <summary>
    /// ACK包处理
    /// </summary>
    /// <param name="ackId"></param>
    private void OnRecvAck(String ackId)
    {
        // Ids not in the map, such as a repeated ack, are ignored, and removing the entry means an
        // ack counts only once.
        if (sourceAckIdMap.ContainsKey(ackId))
        {
            String sourceAckId = sourceAckIdMap[ackId];
            sourceAckIdMap.Remove(ackId);
            if (rtoTimes.ContainsKey(sourceAckId))
            {
                structRtoTime entry = rtoTimes[sourceAckId];
                int rtt = (int)(Convert.ToDouble(OnGetMilTime()) - Convert.ToDouble(entry.firstSendTime));
                rtoTimes.Remove(sourceAckId);
            }
            // The sample is measured from the original creation time, so resends lengthen it.
            // Without a creation time it falls back to aveRtt, leaving the average about
            // unchanged.
            string rttNew = OnPopAckIdLife(sourceAckId);
            OnCalRto(rttNew);
        }
    }

    /// <summary>
    /// PACK包处理
    /// </summary>
    /// <param name="ackId"></param>
    private void OnRecvPack(String ackId)
    {
        OnSendAck(ackId);
    }

    /// <summary>
    /// 获取AckID
    /// </summary>
    /// <returns></returns>
    private String OnGetAckId()
    {
        // Three uppercase hex digits, e.g. 26 gives "01A", wrapping after FFF: the receive path
        // reads exactly three characters.
        String ackId = string.Format("{0:X3}", ackIdCount++ & 0xFFF);
        return ackId;
    }

    /// <summary>
    /// Returns the milliseconds elapsed since the key was created and forgets the key.
    /// </summary>
    private string OnPopAckIdLife(String ackId)
    {
        if (ackIdCreateTime.ContainsKey(ackId))
        {
            string time = ackIdCreateTime[ackId];
            string res = ((int)(Convert.ToDouble(OnGetMilTime()) - Convert.ToDouble(time))).ToString();
            ackIdCreateTime.Remove(ackId);
            return res;
        }
        return aveRtt.ToString();
    }

    /// <summary>
    /// 计算延迟
    /// </summary>
    /// <param name="rtt"></param>
    private void OnCalRto(string rtt)
    {
        // Example: aveRtt 100 with a 200 ms sample gives 60 + 80 = 140. A 50 ms sample gives 60 +
        // 20 = 80, which is raised to the 100 floor.
        double alpha = 0.6;
        aveRtt = (int)(aveRtt * alpha + int.Parse(rtt) * (1 - alpha));
        aveRtt = Math.Max(aveRtt, minAveRtt);
    }

    /// <summary>
    /// 丢包检测定时器
    /// </summary>
    static Timer timer;
    private void OnInitLcp()
    {
        // Elapsed fires on a thread-pool thread every 20 ms, which is why OnCalLost takes
        // syncLock.
        timer = new Timer(20);
        timer.Elapsed += new ElapsedEventHandler(OnCalLost);
        timer.AutoReset = true;
        timer.Enabled = true;
    }

    /// <summary>
    /// 计算丢包
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    private void OnCalLost(object source, ElapsedEventArgs e)
    {
        try
        {
            lock (syncLock)
            {
                // Iterates a snapshot, because the loop removes and re-adds rtoTimes entries.
                List<KeyValuePair<String, structRtoTime>> items = new List<KeyValuePair<String, structRtoTime>>(rtoTimes);
                foreach (KeyValuePair<String, structRtoTime> item in items)
                {
                    structRtoTime entry = item.Value;
                    // Example: with aveRtt 100, an entry is resent once 150 ms have passed since
                    // its last send. endSendTime is renewed, so any further resend waits another
                    // 150 ms.
                    if (Convert.ToDouble(OnGetMilTime()) - Convert.ToDouble(entry.endSendTime) > 1.5 * aveRtt)
                    {
                        // The original key stays the rtoTimes key while the fresh id is mapped
                        // back to it, so an ack for the resend clears the original entry.
                        String ackId = OnGetAckId();
                        rtoTimes.Remove(item.Key);
                        sourceAckIdMap.Remove(item.Key);
                        sourceAckIdMap[ackId] = item.Key;
                        if (entry.sendData == null || entry.sendData.Length == 0)
                        {
                            rtoTimes[item.Key] = new structRtoTime(ackId, entry.firstSendTime, OnGetMilTime());
                            OnSendPack(Encoding.Default.GetBytes("4" + ackId + int.Parse(AppConst.UserId)));
                        }
                        else
                        {
                            rtoTimes[item.Key] = new structRtoTime(ackId, entry.firstSendTime, entry.sendData, OnGetMilTime());
                            // Resend header: '2' + new id + original key, followed by the stored
                            // payload.
                            byte[] temp = CopyByte(Encoding.Default.GetBytes("2" + ackId + item.Key), entry.sendData);
                            OnSendPack(temp);
                        }
                    }
                }
            }
        }
        catch (Exception exception)
        {
            Debuger.LogError("解析rtoTimes失败！！" + exception.ToString());
        }
    }

    /// <summary>
    /// 发送数据包
    /// </summary>
    /// <param name="sendData"></param>
    private String OnSend(byte[] sendData)
    {
        // Shared with OnCalLost on the timer's thread, as in OnReceiveCallback.
        lock (syncLock)
        {
            String ackId = OnGetAckId();
            // On a first send the key and the stored ackId are the same id.
            rtoTimes[ackId] = new structRtoTime(ackId, OnGetMilTime(), sendData, OnGetMilTime());
            sourceAckIdMap[ackId] = ackId;
            ackIdCreateTime[ackId] = OnGetMilTime();
            // '3' + ack id + payload; id 001 with a 5-byte payload gives 9 bytes.
            byte[] temp = CopyByte(Encoding.Default.GetBytes("3" + ackId), sendData);
            OnSendPack(temp);
            return ackId;
        }
    }

    /// <summary>
    /// 发送PACK包
    /// </summary>
    /// <param name="sendData"></param>
    private void OnSendPack(byte[] sendData)
    {
        OnSessionSend(sendData);
    }

    /// <summary>
    /// 发送ACK包
    /// </summary>
    /// <param name="ackId"></param>
    private void OnSendAck(String ackId)
    {
        OnSessionSend(Encoding.Default.GetBytes(AckType + ackId));
    }

    /// <summary>
    /// 获取当前时间(毫秒)
    /// </summary>
    /// <returns></returns>
    public String OnGetMilTime()
    {
        return ((DateTime.Now.ToUniversalTime().Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerMillisecond).ToString();
    }
}
