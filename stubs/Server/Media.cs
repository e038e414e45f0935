// Stand-in for the backend's song files: generated charts (DES-encrypted MIDI), example audio (WAV) and lesson videos.
using System.Security.Cryptography;
using System.Text;

namespace DrumLearn.Server;

public static class Media
{
    public const int NoteCount = 16;
    public const int NoteSpacingMs = 500;
    public const int AudioSeconds = 10;
    static readonly int[] Pitches = { 43, 45, 47 };

    /// <summary>
    /// A format-1 MIDI file at 120 bpm (480 ticks a quarter, so 480 ticks = 500 ms): track 0 holds
    /// the tempo and 4/4 time, track 1 sixteen drum notes (channel 10) 500 ms apart from 500 ms to
    /// 8000 ms, on pitches 43/45/47 in an order that depends on <paramref name="variant"/>.
    /// </summary>
    public static byte[] Midi(int variant)
    {
        var conductor = new List<byte>
        {
            0x00, 0xFF, 0x51, 0x03, 0x07, 0xA1, 0x20,
            0x00, 0xFF, 0x58, 0x04, 0x04, 0x02, 0x18, 0x08,
            0x00, 0xFF, 0x2F, 0x00
        };
        var notes = new List<byte>();
        for (int i = 0; i < NoteCount; i++)
        {
            byte pitch = (byte)Pitches[(i + variant) % Pitches.Length];
            notes.AddRange(VarLen(i == 0 ? 480 : 240));
            notes.AddRange(new byte[] { 0x99, pitch, 100 });
            notes.AddRange(VarLen(240));
            notes.AddRange(new byte[] { 0x89, pitch, 0 });
        }
        notes.AddRange(new byte[] { 0x00, 0xFF, 0x2F, 0x00 });

        var file = new List<byte>();
        file.AddRange(Encoding.ASCII.GetBytes("MThd"));
        file.AddRange(BigEndian(6, 4));
        file.AddRange(BigEndian(1, 2));
        file.AddRange(BigEndian(2, 2));
        file.AddRange(BigEndian(480, 2));
        foreach (var track in new[] { conductor, notes })
        {
            file.AddRange(Encoding.ASCII.GetBytes("MTrk"));
            file.AddRange(BigEndian(track.Count, 4));
            file.AddRange(track);
        }
        return file.ToArray();
    }

    /// <summary>Encrypts as DesFile.EncryptFileByUnicode does: DES (CBC, PKCS7), key = IV = the key string's bytes.</summary>
    public static byte[] Encrypt(byte[] data, string key)
    {
        byte[] k = Encoding.Default.GetBytes(key);
        using var des = DES.Create();
        using var enc = des.CreateEncryptor(k, k);
        return enc.TransformFinalBlock(data, 0, data.Length);
    }

    /// <summary>Ten seconds of silence: PCM, 8 kHz, 16-bit, mono.</summary>
    public static byte[] Wav()
    {
        const int rate = 8000, bytesPerSample = 2;
        int dataSize = rate * bytesPerSample * AudioSeconds;
        var wav = new byte[44 + dataSize];
        using var w = new BinaryWriter(new MemoryStream(wav));
        w.Write(Encoding.ASCII.GetBytes("RIFF"));
        w.Write(36 + dataSize);
        w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        w.Write(16);
        w.Write((short)1);
        w.Write((short)1);
        w.Write(rate);
        w.Write(rate * bytesPerSample);
        w.Write((short)bytesPerSample);
        w.Write((short)16);
        w.Write(Encoding.ASCII.GetBytes("data"));
        w.Write(dataSize);
        return wav;
    }

    /// <summary>A blank video: an MP4 holding only its file-type box.</summary>
    public static byte[] Video()
    {
        var mp4 = new List<byte>(BigEndian(24, 4));
        mp4.AddRange(Encoding.ASCII.GetBytes("ftypisom"));
        mp4.AddRange(BigEndian(0x200, 4));
        mp4.AddRange(Encoding.ASCII.GetBytes("isommp41"));
        return mp4.ToArray();
    }

    static byte[] BigEndian(int value, int size)
    {
        var bytes = new byte[size];
        for (int i = 0; i < size; i++)
            bytes[size - 1 - i] = (byte)(value >> (8 * i));
        return bytes;
    }

    static IEnumerable<byte> VarLen(int value)
    {
        var bytes = new Stack<byte>();
        bytes.Push((byte)(value & 0x7F));
        while ((value >>= 7) > 0)
            bytes.Push((byte)((value & 0x7F) | 0x80));
        return bytes;
    }
}
