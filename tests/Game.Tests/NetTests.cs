/*
 * Drives NetMgr against real loopback sockets, and through reflection against its private receive
 * handler and handle queue, to check framing, listener dispatch, connect and send failures, and
 * TickMgr's update lists. Each NetMgr is read after a TickMgr is initialised on a new MainObject.
 * Got records received frames into the shared got list as "cmd:payload". A frame is a two-byte
 * big-endian length, then three bytes holding the command, then the payload. The length counts the
 * command bytes, so {0,4,0,0,7,97} is command 7 carrying "a".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LuaInterface;
using UnityEngine;
using Xunit;

public class NetTests : GameTest
{
	readonly List<string> got = new List<string>();

	/// <summary>
	/// Each Update is recorded as tag, count, a comma and deltaTime in the shared calls list; the
	/// listener test only uses it as a handler object to register.
	/// </summary>
	class Tick : ITick, IRenderTick, ISocketHandler
	{
		public List<string> calls;
		public string tag;
		public void Update(int count, float deltaTime) { calls.Add(tag + count + "," + deltaTime); }
	}

	static NetMgr Net()
	{
		new GameObject("MainObject").AddComponent<TickMgr>().Init();
		return NetMgr.Inst;
	}

	static object Field(NetMgr net, string name)
	{
		return typeof(NetMgr).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
	}

	/// <summary>
	/// Port 0 makes the OS pick a free port, and stopping the listener at once leaves that port
	/// with nothing listening.
	/// </summary>
	static int ClosedPort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		listener.Stop();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	void Got(int cmd, LuaByteBuffer bytes)
	{
		got.Add(cmd + ":" + Encoding.ASCII.GetString(bytes.buffer));
	}

	[Fact]
	public void ExchangesFramesWithTheAppServer()
	{
		StartServers();
		var net = Net();
		bool? ok = null;
		// The callback stores the connect result in ok, so null means it has not reported yet.
		net.ConnectAsync("127.0.0.1", 18081, r => ok = r);
		Assert.True(Run(() => ok != null) && ok.Value && net.Connected() && net.IsSocketConnected());
		foreach (int cmd in new[] { 7, 8, 9 }) net.AddListener(cmd, Got);
		var ps = new PackStream();
		// A ready-made frame for command 8 with payload "b", passed to SendByte as raw bytes
		// alongside the two frames that Send builds.
		ps.Write(new byte[] { 0, 4, 0, 0, 8, (byte)'b' });
		net.Send(7, Encoding.ASCII.GetBytes("a"));
		net.SendByte(ps);
		net.Send(9, Encoding.ASCII.GetBytes("cc"));
		Assert.True(Run(() => got.Count == 3));
		// The three replies must arrive in send order, each decoded by Got.
		Assert.Equal(new[] { "7:a", "8:b", "9:cc" }, got);
		net.Close();
		Assert.False(net.Connected());
		net.Release();
		// After Release, NetMgr.Inst is a different object.
		Assert.NotSame(net, NetMgr.Inst);
	}

	[Fact]
	public void ConnectFailsWhenNothingListens()
	{
		StartServers();
		var net = Net();
		int port = ClosedPort();
		bool? ok = null;
		net.ConnectAsync("127.0.0.1", port, r => ok = r);
		Assert.True(Run(() => ok != null));
		Assert.False(ok.Value || net.Connected());
		// A failed connect does not block a later one to the live server, and a failed connect
		// after that leaves the manager disconnected.
		Assert.True(net.Connect("127.0.0.1", 18081) && net.Connected());
		Assert.False(net.Connect("127.0.0.1", port) || net.Connected());
		// The failure message is only logged once a frame runs.
		Assert.Contains("链接异常，请重试", Logged(Engine.Frame));
	}

	[Fact]
	public void FramesReachTheirHandlersHoweverTheyArrive()
	{
		var net = Net();
		var state = new StateObject { Manager = net };
		var handle = typeof(NetMgr).GetMethod("handleReceive", BindingFlags.NonPublic | BindingFlags.Instance);
		// Appends the bytes to the state's buffer and runs handleReceive once, as if one socket
		// read had delivered them.
		Action<byte[]> read = b => { state.MS.Write(b, 0, b.Length); handle.Invoke(net, new object[] { state }); };
		net.AddListener(7, Got);
		read(new byte[] { 0, 4, 0, 0, 7, 97 });
		// The frame {0,5,0,0,7,104,105} is split over four reads; nothing is dispatched until all
		// five counted bytes are buffered, and then "7:hi" arrives.
		read(new byte[] { 0 });
		read(new byte[] { 5, 0, 0, 7 });
		read(new byte[] { 104 });
		read(new byte[] { 105 });
		// One read holding an empty frame for 7, a whole "b" frame and the first two bytes of the
		// next frame, which the following read completes as "c".
		read(new byte[] { 0, 3, 0, 0, 7, 0, 4, 0, 0, 7, 98, 0, 4 });
		read(new byte[] { 0, 0, 7, 99 });
		// Command 6 has no listener, so it is logged and dropped.
		read(new byte[] { 0, 4, 0, 0, 6, 120 });
		// A length of 2 is shorter than the command bytes, and the data buffered after it is
		// thrown away, so the "z" frame in this read never reaches Got while the next read's "d"
		// does.
		read(new byte[] { 0, 2, 0, 0, 7, 0, 4, 0, 0, 7, 122 });
		read(new byte[] { 0, 4, 0, 0, 7, 100 });
		string log = Logged(Engine.Frame);
		Assert.Equal(new[] { "7:a", "7:hi", "7:", "7:b", "7:c", "7:d" }, got);
		Assert.Contains("收到没有注册处理函数的消息6", log);
	}

	[Fact]
	public void ListenersAddRemoveAndRegister()
	{
		var net = Net();
		// Frames are queued straight onto the private queue so dispatch can be tested without a
		// socket; Frames(1) runs one dispatch.
		var queue = (Queue<PackageIn>)Field(net, "mHandleQueue");
		Action arrive = () => queue.Enqueue(new PackageIn { cmd = 5, data = new byte[0] });
		Action<int, LuaByteBuffer> other = (cmd, b) => got.Add("other");
		net.AddListener(5, Got);
		net.AddListener(5, other);
		arrive();
		Frames(1);
		net.RemoveListener(5, Got);
		arrive();
		Frames(1);
		// Both listeners on command 5 run in the order added, and removing Got leaves only the
		// other.
		Assert.Equal(new[] { "5:", "other", "other" }, got);
		net.RemoveListener(5, other);
		arrive();
		Assert.Contains("收到没有注册处理函数的消息5", Logged(Engine.Frame));
		net.RegisterListener(5, new Tick());
		// RegisterListener keeps one handler per command and warns on a second one; after
		// UnRegisterListener the command registers again with nothing logged.
		Assert.Contains("Warning 5 Already Registed !", Logged(() => net.RegisterListener(5, new Tick())));
		net.UnRegisterListener(5);
		Assert.Equal("", Logged(() => net.RegisterListener(5, new Tick())));
	}

	[Fact]
	public void StopsReadingWhenTheServerCloses()
	{
		var net = Net();
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Assert.True(net.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
		listener.AcceptSocket().Close();
		listener.Stop();
		Assert.True(Run(() => !net.IsSocketConnected()));
		Thread.Sleep(100);
		// A receive still pending or running fails, and logs, once the socket is gone.
		Assert.Equal("", Logged(() => { ((Socket)Field(net, "mSocket")).Close(); Thread.Sleep(100); }));
	}

	[Fact]
	public void AFailedSendLetsLaterSendsGoOut()
	{
		StartServers();
		var net = Net();
		var listener = new TcpListener(IPAddress.Loopback, 0);
		// A small receive buffer on a peer that never reads fills up quickly, so a send is left in
		// progress.
		listener.Server.ReceiveBufferSize = 4096;
		listener.Start();
		Assert.True(net.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
		var peer = listener.AcceptSocket();
		// The peer reads nothing, so a send is left waiting; the next is queued behind it.
		for (int i = 0; i < 1000 && !(bool)Field(net, "isInSend"); i++) net.Send(7, new byte[7000]);
		Assert.True((bool)Field(net, "isInSend"));
		net.Send(8, new byte[1]);
		((Socket)Field(net, "mSocket")).Close();
		// The frames let NetMgr handle the send that fails on the closed socket.
		Frames(5);
		peer.Close();
		listener.Stop();
		Assert.True(net.Connect("127.0.0.1", 18081));
		net.AddListener(9, Got);
		net.Send(9, Encoding.ASCII.GetBytes("c"));
		// The send to the live server must still go out, so the failed send did not leave sending
		// blocked.
		Assert.True(Run(() => got.Count == 1, 300));
	}

	[Fact]
	public void TickMgrFeedsItsThreeLists()
	{
		var calls = new List<string>();
		var tick = new Tick { calls = calls, tag = "F" };
		var render = new Tick { calls = calls, tag = "R" };
		var late = new Tick { calls = calls, tag = "L" };
		var mgr = TickMgr.Inst;
		mgr.AddTick(tick);
		mgr.AddRenderTick(render);
		mgr.AddLateUpdate(late);
		mgr.AddLateUpdate(late);
		// Contains looks only at the plain tick list, so the render tick is not found there.
		Assert.True(mgr.Contains(tick) && mgr.ContainsRenderTick(render) && !mgr.Contains(render));
		Frames(1);
		mgr.RemoveTick(tick);
		mgr.RemoveRenderTick(render);
		Assert.False(mgr.Contains(tick) || mgr.ContainsRenderTick(render));
		Frames(1);
		// After both frames, the record holds one plain call and one render call, each with delta
		// 0.02, and two entries for the late tick, which was added twice, each with delta 0.
		Assert.Equal(new[] { "F1,0.02", "R1,0.02", "L1,0", "L1,0" }, calls);
	}
}
