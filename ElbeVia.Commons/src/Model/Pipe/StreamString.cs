/*
 * Frames strings on a stream with a length prefix written by BitConverter in the machine's byte
 * order, so both ends must share that order. WriteString flushes after every frame so the reader
 * sees it at once.
 */
using System;
using System.IO;
using System.Text;

namespace ElbeVia.Commons.Model.Pipe
{
    /// <summary>
    /// Writes and reads one string on a pipe: its UTF-8 length as four bytes, then its UTF-8 bytes.
    /// </summary>
    public class StreamString
    {
        private readonly Stream _stream;

        public StreamString(Stream stream)
        {
            _stream = stream;
        }

        public string ReadString()
        {
            var length = BitConverter.ToInt32(ReadBytes(4), 0);
            return Encoding.UTF8.GetString(ReadBytes(length));
        }

        public int WriteString(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            _stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
            // Returns the byte count, not the character count: "hé" writes length 3.
            return bytes.Length;
        }

        private byte[] ReadBytes(int count)
        {
            var buffer = new byte[count];
            var read = 0;
            // Read may return fewer bytes than asked, so this loops. A count of 0 returns an empty
            // array without reading.
            while (read < count)
            {
                var n = _stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException("The pipe closed before the whole string was read.");
                }
                read += n;
            }
            return buffer;
        }
    }
}
