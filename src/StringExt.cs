/*
 * Byte arrays to upper-case hex text and back, two digits per byte.
 */
using System;

public static class StringExt
{
    public static string ByteArrayToHexString(byte[] bytes)
    {
        return Convert.ToHexString(bytes);
    }

    public static byte[] HexStringToByteArray(string hex)
    {
        return Convert.FromHexString(hex);
    }
}
