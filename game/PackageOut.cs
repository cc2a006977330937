/// <summary>
/// A frame to send. When dataByte is not set, it is built from cmd and data: a 2-byte length that
/// counts what follows it, one byte, the 2-byte cmd, then the payload; big-endian.
/// </summary>
public class PackageOut
{
    public short cmd;
    public object data;

    private byte[] _dataByte;

    public byte[] dataByte
    {
        get
        {
            if (_dataByte == null)
            {
                byte[] payload = data as byte[] ?? new byte[0];
                int length = payload.Length + 3;
                _dataByte = new byte[length + 2];
                _dataByte[0] = (byte)(length >> 8);
                _dataByte[1] = (byte)length;
                _dataByte[3] = (byte)(cmd >> 8);
                _dataByte[4] = (byte)cmd;
                payload.CopyTo(_dataByte, 5);
            }
            return _dataByte;
        }
        set
        {
            _dataByte = value;
        }
    }
}
