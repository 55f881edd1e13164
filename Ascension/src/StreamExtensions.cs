/*
 * Copies an input stream from its current position into the output through a 16 KB buffer,
 * stopping when Read returns zero.
 */
namespace Ascension 
{
    using System.IO;

    public static class StreamExtensions
    {
        public static void CopyTo(this Stream input, Stream output) 
        {
            byte[] buffer = new byte[16*1024];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                output.Write(buffer, 0, bytesRead);
        }
    }
}
