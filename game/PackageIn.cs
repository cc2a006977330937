/// <summary>
/// A received frame: its command and payload.
/// </summary>
public class PackageIn
{
    public int cmd;
    public byte[] data;
}
