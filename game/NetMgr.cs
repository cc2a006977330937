/*
 * Maintains a single TCP connection to a game server as a lazily created singleton, cuts incoming
 * bytes into command packets for registered Lua delegates, and batches outgoing packets. Receiving
 * runs on socket callback threads: ReceiveCallback appends bytes to the StateObject stream, and
 * handleReceive cuts complete frames and pushes them into mHandleQueue under its SyncRoot lock.
 * Update, registered in the constructor as a late-update tick, drains that queue, dispatches each
 * packet by command code, restarts sending when needed and logs pending connect error codes.
 * Sending goes from Send or SendByte through SendPackage to CoroutineSendRequest, which swaps two
 * queues and merges small packets before each BeginSend.
 */
using LuaInterface;
using System;
using System.IO;
using System.Collections;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

  public class NetMgr : ITick
  {
    private const int ALLOWED_MAX_PACKET_LEN = 8192;
    /// <summary>
    /// Serves both as the byte limit below which queued packets are merged in TryPackPacket and as
    /// the millisecond timeout that Connect waits on connectDone.
    /// </summary>
    private const int PACK_PACKAT_SIZE = 8000;
    private Socket mSocket;
    /// <summary>
    /// 0 means no pending error; 1 is a Connect timeout and 2 a ConnectCallback failure, kept until
    /// Update logs and clears it.
    /// </summary>
    private int errorCode = 0;
    private bool isConnect = false;
    private bool isInConnect = false;
    private static NetMgr _inst;
    /// <summary>
    /// Static, so it survives Close and a new instance; it counts packages taken into the current
    /// send coroutine that are not yet sent, and only Release resets it.
    /// </summary>
    private static int sendRequestCounter = 0;
    public static NetMgr Inst
    {
      get
      {
        if (_inst == null)
          _inst = new NetMgr();
        return _inst;
      }
    }
    IDictionary<int, ISocketHandler> callBacks = new Dictionary<int, ISocketHandler>();
    IDictionary<int, Action<int, LuaByteBuffer>> luaCallBacks = new Dictionary<int, Action<int, LuaByteBuffer>>();
    /// <summary>
    /// Filled from socket callback threads and emptied in Update, so every access locks its
    /// SyncRoot.
    /// </summary>
    Queue<PackageIn> mHandleQueue = new Queue<PackageIn>();
    /// <summary>
    /// sendQueue collects new packages while sendRequestQueue is the one CoroutineSendRequest
    /// drains; the coroutine swaps the two when it starts.
    /// </summary>
    Queue<PackageOut> sendQueue = new Queue<PackageOut>();
    ManualResetEvent connectDone = new ManualResetEvent(false);
    Queue<PackageOut> sendRequestQueue = new Queue<PackageOut>();
    /// <summary>
    /// True while a send coroutine is running, so SendPackage and Update start at most one at a
    /// time.
    /// </summary>
    bool isInSend = false;
    Coroutine sendCoroutine;


    public NetMgr() {
       TickMgr.Inst.AddLateUpdate(this);    
    }

    public bool ConnectAsync(string ip, int port,UnityAction<bool> callback)
    {
        // Returns false without starting anything while an earlier async connect is still in
        // progress.
        if (!isInConnect)
        {
            TickMgr.Inst.StartCoroutine(DoConnectAsync(ip, port,callback));
            return true;
        }
        return false;
    }

    IEnumerator DoConnectAsync(string ip, int port,UnityAction<bool> callback)
    {
        isInConnect = true;
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        mSocket = socket;
        IAsyncResult result = mSocket.BeginConnect(ip, port, null, null);
        // Polls the connect result once per frame instead of blocking.
        while(!result.IsCompleted)
        {
            yield return 0;
        }
        try
        {
            socket.EndConnect(result);
            socket.SendBufferSize = ALLOWED_MAX_PACKET_LEN;
            isConnect = true;
            Debug.Log("DoConnectAsync ok");
        }
        catch(Exception ex)
        {
            Debug.Log("DoConnectAsync exception:" + ex);
            isConnect = false;
        }
        // The callback gets the outcome in both branches; Receive then starts reading only if
        // Connected reports true.
        callback(isConnect);
        isInConnect = false;
        Receive();
    }

    public bool Connect(string ip, int port)
    {
      mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      if( mSocket != null && !mSocket.Connected )
      {
        try
        {
          // Reset before BeginConnect so a signal left from an earlier attempt cannot satisfy this
          // wait.
          connectDone.Reset();
          mSocket.BeginConnect(ip, port, new AsyncCallback(ConnectCallback), mSocket);      
          // Blocks the caller for up to 8000 milliseconds; ConnectCallback sets the event only on
          // success, so a failed connect also waits the full time.
          bool signal = connectDone.WaitOne(PACK_PACKAT_SIZE,false);
          mSocket.SendBufferSize = ALLOWED_MAX_PACKET_LEN;
          // Error code 1 is recorded only when the wait timed out and ConnectCallback did not mark
          // the connection; Update later logs it.
          if (!signal && !isConnect)
          {
              SetErrorCode(1);
              return false;
          }
          Receive();
        }
        catch (Exception e)
        {
          Debug.Log( "socket connect exception " + e + " Connected " + mSocket.Connected);
          return false;
        }
      }
      else
      {
        Debug.Log( "Warning Socket Connect Exception !");
        return false;
      }
      return true;
    }


    /// <summary>
    /// Runs on a socket thread when the connect finishes; isConnect is set first and reverted to
    /// false if EndConnect throws, in which case error code 2 is recorded and connectDone stays
    /// unset.
    /// </summary>
    private void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            isConnect = true;
            Socket client = (Socket) ar.AsyncState;      
            client.EndConnect(ar);
            connectDone.Set();
        }
        catch (Exception e)
        {
            isConnect = false;
            SetErrorCode(2);
            Debug.Log("ConnectCallback Exception !" + e);
        }
    }

    /// <summary>
    /// Keeps only the first error: a later code is ignored until Update resets errorCode to 0.
    /// </summary>
    void SetErrorCode(int errCode)
    {
        if(errorCode == 0)
        {
            errorCode = errCode;
        }
    }

    public void DisConnect()
    {

        if( mSocket != null && Connected() )
        {
            mSocket.Disconnect(false);
        }
    }

    /// <summary>
    /// Stops an active send coroutine, disconnects, and drops the singleton so the next Inst access
    /// builds a new NetMgr; queues and counters are left for Release.
    /// </summary>
    public void Close()
    {
        if (isInSend && sendCoroutine != null && TickMgr.Inst != null)
        {
            TickMgr.Inst.StopCoroutine(sendCoroutine);
            sendCoroutine = null;
        }
        DisConnect();
        _inst = null;
    }

    /// <summary>
    /// Resets connection and queue state, including the static send counter, but keeps registered
    /// listeners.
    /// </summary>
    public void Release()
    {
        mSocket = null;
        mHandleQueue.Clear();
        sendQueue.Clear();
        errorCode = 0;
        isInConnect = false;
        isConnect = false;
        sendRequestQueue.Clear();
        sendRequestCounter = 0;
        isInSend = false;
    }

    public void SetSocket(Socket socket)
    {
        mSocket = socket;
    }

    /// <summary>
    /// The first handler for a command code stays; a second registration only logs a warning.
    /// </summary>
    public void RegisterListener(int cmdCode, ISocketHandler handler)
    {
      if(!callBacks.ContainsKey(cmdCode))
          callBacks[cmdCode] = handler;
      else
        Debug.Log( "Warning " + cmdCode + " Already Registed !");
    }

    public void UnRegisterListener(int cmdCode)
    {
      if( callBacks.ContainsKey( cmdCode ) )
          callBacks.Remove(cmdCode);
    }
    /// <summary>
    /// Several Lua delegates can share one command code: they are combined into one multicast
    /// delegate and all run for each packet.
    /// </summary>
    public void AddListener(int cmdCode,Action<int,LuaByteBuffer> func)
    {
        if(luaCallBacks.ContainsKey(cmdCode))
        {
            luaCallBacks[cmdCode] += func;
        }
        else
        {
            luaCallBacks[cmdCode] = func;
        }
    }
    public void RemoveListener(int cmdCode, Action<int, LuaByteBuffer> func)
    {
        if(!luaCallBacks.ContainsKey(cmdCode))
        {
            return;
        }
        else
        {
            luaCallBacks[cmdCode] -= func;
            // Removing the last delegate leaves null, so the key is dropped and Update then treats
            // the code as unregistered.
            if(luaCallBacks[cmdCode] == null)
            {
                luaCallBacks.Remove(cmdCode);
            }
        }
    }
    #region notwork

    private void Receive()
    {
      if( Connected() )
      {
        try
        {
          // Each Receive creates a fresh StateObject; ReceiveCallback keeps reusing that same
          // object, so its stream carries partial frames across reads.
          StateObject state = new StateObject();
          state.WorkSocket = mSocket;
          state.Manager = this;
          mSocket.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None,
            new AsyncCallback(ReceiveCallback), state);
        }
        catch (System.Exception e)
        {
          Debug.Log( e.ToString() );
        }
      }
    }

    /// <summary>
    /// Static and run on a socket thread; it reaches the manager through state.Manager.
    /// </summary>
    private static void ReceiveCallback(IAsyncResult ar)
    {
      try
      {
        StateObject state = (StateObject) ar.AsyncState;
        Socket client = state.WorkSocket;

        int bytesRead = client.EndReceive(ar);
        // Only a read that got bytes re-arms the receive; a zero-byte read means the peer closed
        // the connection, so reading stops there.
        if( bytesRead > 0 )
        {
            // Bytes are appended at the stream's current position, which handleReceive leaves at
            // the end of any unparsed data.
            state.MS.Write(state.Buffer, 0, bytesRead);
            state.Manager.handleReceive(state);
            client.BeginReceive(state.Buffer, 0, StateObject.BufferSize, SocketFlags.None,
                new AsyncCallback(ReceiveCallback), state);
        }
      }
      catch (Exception e)
      {
        Debug.Log( e.ToString() );
      }
    }
    private void CopyStream(System.IO.Stream input, System.IO.Stream output)
    {
        byte[] buffer = new byte[2000];

        int len;

        while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
        {

            output.Write(buffer, 0, len);

        }

        output.Flush();
    }
        //处理接收到的数据
    private void handleReceive( StateObject state )
    {
        // Frame layout as read here: 2 length bytes, 1 skipped byte, 2 command bytes, then the
        // body. packetSize counts everything after the length field, so a frame takes packetSize +
        // 2 bytes and its body packetSize - 3. Example: packetSize 10 means a 12-byte frame with a
        // 7-byte body; with 20 bytes buffered, one packet is queued and the other 8 bytes are
        // copied into a new stream.
        MemoryStream ms;
        long totalLen = state.MS.Length;
        byte[] bufLen = new byte[2];
        byte[] cmdBuf = new byte[2];
        // Saved so the position can be put back at the end of the data when no complete frame
        // remains, letting the next Write append.
        long tempIndex = state.MS.Position;
        // Five bytes are the least that holds the length, the skipped byte and the command.
        while (totalLen >= 5) {
            ms = state.MS;
            //读取长度
            ms.Position = 0;
            ms.Read(bufLen, 0, bufLen.Length);
            //读取cmd
            ms.ReadByte();
            ms.Read(cmdBuf, 0, cmdBuf.Length);

            ushort packetSize = (ushort)TypeConvert.getShort(bufLen, true);
            ushort packetCmd = (ushort)TypeConvert.getShort(cmdBuf, true);
            // A length below 3 cannot cover the skipped byte and command, so the whole buffer is
            // discarded and parsing stops.
            if (packetSize < 3)
            {
                Debug.LogWarning("invalid packet length " + packetSize);
                state.MS = new MemoryStream();
                tempIndex = 0;
                break;
            }
            // Incomplete frame: the bytes stay for the next read.
            if(totalLen < packetSize + 2)
            {
                break;
            }
            byte[] contentBuf = new byte[packetSize-3];
            ms.Read(contentBuf, 0, packetSize-3);
            PackageIn packageIn = new PackageIn();
            packageIn.cmd = packetCmd;
            packageIn.data = contentBuf;
            lock (((ICollection)mHandleQueue).SyncRoot) {
                mHandleQueue.Enqueue(packageIn);
            }

            totalLen = totalLen - 2- packetSize;
            if (totalLen > 0)
            {
                // Leftover bytes, which may start another frame, move to a new stream positioned
                // at their end; the loop then parses again from offset 0.
                int dLen = Convert.ToInt32(totalLen);
                byte[] leftData = new byte[dLen];
                ms.Read(leftData, 0, dLen);
                state.MS = new MemoryStream();
                state.MS.Write(leftData, 0, dLen);
                tempIndex = dLen;
            }
            else
            {
                state.MS = new MemoryStream();
                tempIndex = 0;
            }
        }
        state.MS.Position = tempIndex;
    }

    /// <summary>
    /// The lock is held only while dequeuing, so Lua handlers run without blocking the receive
    /// thread.
    /// </summary>
    public void Update(int count,float deltaTime)
    {
        PackageIn packageIn;
        while(true)
        {
            lock (((ICollection)mHandleQueue).SyncRoot)
            {
                if (mHandleQueue.Count <= 0)
                    break;
                packageIn = mHandleQueue.Dequeue();
            }

            int packetCmd = packageIn.cmd;
            byte[] data = packageIn.data;
            if (luaCallBacks.ContainsKey(packetCmd))
            {
                try
                {
                    // A throwing handler is logged and the loop goes on with the next packet.
                    luaCallBacks[packetCmd](packetCmd, new LuaByteBuffer(data));
                }
                catch (Exception e)
                {
                    Debug.LogWarning(packetCmd + " Socket Handle : " + e);
                }
            }
            else
            {
                Debug.LogWarning("收到没有注册处理函数的消息" + packetCmd);
            }

        }
        //有消息需要发送
        if (!isInSend && sendQueue.Count > 0)
        {
            isInSend = true;
            sendCoroutine = TickMgr.Inst.StartCoroutine(CoroutineSendRequest());
        }

        if(errorCode == 1)
        {
            errorCode = 0;
            Debug.Log("链接超时，请重试。(注意区分内、外网)");
        }
        if(errorCode == 2)
        {
            errorCode = 0;
            Debug.Log("链接异常，请重试");
        }
    }
    #endregion
    //合并数据包
    byte[] ByteAdd(byte[] pre, byte[] cur)
    {
        byte[] data = new byte[pre.Length + cur.Length];
        System.Array.Copy(pre, 0, data, 0, pre.Length);
        System.Array.Copy(cur, 0, data, pre.Length, cur.Length);
        return data;
    }
    //取数据包
    protected byte[] TryPackPacket()
    {
        // Takes the head package and appends following ones while the running total stays below
        // PACK_PACKAT_SIZE; a package that would reach it stays queued. Example: sizes 3000, 3000,
        // 3000 give one 6000-byte buffer, since adding the third makes 9000, and one package is
        // left. A single package over the limit is still returned alone.
        if(sendRequestQueue.Count == 0)
        {
            Debug.Log("在当前的调用环境下，不应该出现Queue为空的情况");
            return null;
        }
        if (sendRequestQueue.Count == 1)
        {
            return ( sendRequestQueue.Dequeue() ).dataByte;
        }
        bool finish = false;
        PackageOut head = sendRequestQueue.Dequeue();
        byte[] currentPacket = head.dataByte;
        int currentPacketLength = currentPacket.Length;
        while(finish == false)
        {
            head = sendRequestQueue.Peek();
            currentPacketLength += head.dataByte.Length;
            if(currentPacketLength < PACK_PACKAT_SIZE)
            {
                currentPacket = ByteAdd(currentPacket, head.dataByte);
                sendRequestQueue.Dequeue();
                if(sendRequestQueue.Count == 0)
                {
                    finish = true;
                }
            }
            else
            {
                finish = true;
            }
        }
        return currentPacket;
    }
    protected IEnumerator CoroutineSendRequest()
    {
        // After the swap the filled sendQueue is drained here while SendPackage adds to the other
        // queue; only the swapped-in count is added to the counter.
        Queue<PackageOut> queueTemp = sendQueue;
        sendQueue = sendRequestQueue;
        sendRequestQueue = queueTemp;
        sendRequestCounter = sendRequestCounter + sendRequestQueue.Count;
        while (true)
        {
            // The counter reaching 0 ends the coroutine; Update starts a new one if sendQueue
            // gained packages meanwhile.
            if( sendRequestCounter <= 0 )
            {
                isInSend = false;
                yield break;
            }
            // offSet turns the number of extra packages merged into one buffer into a negative
            // step, so with the decrement after sending the counter falls by every package taken.
            // Example: 3 queued and all merged gives offSet -(3 - 0 - 1) = -2, then the final
            // decrement makes 3.
            int beforeCount = sendRequestQueue.Count;
            byte[] currentPack = TryPackPacket();
            //当前帧未发送出去的
            int offSet = -1 * ( beforeCount - sendRequestQueue.Count - 1) ;
            //当前剩余待发送的包数量
            if (offSet != 0)
            {
                sendRequestCounter = sendRequestCounter + offSet;
            }
            //开始Begin Send 
            IAsyncResult result = null;
            try
            {
                // The completion lambda only calls EndSend and logs errors; completion is observed
                // through result.IsCompleted below.
                result = mSocket.BeginSend(currentPack, 0, currentPack.Length, SocketFlags.None, asyncRet => { try { ((Socket)asyncRet.AsyncState).EndSend(asyncRet); } catch (Exception e) { Debug.Log( e.ToString() ); } }, mSocket);
            }
            catch(Exception e)
            {
                Debug.LogWarning(e.Message +"\n"+e.StackTrace);
            }
            // Waits for each send to complete before packing the next, so only one send is
            // outstanding and order is preserved. A send that could not start is dropped.
            while (result != null && !result.IsCompleted)
            {
                yield return 0;
            }
            sendRequestCounter--;
        }
    }
    void SendPackage(PackageOut pkg)
    {
        sendQueue.Enqueue(pkg);
        if (!isInSend)
        {
            isInSend = true;
            sendCoroutine = TickMgr.Inst.StartCoroutine(CoroutineSendRequest());
        }
    }
    /// <summary>
    /// When not connected the PackStream is reset and its data dropped; otherwise its bytes become
    /// one package.
    /// </summary>
    public void SendByte(PackStream ps)
    {
        if (Connected())
        {
            byte[] dataByte = ps.ToArray();
            PackageOut pkg = new PackageOut();
            pkg.dataByte = dataByte;
            SendPackage(pkg);
        }
        else
        {
            ps.Reset();
        }
    }


    public void Send(short cmdCode, object proto)
    {
      if( Connected() )
      {
          PackageOut output = new PackageOut();
          output.cmd = cmdCode;
          output.data = proto ;
          SendPackage(output);
      }
    }

    private static void SendCallback(IAsyncResult ar)
    {
      try
      {
        Socket client = (Socket) ar.AsyncState;
        client.EndSend(ar);
      }
      catch (Exception e)
      {
        Debug.Log( e.ToString() );
      }    
    }


    /// <summary>
    /// When mSocket.Connected is false, IsSocketConnected also returns false after its poll, so the
    /// result follows mSocket.Connected.
    /// </summary>
    public  bool Connected()
    {
        if( mSocket == null )
        {
            return false;
        }
        if (mSocket.Connected == false)
        {
            //先去检查一下，可能是connect函数还没被调用
            return IsSocketConnected();
        }
        return mSocket != null && mSocket.Connected;
    }

    public bool IsSocketConnected()
    {
        if (mSocket == null)
        {
            return false;
        }
        // Poll waits up to 5000 microseconds; readable with no bytes available means the peer
        // closed, which is reported as not connected.
        bool part1 = mSocket.Poll(5000, SelectMode.SelectRead);  //判断连接状态
        bool part2 = (mSocket.Available == 0);
        if ((part1 && part2) || !mSocket.Connected)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

  }
