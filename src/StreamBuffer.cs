/*
 * Static helper that reads a whole stream into a byte array; the static constructor gives the
 * fields their starting values once, with the min and max set to the opposite int extremes.
 */
namespace App
{
    internal sealed class StreamBuffer
    {
        private static System.IO.MemoryStream readBuffer;
        private static System.IO.MemoryStream writeBuffer;
        private static object syncRoot;
        private static int minValue;
        private static int maxValue;

        static StreamBuffer()
        {
            minValue = int.MaxValue;
            maxValue = int.MinValue;
            readBuffer = null;
            writeBuffer = null;
            syncRoot = new object();
        }

        public StreamBuffer()
        {
        }

        /// <summary>
        /// All bytes of the stream; a resource that is not there (null) gives none.
        /// </summary>
        internal static byte[] ReadStream(System.IO.Stream stream)
        {
            // Copies from the stream's current position to its end; the caller keeps ownership,
            // and the stream is not closed here.
            using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
            {
                if (stream != null)
                    stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
