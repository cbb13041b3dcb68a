/*
 * Computes an MD5 digest of a string's UTF-16 little-endian bytes and returns the raw 16-byte
 * hash.
 */
using System.Text;
using System.Web;
using System.Security.Cryptography;

namespace Kingdee.ERP.BI.Security
{
    /// <summary>
    /// cryptography helper methods.
    /// </summary>
    public class Cryptography
    {
        public Cryptography()
        {
        }


        /// <summary>
        /// 取MD5值
        /// </summary>
        /// <param name="text">string</param>
        /// <returns>array of bytes</returns>
        public static byte[] GetHashValue(string text)
        {
            byte[] hashValue;
            // Encoding.Unicode gives two bytes per char, so "ab" is hashed as the four bytes 61 00
            // 62 00; null text throws here.
            byte[] input = Encoding.Unicode.GetBytes(text.ToCharArray());
            HashAlgorithm hashAlgorithm = CryptoConfig.CreateFromName("MD5") as HashAlgorithm;
            hashValue = hashAlgorithm.ComputeHash(input);

            return hashValue;
        }

    }

    
}
