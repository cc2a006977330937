public class TypeConvert
{
    /// <summary>
    /// The short in the first two bytes, big-endian when bigEndian is true.
    /// </summary>
    public static short getShort(byte[] bytes, bool bigEndian)
    {
        if (bigEndian)
        {
            return (short)((bytes[0] << 8) | bytes[1]);
        }
        return (short)((bytes[1] << 8) | bytes[0]);
    }
}
