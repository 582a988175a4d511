/*
 * Saves and loads records as a byte buffer in a file under Application.persistentDataPath, using
 * big-endian reads and writes that all advance one cursor, nPosition. Write-mode open allocates
 * RMS_MAX_SIZE bytes and reserves the first 4. close then stores a CRC of the used bytes there,
 * masks the buffer and saves only the used part. Read-mode open loads the file, unmasks it, and
 * succeeds only if the first 4 bytes match the CRC of the rest. No field markers are stored, so
 * reads must repeat the write order and types exactly.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class RMS
{
	/// <summary>
	/// Static, so it applies to every instance. Above 0 it selects the fixed crcSeed in _i, and at
	/// 2 or more it turns on the masking in encode and decode. A file must be read at the same
	/// level it was written with.
	/// </summary>
	public static int SECURE_LEVEL = 2;
	private byte[] cipherKey;
	private uint crcSeed = UInt32.MaxValue;
	private uint otpSeed = 20120821;
	/// <summary>
	/// Write capacity in bytes, including the 4-byte checksum header; writing past it throws from
	/// the array index.
	/// </summary>
	public int RMS_MAX_SIZE = 4960;
	private byte[] otp = new byte[256];
	private static System.Random rnd = new System.Random();
	public int nFileSize;
	private FileStream hFile = null;
	/// <summary>
	/// Shared by every read and write. It starts at 4 after a write-mode open. On read it starts at
	/// 0, and the readInt inside open consumes the checksum.
	/// </summary>
	private int nPosition = 0;
	private bool bWriteMode = false;
	private byte[] iobuffer = null;
	private string strKey;

	public RMS(int nNewFileSize)
    {
        RMS_MAX_SIZE = nNewFileSize;
        _i();
    }

	public RMS()
	{
        _i();
    }
    
    /// <summary>
    /// Runs on every construction and overrides the field initializers for both seeds. Saving and
    /// loading only agree if these seeds and cipherKey match.
    /// </summary>
    public void _i()
    {
        if (SECURE_LEVEL > 0)
        {
            crcSeed = 1801680230;
        }
        else
        {
            crcSeed = UInt32.MaxValue;
        }
        otpSeed = 20110420;
        if (cipherKey == null)
        {
            cipherKey = Encoding.Default.GetBytes("SAVE_KEY_PLACEHOLDER");
        }
    }

	public static void delete(string strFileName)
	{
		File.Delete(Application.persistentDataPath + "/" + strFileName);
	}

	/// <summary>
	/// Write mode touches no file; the file is created only in close. Read mode returns false when
	/// the file can't be opened or read, or when the checksum fails. After a successful read the
	/// stream stays open until close.
	/// </summary>
	public bool open(string strKey, bool bWrite = false)
	{
		strKey = Application.persistentDataPath + "/" + strKey;
		nPosition = 0;
		bWriteMode = bWrite;
		hFile = null;
		this.strKey = strKey;
		try
		{
			if(bWrite)
			{
				iobuffer = new byte[RMS_MAX_SIZE];
				// Bytes 0 to 3 are left free for the checksum that close fills in.
				nPosition = 4;
				nFileSize = RMS_MAX_SIZE - nPosition;
			}
			else
			{
				try
				{
					hFile = new FileStream(strKey, FileMode.Open);
					iobuffer = new byte[hFile.Length];
					hFile.Read(iobuffer, 0, iobuffer.Length);
				}
				catch(Exception)
				{
					if(hFile != null) hFile.Close();
					return false;
				}
				nFileSize = iobuffer.Length - 4;
				// Unmasking has to come before the checksum test, because the stored CRC was
				// masked together with the data.
				decode();
				if(readInt() == def.crc(iobuffer, 4, iobuffer.Length - 4, crcSeed))
				{
					return true;
				}
				close();
				return false;
			}
		}
		catch(Exception)
		{
			if(hFile != null) hFile.Close();
			return false;
		}
		return true;
	}

	/// <summary>
	/// In write mode it saves only the first nPosition bytes. After one writeInt and one writeLong,
	/// nPosition is 4+4+8 = 16, and the CRC covers bytes 4 to 15. Errors are only logged, not
	/// rethrown.
	/// </summary>
	public void close()
	{
		try
		{
			if(bWriteMode)
			{
                hFile = new FileStream(strKey, FileMode.Create);
				writeInt(iobuffer, 0, def.crc(iobuffer, 4, nPosition - 4, crcSeed));
				encode();
				hFile.Write(iobuffer, 0, nPosition);
				hFile.Close();
				hFile = null;
				iobuffer = null;
			}
			if(hFile != null)
			{
				hFile.Close();
				hFile = null;
				iobuffer = null;
			}
		}
		catch(Exception e)
		{
            UnityEngine.Debug.Log("RMS.close():" + e);
		}
	}

	/// <summary>
	/// Seeds System.Random with otpSeed to get a repeatable 256-byte table, then picks entries by a
	/// running sum of key bytes. encode adds the picked byte and decode subtracts it, with byte
	/// arithmetic wrapping modulo 256. For example, 10 with table byte 250 encodes to 4 and decodes
	/// back to 10.
	/// </summary>
	private void decode()
    {
        if (SECURE_LEVEL >= 2)
        {
			rnd = new System.Random((int)otpSeed);
            rnd.NextBytes(otp);
            int length = cipherKey.Length;
            int nOtpIndex = 0;
            for (int i = 0; i < iobuffer.Length; i++)
            {
                byte b = iobuffer[i];
                nOtpIndex += cipherKey[i % length];
                b -= otp[nOtpIndex & 255];
                iobuffer[i] = b;
            }
        }
    }

    /// <summary>
    /// Masks the header bytes as well, so close has to place the CRC before calling this.
    /// </summary>
    private void encode()
    {
        if (SECURE_LEVEL >= 2)
        {
			rnd = new System.Random((int)otpSeed);
            rnd.NextBytes(otp);
            int length = cipherKey.Length;
            int nOtpIndex = 0;
            for (int i = 0; i < iobuffer.Length; i++)
            {
                byte b = iobuffer[i];
                nOtpIndex += cipherKey[i % length];
                b += otp[nOtpIndex & 255];
                iobuffer[i] = b;
            }
        }
    }

	public bool readBool()
	{
		return readInt() == 1;
	}

	public byte readByte()
	{
		return iobuffer[nPosition++];
	}

	public int readInt()
	{
		int n = readInt(iobuffer, nPosition);
		nPosition += 4;
		return n;
	}

	/// <summary>
	/// Big-endian: bytes 0x12 0x34 give 0x1234. A first byte of 0x80 or more gives a negative
	/// short.
	/// </summary>
	public short readShort()
	{
		short n  = (short)(iobuffer[nPosition++] << 8);
		n += (short)(iobuffer[nPosition++] & 0xff);
		return n;
	}

	/// <summary>
	/// Big-endian, matching writeInt: bytes 00 00 01 02 give 258.
	/// </summary>
	public int readInt(byte[] buffer, int offset)
	{
		int n = 0;

        n  = (buffer[offset + 0] & 0xff) << 24;
        n += (buffer[offset + 1] & 0xff) << 16;
        n += (buffer[offset + 2] & 0xff) <<  8;
        n += (buffer[offset + 3] & 0xff) <<  0;
		return n;
	}

	/// <summary>
	/// Puts the first byte into bits 56 to 63. This matches writeLong, which writes the high int
	/// before the low int.
	/// </summary>
	public long readLong()
	{
		long n = 0;

        for (int i = 0, j = 56; i < 8; i++, j -= 8)
        {
            n |= (long)(iobuffer[nPosition++] & 0xff) << (j & 0x3f);
        }     
        return n;
	}

	public void readIntArray(int[] array)
    {
        for (int i = 0; i < array.Length; i++)
            array[i] = readInt();
    }	
	public void readShortArray(short[] array)
    {
        for (int i = 0; i < array.Length; i++)
            array[i] = readShort();
    }

	public void readByteArray(byte[] buffer)
    {
        Array.Copy(iobuffer, nPosition, buffer, 0, buffer.Length);
        nPosition += buffer.Length;
    }

	/// <summary>
	/// Reads exactly nSize bytes, and the returned string keeps any zero padding that writeString
	/// added.
	/// </summary>
	public string readString(int nSize)
    {
        byte[] by = new byte[nSize];
        readByteArray(by);
        return Encoding.Default.GetString(by);

    }

	/// <summary>
	/// A stored length of 0 returns null, so a written null and a written empty string both read
	/// back as null. Surrounding whitespace is trimmed.
	/// </summary>
	public string readVarString()
    {
        int nSize = readInt();

        if (nSize == 0)
            return null;

        byte[] by = new byte[nSize];
        readByteArray(by);
        string str = Encoding.Default.GetString(by);

        return str.Trim();
    }

	/// <summary>
	/// Same layout as readVarString but decoded as UTF-8, so it must pair with writeUTF8VarString.
	/// </summary>
	public string readUTF8VarString()
	{
		int nSize = readInt();

		if(nSize == 0)
			return	null;

		byte[] buffer = new byte[nSize];
		readByteArray(buffer);
		string str = Encoding.UTF8.GetString(buffer);

		return str.Trim();
	}

	/// <summary>
	/// Stored as a full 4-byte int; readBool treats only 1 as true.
	/// </summary>
	public void writeBool(bool b)
	{
		writeInt(b ? 1 : 0);
	}

	public void writeByte(byte c)
	{
		iobuffer[nPosition++] = c;
	}

	public void writeShort(short c)
	{
		iobuffer[nPosition++] = (byte)((c >> 8) & 0xff);
		iobuffer[nPosition++] = (byte)((c >> 0) & 0xff);
	}

	public void	writeInt(int n)
	{
		writeInt(iobuffer, nPosition, n);
		nPosition += 4;
	}

	public	void	writeInt(byte[] buffer, int offset, int n)
	{
		buffer[offset + 3] = (byte)((n >> 0) & 0xff);
		buffer[offset + 2] = (byte)((n >> 8) & 0xff);
		buffer[offset + 1] = (byte)((n >> 16) & 0xff);
		buffer[offset + 0] = (byte)((n >> 24) & 0xff);
	}

	public void	writeLong(long l)
	{
		writeInt((int)(((l >> 32) & 0xffffffff)));
		writeInt((int)(((l >> 0) & 0xffffffff)));
	}

	public	void writeIntArray(int[] array)
    {
        for (int i = 0; i < array.Length; i++)
            writeInt(array[i]);
    }
	public	void writeShortArray(short[] array)
    {
        for (int i = 0; i < array.Length; i++)
            writeShort(array[i]);
    }

	public void writeByteArray(byte[] buffer)
    {
        Array.Copy(buffer, 0, iobuffer, nPosition, buffer.Length);
        nPosition += buffer.Length;
    }

	/// <summary>
	/// Always writes exactly nMAX bytes: longer text is cut at nMAX and shorter text is
	/// zero-padded. For example, "abc" with nMAX 8 writes 3 bytes and then 5 zeros.
	/// </summary>
	public void writeString(string strData, int nMAX)
	{
		byte[] buffer = new byte[nMAX];

		byte[] data = Encoding.Default.GetBytes(strData);
		Array.Copy(data, 0, buffer, 0, Math.Min(data.Length, nMAX));
		writeByteArray(buffer);
	}

	/// <summary>
	/// Writes a 4-byte length followed by the raw bytes; null writes only a zero length.
	/// </summary>
	public void writeVarString(string strData)
    {
        int nLength = 0;
        byte[] buffer = null;

        if (strData != null)
        {
            buffer = Encoding.Default.GetBytes(strData);
            nLength = buffer.Length;
        }

		writeInt(nLength);
        if (buffer != null && buffer.Length > 0)
            writeByteArray(buffer);

    }

	public void writeUTF8VarString(string strData)
	{
		int nLength = 0;
		byte[] buffer = null;

		if(strData != null)
		{
			buffer = Encoding.UTF8.GetBytes(strData);
			nLength = buffer.Length;
		}
		
		writeInt(nLength);
		if(buffer != null && buffer.Length > 0)
			writeByteArray(buffer);
	}

}
