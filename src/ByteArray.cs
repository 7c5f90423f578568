using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Growable byte buffer with one read/write position, big-endian numbers and fixed-width UTF-8
/// strings. Used by the binary config tables and by the network codec.
/// Writes go at position and move it; WriteBytes(src, 0) followed by reads needs position = 0
/// (UnCompress resets it).
/// </summary>
public class ByteArray
{
    private byte[] _buf;
    private int _length;
    private int _position;

    public ByteArray()
    {
        _buf = new byte[64];
    }

    public int position
    {
        get { return _position; }
        set { _position = value; }
    }

    public int length
    {
        get { return _length; }
    }

    public int bytesAvailable
    {
        get { return Math.Max(0, _length - _position); }
    }

    public byte[] ToArray()
    {
        byte[] result = new byte[_length];
        Buffer.BlockCopy(_buf, 0, result, 0, _length);
        return result;
    }

    private void Ensure(int size)
    {
        if (size <= _buf.Length)
        {
            return;
        }
        int cap = _buf.Length;
        while (cap < size)
        {
            cap *= 2;
        }
        Array.Resize(ref _buf, cap);
    }

    private int Take(int count)
    {
        if (_position + count > _length)
        {
            throw new EndOfStreamException("ByteArray: reading " + count + " bytes at " + _position + " of " + _length);
        }
        int at = _position;
        _position += count;
        return at;
    }

    private int Put(int count)
    {
        Ensure(_position + count);
        int at = _position;
        _position += count;
        if (_position > _length)
        {
            _length = _position;
        }
        return at;
    }

    // ---------------- writes ----------------

    /// <summary>Writes bytes[offset .. offset+count) (count 0 = to the end) at position.</summary>
    public void WriteBytes(byte[] bytes, int offset = 0, int count = 0)
    {
        if (count <= 0)
        {
            count = bytes.Length - offset;
        }
        int at = Put(count);
        Buffer.BlockCopy(bytes, offset, _buf, at, count);
    }

    public void WriteUnsignedInt(uint value)
    {
        int at = Put(4);
        _buf[at] = (byte)(value >> 24);
        _buf[at + 1] = (byte)(value >> 16);
        _buf[at + 2] = (byte)(value >> 8);
        _buf[at + 3] = (byte)value;
    }

    // ---------------- reads ----------------

    /// <summary>Reads count bytes (0 = all that are left) from position.</summary>
    public byte[] ReadBytes(int count = 0)
    {
        if (count <= 0)
        {
            count = bytesAvailable;
        }
        byte[] result = new byte[count];
        Buffer.BlockCopy(_buf, Take(count), result, 0, count);
        return result;
    }

    public uint ReadUnsignedInt()
    {
        int at = Take(4);
        return ((uint)_buf[at] << 24) | ((uint)_buf[at + 1] << 16) | ((uint)_buf[at + 2] << 8) | _buf[at + 3];
    }

    public int ReadSignedInt()
    {
        return (int)ReadUnsignedInt();
    }

    public float ReadFloat()
    {
        return BitConverter.UInt32BitsToSingle(ReadUnsignedInt());
    }

    /// <summary>A fixed-width UTF-8 field of byteLen bytes; the text ends at the first zero byte.</summary>
    public string ReadUTFByte(int byteLen)
    {
        int at = Take(byteLen);
        int end = Array.IndexOf(_buf, (byte)0, at, byteLen);
        if (end < 0)
        {
            end = at + byteLen;
        }
        return Encoding.UTF8.GetString(_buf, at, end - at);
    }

    // ---------------- zlib ----------------

    /// <summary>Replaces the whole content with its zlib-inflated form; position goes to 0.</summary>
    public void UnCompress()
    {
        MemoryStream output = new MemoryStream();
        using (ZLibStream z = new ZLibStream(new MemoryStream(_buf, 0, _length), CompressionMode.Decompress))
        {
            z.CopyTo(output);
        }
        SetContent(output.ToArray());
        _position = 0;
    }

    private void SetContent(byte[] bytes)
    {
        _buf = new byte[Math.Max(64, bytes.Length)];
        Buffer.BlockCopy(bytes, 0, _buf, 0, bytes.Length);
        _length = bytes.Length;
    }
}
