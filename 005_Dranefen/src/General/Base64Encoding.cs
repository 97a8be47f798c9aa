using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dranefen.General
{
    /// <summary>
    /// Stores values as Base64 text: byte arrays as they are, images as PNG data and any other
    /// serializable value in binary serialization.
    /// </summary>
    public static class Base64Encoding
    {
        public static string ToBase64<T>(T value)
        {
            if (value == null)
                return string.Empty;
            return Convert.ToBase64String(ToBytes(value));
        }

        public static T FromBase64<T>(string text)
        {
            if (string.IsNullOrEmpty(text))
                return default(T);
            byte[] data = Convert.FromBase64String(text);
            if (typeof(T) == typeof(byte[]))
                return (T)(object)data;
            if (typeof(Image).IsAssignableFrom(typeof(T)))
            {
                // The decoded image is copied so that it no longer needs the stream it came from.
                using (MemoryStream stream = new MemoryStream(data))
                using (Image image = Image.FromStream(stream))
                    return (T)(object)new Bitmap(image);
            }
            using (MemoryStream stream = new MemoryStream(data))
                return (T)new BinaryFormatter().Deserialize(stream);
        }

        private static byte[] ToBytes(object value)
        {
            byte[] bytes = value as byte[];
            if (bytes != null)
                return bytes;
            using (MemoryStream stream = new MemoryStream())
            {
                Image image = value as Image;
                if (image != null)
                    image.Save(stream, ImageFormat.Png);
                else
                    new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }
    }
}
