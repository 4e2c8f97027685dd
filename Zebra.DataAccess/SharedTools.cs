/*
 * Extension method that reads a whole binary column of the reader's current row into a byte array,
 * pulling chunks into a memory stream.
 */
using System.Data;
using System.IO;

namespace Zebra.DataAccess
{
    public static class SharedTools
    {
        public static byte[] GetBytes(this IDataReader reader, int column)
        {
            using (var stream = new MemoryStream())
            {
                byte[] buffer = new byte[8192]; // Size here does not really matter
                long bytesRead = 0;
                long fieldOffset = 0;
                do
                {
                    // Stops once a read returns fewer bytes than the buffer holds. A 20000-byte
                    // field reads 8192, 8192 and 3616 bytes, while an exactly 16384-byte field
                    // needs a third read that returns 0.
                    bytesRead = reader.GetBytes(column, fieldOffset, buffer, 0, buffer.Length);
                    stream.Write(buffer, 0, (int)bytesRead);
                    fieldOffset += bytesRead;
                } while (bytesRead >= buffer.Length);
                return stream.ToArray();
            }
        }
    }
}
