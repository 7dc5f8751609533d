// Stand-in for SQL Server's wire protocol (TDS 7.4): the packets System.Data.SqlClient sends and the
// tokens it accepts back; no encryption, result columns all NVARCHAR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Tds
{
    // VERSION 16.0.1000, then ENCRYPTION = 0x02 (not supported).
    public static readonly byte[] PreLogin = { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x10, 0x00, 0x03, 0xE8, 0x00, 0x00, 0x02 };

    /// <summary>One whole message (its packets up to the one marked EOM), or null at the end of the stream.</summary>
    public static byte[] Read(Stream stream, out byte type)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        while (true)
        {
            if (!Fill(stream, header)) return null;
            type = header[0];
            byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
            if (!Fill(stream, payload)) return null;
            message.Write(payload);
            if ((header[1] & 0x01) != 0) return message.ToArray();
        }
    }

    private static bool Fill(Stream stream, byte[] buffer)
    {
        int done = 0;
        while (done < buffer.Length)
        {
            int n = stream.Read(buffer, done, buffer.Length - done);
            if (n == 0) return false;
            done += n;
        }
        return true;
    }

    /// <summary>Sends a reply in packets of at most 4096 bytes, the last marked EOM.</summary>
    public static void Send(Stream stream, byte[] reply)
    {
        int offset = 0;
        byte id = 1;
        do
        {
            int size = Math.Min(4096 - 8, reply.Length - offset);
            bool last = offset + size == reply.Length;
            int length = size + 8;
            stream.Write(new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)(length >> 8), (byte)length, 0, 0, id++, 0 });
            stream.Write(reply, offset, size);
            offset += size;
        } while (offset < reply.Length);
        stream.Flush();
    }

    public static string LoginDatabase(byte[] login)
    {
        int offset = BitConverter.ToUInt16(login, 68), length = BitConverter.ToUInt16(login, 70);
        return Encoding.Unicode.GetString(login, offset, length * 2);
    }

    public static byte[] LoginAck()
    {
        MemoryStream token = new MemoryStream();
        token.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
        BVarChar(token, "GameServer");
        token.Write(new byte[] { 0x10, 0x00, 0x03, 0xE8 });
        return Token(0xAD, token, 0x00);
    }

    /// <summary>The SQL text of a batch, after its ALL_HEADERS.</summary>
    public static string BatchText(byte[] batch)
    {
        int headers = BitConverter.ToInt32(batch, 0);
        return Encoding.Unicode.GetString(batch, headers, batch.Length - headers);
    }

    /// <summary>Each set: its column names, then its rows; a null value goes as NULL.</summary>
    public static byte[] Results(List<List<string[]>> sets)
    {
        MemoryStream reply = new MemoryStream();
        for (int s = 0; s < sets.Count; s++)
        {
            string[] names = sets[s][0];
            reply.WriteByte(0x81);
            reply.Write(BitConverter.GetBytes((ushort)names.Length));
            foreach (string name in names)
            {
                reply.Write(new byte[] { 0, 0, 0, 0, 0x01, 0x00, 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                BVarChar(reply, name);
            }
            for (int r = 1; r < sets[s].Count; r++)
            {
                reply.WriteByte(0xD1);
                foreach (string value in sets[s][r])
                {
                    byte[] text = value == null ? null : Encoding.Unicode.GetBytes(value);
                    reply.Write(text == null ? new byte[] { 0xFF, 0xFF } : BitConverter.GetBytes((ushort)text.Length));
                    if (text != null) reply.Write(text);
                }
            }
            Done(reply, (ushort)(s + 1 < sets.Count ? 0x11 : 0x10), 0xC1, sets[s].Count - 1);
        }
        if (sets.Count == 0) Done(reply, 0x00, 0, 0);
        return reply.ToArray();
    }

    /// <summary>An ERROR token, so that the client throws, then DONE with its error bit.</summary>
    public static byte[] Error(string message)
    {
        MemoryStream token = new MemoryStream();
        token.Write(BitConverter.GetBytes(50000));
        token.Write(new byte[] { 1, 16 });
        token.Write(BitConverter.GetBytes((ushort)message.Length));
        token.Write(Encoding.Unicode.GetBytes(message));
        BVarChar(token, "GameServer");
        BVarChar(token, "");
        token.Write(BitConverter.GetBytes(1));
        return Token(0xAA, token, 0x02);
    }

    // A token with its type and length, then DONE with the given status.
    private static byte[] Token(byte type, MemoryStream token, ushort doneStatus)
    {
        MemoryStream reply = new MemoryStream();
        reply.WriteByte(type);
        reply.Write(BitConverter.GetBytes((ushort)token.Length));
        reply.Write(token.ToArray());
        Done(reply, doneStatus, 0, 0);
        return reply.ToArray();
    }

    private static void BVarChar(MemoryStream stream, string text)
    {
        stream.WriteByte((byte)text.Length);
        stream.Write(Encoding.Unicode.GetBytes(text));
    }

    private static void Done(MemoryStream stream, ushort status, ushort command, long rows)
    {
        stream.WriteByte(0xFD);
        stream.Write(BitConverter.GetBytes(status));
        stream.Write(BitConverter.GetBytes(command));
        stream.Write(BitConverter.GetBytes(rows));
    }
}
