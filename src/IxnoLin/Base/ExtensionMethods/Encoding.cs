/*
 * Wraps System.Text.Encoding.UTF8 as extension methods, so a character, a character array or a
 * string becomes UTF-8 bytes and a byte array becomes a string again; each method makes one call
 * to the shared UTF8 encoder.
 */
using System.Text;

namespace IxnoLin.Base.ExtensionMethods
{
    public static class Encoding
    {
        #region UTF8 encoder extension methods

        public static byte[] ToUTF8(this char c)
        {
            return System.Text.Encoding.UTF8.GetBytes(new char[] { c });
        }

        public static byte[] ToUTF8(this char[] c)
        {
            return System.Text.Encoding.UTF8.GetBytes(c);
        }

        public static byte[] ToUTF8(this char[] c, int index, int count)
        {
            return System.Text.Encoding.UTF8.GetBytes(c, index, count);
        }

        public static byte[] ToUTF8(this string s)
        {
            return System.Text.Encoding.UTF8.GetBytes(s);
        }

        public static byte[] ToUTF8(this string s, int index, int count)
        {
            // The range is cut out of the string first and only that substring is encoded, so
            // index and count are character positions, not byte offsets.
            return System.Text.Encoding.UTF8.GetBytes(s.Substring(index, count));
        }

        #endregion

        #region UTF8 decoder extension methods

        public static string FromUTF8(this byte[] b)
        {
            return new string(System.Text.Encoding.UTF8.GetChars(b));
        }

        public static string FromUTF8(this byte[] b, int index, int count)
        {
            return new string(System.Text.Encoding.UTF8.GetChars(b, index, count));
        }

        #endregion
    }
}
