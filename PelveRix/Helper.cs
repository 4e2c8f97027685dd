/*
 * Static helpers build a multipart form-data file part from a stream, and convert text to and from
 * Base64 using UTF-8.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace PelveRix
{
    public static class Helper
    {
        public static StreamContent CreateFileContent(Stream stream, string fileName, string contentType)
        {
            // The name and file name are wrapped in literal double quotes, giving name="file". The
            // stream is read only when the content is sent, so it must stay open until then.
            var fileContent = new StreamContent(stream)
            {
                Headers =
                    {
                        ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "\"file\"",
                            FileName = "\"" + fileName + "\""
                        },
                        ContentType = new MediaTypeHeaderValue(contentType)
                    }
            };

            return fileContent;
        }

        public static string ConvertToBase64(string text)
        {
            // UTF-8 on both sides keeps non-ASCII text intact through a round trip with
            // ConvertFromBase64.
            var bytes = System.Text.Encoding.UTF8.GetBytes(text);

            // For example, "hi" becomes the bytes 0x68 0x69, which encode to "aGk=".
            return System.Convert.ToBase64String(bytes);
        }

        public static string ConvertFromBase64(string text)
        {
            // Input that is not valid Base64 throws FormatException here.
            var bytes = System.Convert.FromBase64String(text);

            // Decoded bytes that are not valid UTF-8 become replacement characters instead of
            // throwing.
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
