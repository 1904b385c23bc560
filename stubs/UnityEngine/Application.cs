// Stand-in for UnityEngine.Application (data folder, quit request, URL and screenshot placeholders); not Unity's code.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        public static void Quit() { Engine.quitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        // Nothing is rendered: a blank (black) PNG of the screen's size, times superSize, stands for the shot.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string dir = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal))
            {
                byte[] row = new byte[1 + (w + 7) / 8]; // filter byte, then 1-bit grey pixels
                for (int y = 0; y < h; y++) z.Write(row);
            }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, w);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
            header[8] = 1;
            using (FileStream f = File.Create(filename))
            {
                f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                Chunk(f, "IHDR", header);
                Chunk(f, "IDAT", pixels.ToArray());
                Chunk(f, "IEND", new byte[0]);
            }
        }

        // Length, type, data and the CRC-32 of type and data.
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
            }
            BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~crc);
            s.Write(b);
        }
    }
}
