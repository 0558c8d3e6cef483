/*
 * Hashes the UTF-8 bytes of a string with MD5 and returns the digest as lowercase hex; the tests
 * sign requests with it as username plus apisecret.
 */
using System.Security.Cryptography;
using System.Text;

namespace RenbeVio
{
    public class Md5Helper
    {
        //32位小写MD5
        public static string EncryptWithMD5(string source)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // "x2" pads each byte to two digits, so 0x0A gives "0a" and the result is
                    // always 32 characters.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
