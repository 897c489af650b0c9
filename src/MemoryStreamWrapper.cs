/*
 * Adds typed read and write helpers to MemoryStream for the settings file format. Numbers go
 * through BitConverter, so they use the platform's native byte order. Strings are UTF-8, stored
 * either after an int32 byte count or with a length the reader must already know.
 */
using System;
using System.IO;
using System.Text;

public class MemoryStreamWrapper : MemoryStream
{
	public MemoryStreamWrapper() : base() { }
	public MemoryStreamWrapper(byte[] buffer) : base(buffer) { }
	public MemoryStreamWrapper(int capacity) : base(capacity) { }
	public MemoryStreamWrapper(byte[] buffer, bool writable) : base(buffer, writable) { }
	public MemoryStreamWrapper(byte[] buffer, int index, int count) : base(buffer, index, count) { }
	public MemoryStreamWrapper(byte[] buffer, int index, int count, bool writable) : base(buffer, index, count, writable) { }
	public MemoryStreamWrapper(byte[] buffer, int index, int count, bool writable, bool publiclyVisible) : base(buffer, index, count, writable, publiclyVisible) { }

	/// <summary>
	/// Writes the raw bytes with no length prefix; Synchronize writes the length itself before each
	/// block.
	/// </summary>
	public void WriteByte(byte[] data)
	{
		this.Write(data, 0, data.Length);
	}
	/// <summary>
	/// Writes one byte per bool, matching ReadBool.
	/// </summary>
	public void WriteBool(bool a)
	{
		this.Write(BitConverter.GetBytes(a), 0, 1);
	}
	public void WriteChar(char value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 2);
	}
	public void WriteInt16(Int16 value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 2);
	}
	public void WriteInt32(Int32 value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 4);
	}
	public void WriteInt64(Int64 value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 8);
	}
	public void WriteUInt16(UInt16 value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 2);
	}
	public void WriteUInt32(UInt32 value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 4);
	}
	public void WriteUInt64(UInt64 value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 8);
	}
	public void WriteFloat(float value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 4);
	}
	public void WriteDouble(double value)
	{
		this.Write(BitConverter.GetBytes(value), 0, 8);
	}
	/// <summary>
	/// The prefix counts bytes, not characters: "é" is 1 character but 2 UTF-8 bytes, so its prefix
	/// is 2.
	/// </summary>
	public void WriteString(string value)
	{
		byte[] strBytes = Encoding.UTF8.GetBytes(value);
		this.WriteInt32(strBytes.Length);
		this.Write(strBytes, 0, strBytes.Length);
	}
	/// <summary>
	/// Writes no prefix. The reader must ask for the same byte count, which equals the character
	/// count only for ASCII text such as the chunk tags.
	/// </summary>
	public void WriteFixedSizeString(string value)
	{
		byte[] strBytes = Encoding.UTF8.GetBytes(value);
		this.Write(strBytes, 0, strBytes.Length);
	}

	/// <summary>
	/// The Read methods ignore how many bytes Read returned. Past the end of the stream the buffer
	/// stays zeroed, so ReadInt32 returns 0 and ReadBool returns false.
	/// </summary>
	public bool ReadBool()
	{
		byte[] data = new byte[1];
		this.Read(data, 0, 1);
		return BitConverter.ToBoolean(data, 0);
	}	
	public char ReadChar()
	{
		byte[] data = new byte[2];
		this.Read(data, 0, 2);
		return BitConverter.ToChar(data, 0);
	}		
	public Int16 ReadInt16()
	{
		byte[] data = new byte[2];
		this.Read(data, 0, 2);
		return BitConverter.ToInt16(data, 0);
	}	
	public Int32 ReadInt32()
	{
		byte[] data = new byte[4];
		this.Read(data, 0, 4);
		return BitConverter.ToInt32(data, 0);
	}	
	public Int64 ReadInt64()
	{
		byte[] data = new byte[8];
		this.Read(data, 0, 8);
		return BitConverter.ToInt64(data, 0);
	}	
	public UInt16 ReadUInt16()
	{
		byte[] data = new byte[2];
		this.Read(data, 0, 2);
		return BitConverter.ToUInt16(data, 0);
	}	
	public UInt32 ReadUInt32()
	{
		byte[] data = new byte[4];
		this.Read(data, 0, 4);
		return BitConverter.ToUInt32(data, 0);
	}	
	public UInt64 ReadUInt64()
	{
		byte[] data = new byte[8];
		this.Read(data, 0, 8);
		return BitConverter.ToUInt64(data, 0);
	}	
	public float ReadFloat()
	{
		byte[] data = new byte[4];
		this.Read(data, 0, 4);
		return BitConverter.ToSingle(data, 0);
	}	
	public double ReadDouble()
	{
		byte[] data = new byte[8];
		this.Read(data, 0, 8);
		return BitConverter.ToDouble(data, 0);
	}
	/// <summary>
	/// A negative prefix returns an empty string without reading any more bytes.
	/// </summary>
	public string ReadString()
	{
		Int32 strLen = this.ReadInt32();
		if (strLen < 0) return string.Empty;
		byte[] strBytes = new byte[strLen];
		this.Read(strBytes, 0, strLen);
		return Encoding.UTF8.GetString(strBytes);
	}
	public string ReadFixedSizeString(int length)
	{
		byte[] strBytes = new byte[length];
		this.Read(strBytes, 0, length);
		return Encoding.UTF8.GetString(strBytes);
	}
}
