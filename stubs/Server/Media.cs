// Stand-in for the image/video host (mobilemgr.quizserver.example /wwwcommon/) and the service's audio: placeholders made in code.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PriviMex.StubServer
{
    /// <summary>
    /// Serves the quiz images the content names (blank PNGs), icons, badges and skins, and the videos
    /// of the state (a blank MP4 of the video's length, also in the low-resolution "L.mp4" form the app asks for).
    /// </summary>
    public class Media
    {
        private readonly State _state;

        public Media(State state)
        {
            _state = state;
        }

        public StubResponse Handle(StubRequest req)
        {
            var path = req.Path;
            var image = Regex.Match(path, @"/(\d+)g\.jpg$");
            if (image.Success)
            {
                int id = int.Parse(image.Groups[1].Value);
                lock (_state)
                {
                    if (!_state.Domande.Any(q => q.Img == id || q.Risposte.Any(a => a.Img == id)))
                        return StubResponse.Text(404, "No image " + id);
                }
                return StubResponse.Bytes("image/png", BlankPng(64, 48));
            }
            var video = Regex.Match(path, @"/wwwcommon/video/(.+?)(L?)\.mp4$");
            if (video.Success)
            {
                lock (_state)
                {
                    var v = _state.Video.FirstOrDefault(x => x.File == video.Groups[1].Value + ".mp4" || x.File == video.Groups[1].Value + video.Groups[2].Value + ".mp4");
                    if (v == null)
                        return StubResponse.Text(404, "No video " + path);
                    return StubResponse.Bytes("video/mp4", Mp4(v.File, v.Seconds));
                }
            }
            if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
                return StubResponse.Bytes("image/png", BlankPng(32, 32));
            return StubResponse.Text(404, "Not found " + path);
        }

        /// <summary>A white RGB PNG of the given size.</summary>
        public static byte[] BlankPng(int width, int height)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width * 3; x++)
                    raw.WriteByte(255);
            }
            var data = raw.ToArray();
            var z = new MemoryStream();
            z.WriteByte(0x78);
            z.WriteByte(0x9c);
            using (var deflate = new DeflateStream(z, CompressionMode.Compress, true))
                deflate.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (var d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            WriteBE(z, (b << 16) | a);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteBE(header, (uint)width);
            WriteBE(header, (uint)height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(typed, 0, typed.Length);
            uint crc = 0xffffffff;
            foreach (var t in typed)
            {
                crc ^= t;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteBE(s, crc ^ 0xffffffff);
        }

        private static void WriteBE(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        /// <summary>
        /// An MP4 with its file-type box, a box naming the file and a blank media-data box sized for the
        /// play time at 2 Mbit/s (what a player reads as its length).
        /// </summary>
        private static byte[] Mp4(string name, int seconds)
        {
            var s = new MemoryStream();
            WriteBE(s, 20);
            s.Write(Encoding.ASCII.GetBytes("ftypisom\0\0\x02\0isom"), 0, 16);
            var title = Encoding.UTF8.GetBytes(name);
            WriteBE(s, (uint)(8 + title.Length));
            s.Write(Encoding.ASCII.GetBytes("free"), 0, 4);
            s.Write(title, 0, title.Length);
            int data = seconds * 250000;
            WriteBE(s, (uint)(8 + data));
            s.Write(Encoding.ASCII.GetBytes("mdat"), 0, 4);
            s.Write(new byte[data], 0, data);
            return s.ToArray();
        }

        /// <summary>
        /// A mono 8 kHz WAV that reads a text out as tones: one short tone per letter, pitch from the
        /// letter, silence for spaces and punctuation.
        /// </summary>
        public static byte[] Speech(string text)
        {
            const int rate = 8000, perChar = 480;
            var samples = new byte[text.Length * perChar];
            for (int i = 0; i < text.Length; i++)
            {
                char c = char.ToLowerInvariant(text[i]);
                double freq = char.IsLetterOrDigit(c) ? 220 + (c % 32) * 20 : 0;
                for (int n = 0; n < perChar; n++)
                    samples[i * perChar + n] = (byte)(128 + (freq == 0 ? 0 : 60 * Math.Sin(2 * Math.PI * freq * n / rate)));
            }
            var s = new MemoryStream();
            var w = new BinaryWriter(s);
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + samples.Length);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(rate);
            w.Write(rate);
            w.Write((short)1);
            w.Write((short)8);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(samples.Length);
            w.Write(samples);
            w.Flush();
            return s.ToArray();
        }
    }
}
