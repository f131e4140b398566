/*
 * Converts byte data in four ways: Deflate compression and decompression through in-memory
 * streams, Base64 text encoding, and packing uint arrays to and from little-endian bytes. Every
 * method is static and keeps no state, so calls can be chained freely, for example compressing and
 * then Base64-encoding the result.
 */
using System;
using System.Linq;

/// <summary>
/// 圧縮と解凍と文字列変換です
/// </summary>
class ByteCodec
{
    //圧縮
    public static byte[] Compress(byte[] data)
    {
        System.IO.MemoryStream memStream = new System.IO.MemoryStream();
        // The true argument keeps memStream open when the deflate stream closes. Closing defStream
        // first flushes the last compressed block, so ToArray must come after it or the output
        // would be cut short.
        System.IO.Compression.DeflateStream defStream = new System.IO.Compression.DeflateStream(
            memStream, System.IO.Compression.CompressionMode.Compress, true);
        defStream.Write(data, 0, data.Length);
        defStream.Close();
        byte[] arrRes = memStream.ToArray();
        memStream.Close();
        return arrRes;
    }

    //解凍
    public static byte[] Decompress(byte[] data)
    {
        System.IO.MemoryStream dest = new System.IO.MemoryStream(data);
        System.IO.MemoryStream decompressed = new System.IO.MemoryStream();

        System.IO.Compression.DeflateStream defStream = new System.IO.Compression.DeflateStream(
            dest, System.IO.Compression.CompressionMode.Decompress, true);
        // Reads the inflated data in 1024-byte chunks until Read returns 0, appending each chunk
        // to the output stream.
        byte[] buffer = new byte[0x400];
        int bytesRead;
        while ((bytesRead = defStream.Read(buffer, 0, buffer.Length)) != 0)
        {
            decompressed.Write(buffer, 0, bytesRead);
        }
        defStream.Close();

        byte[] retData = decompressed.ToArray();

        dest.Close();

        return retData;
    }

    //Base64に変換
    public static string ToBase64(byte[] data)
    {
        return System.Convert.ToBase64String(data);
    }

    //Base64からbyte配列に変換
    public static byte[] FromBase64(string base64)
    {
        return System.Convert.FromBase64String(base64);
    }

    //一時的な措置
    public static void Unused(byte[] text)
    {
    }

    public static byte[] UintsToBytes(uint[] source)
    {
        uint count = (uint)source.Length;
        // Each uint becomes four bytes, lowest byte first, so 0x12345678 is written as 78 56 34
        // 12. An empty array gives an empty result.
        byte[] retData = new byte[count * 4];

        uint index = 0;
        for (uint pos = 0; pos < count; ++pos)
        {
            uint data = source[pos];

            retData[index++] = (byte)(data & 0xFF);
            retData[index++] = (byte)((data >> 8) & 0xFF);
            retData[index++] = (byte)((data >> 16) & 0xFF);
            retData[index++] = (byte)((data >> 24) & 0xFF);
        }

        return retData;
    }
    public static uint[] BytesToUints(byte[] source)
    {
        // Integer division drops any trailing remainder: a 10-byte input yields 2 values, and its
        // last 2 bytes are ignored.
        uint length = (uint)source.Length / 4;
        uint[] retData = new uint[length];

        uint readPos = 0;
        for (int i = 0; i < length; ++i)
        {
            retData[i] = (uint)(source[readPos + 0]) | 
                         (uint)(source[readPos + 1] << 8) |
                         (uint)(source[readPos + 2] << 16) |
                         (uint)(source[readPos + 3] << 24);
            readPos += 4;
        }

        return retData;
    }

}
