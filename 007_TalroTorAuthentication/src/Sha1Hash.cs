/*
 * Hashes a non-empty string's UTF-8 bytes with SHA-1 and returns the digest as formatted by
 * HexEncoding.ToString.
 */
#region

using System.Security.Cryptography;
using System.Text;

using DesignByContract;

#endregion

namespace TalroTor.Authentication
{
  internal class Sha1Hash
  {
    public static string ToHash(string inputString)
    {
      // Null or empty input is rejected by this contract check before any hashing happens.
      Check.Require(!string.IsNullOrEmpty(inputString)); 
      byte[] code = Encoding.UTF8.GetBytes(inputString);
      SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
       string outString = HexEncoding.ToString(sha1.ComputeHash(code));       
      return outString;
    }
  }
}
