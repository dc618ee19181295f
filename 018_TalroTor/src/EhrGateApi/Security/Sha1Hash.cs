using System;
using System.Security.Cryptography;
using System.Text;
using DesignByContract;

namespace TalroTor.EhrGateApi.Security
{
  class Sha1Hash
  {
    /// <summary>
    /// Convert a string to its SHA1 hash.
    /// </summary>
    public static string ToHash(string inputString)
    {
      // Requires a non-empty input, so callers must not pass null or an empty string to get a
      // hash.
      Check.Require(!String.IsNullOrEmpty(inputString));

      // The UTF-8 bytes are hashed, so ASCII text hashes as before and other characters stay
      // distinct.
      byte[] preHash = Encoding.UTF8.GetBytes(inputString);
      SHA1 sha = new SHA1CryptoServiceProvider();
      // The 20-byte SHA1 digest is returned as hex text by HexEncoding.
      string hash = HexEncoding.ToString(sha.ComputeHash(preHash));

      return hash;
    }
  }
}
