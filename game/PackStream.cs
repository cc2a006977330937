using System.IO;

/// <summary>
/// The bytes of packets built for NetMgr.SendByte.
/// </summary>
public class PackStream : MemoryStream
{
    public void Reset()
    {
        SetLength(0);
    }
}
