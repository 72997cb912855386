using System.Security.Cryptography;
using System.Text;

namespace SolleTo.Utils
{
    public static class Hashing
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes of input, as 32 lowercase hex digits.
        /// </summary>
        public static string CreateMD5(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            StringBuilder result = new StringBuilder(hash.Length * 2);
            for (int i = 0; i < hash.Length; i++)
            {
                result.Append(hash[i].ToString("x2"));
            }
            return result.ToString();
        }
    }
}
