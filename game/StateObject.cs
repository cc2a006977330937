using System.IO;
using System.Net.Sockets;

/// <summary>
/// The state of one receive: the socket, its manager, the read buffer and the bytes not yet parsed.
/// </summary>
public class StateObject
{
    public const int BufferSize = 256;

    public Socket WorkSocket;
    public NetMgr Manager;
    public byte[] Buffer = new byte[BufferSize];
    public MemoryStream MS = new MemoryStream();
}
