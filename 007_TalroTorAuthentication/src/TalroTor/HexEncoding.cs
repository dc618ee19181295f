using System.Text;

namespace TalroTor
{
  /// <summary>
  /// Writes bytes as hexadecimal text, two upper-case digits per byte.
  /// </summary>
  public static class HexEncoding
  {
    public static string ToString(byte[] bytes)
    {
      StringBuilder hex = new StringBuilder(bytes.Length * 2);
      foreach (byte b in bytes)
      {
        hex.Append(b.ToString("X2"));
      }
      return hex.ToString();
    }
  }
}
