using System;
using System.IO;
using System.Threading;

namespace TalroTor.Common
{
  /// <summary>
  /// Provides convenience utilities for reading text files.
  /// </summary>
  public static class TextFileReader
  {
    /// <summary>
    /// The loop runs while i &lt;= this value, so a file gets up to six reads and about 600 ms of
    /// waits before the final error.
    /// </summary>
    private const int MAX_ATTEMPTS_TO_READ_FILE = 5;
    private const int WAIT_TIME = 100;

    /// <summary>
    /// Reads all the text from the specified file path.
    /// </summary>
    /// <param name="fileNamePath">The file name path of the text file to read from.</param>
    /// <returns>The file's entire contents.</returns>
    public static string ReadFile(string fileNamePath)
    {
      return ReadFile(fileNamePath, -1);
    }

    /// <summary>
    /// Reads all the text from the specified file path.
    /// </summary>
    /// <param name="fileNamePath">The file name path of the file to read from.</param>
    /// <param name="MaxCharsToRead">The maximum chars to read.  Send -1 to read entire file.</param>
    /// <returns>The file's contents upto the MaxCharsToRead</returns>
    public static string ReadFile(string fileNamePath, int MaxCharsToRead)
    {
      // A missing file fails at once without retries.
      if (!File.Exists(fileNamePath))
        throw new IOException("File does not exist " + fileNamePath);

      // SoC: Since we cannot control formatting of the files we receive, we keep 
      // discreet 'tweaking' of the contents out of this method.
      for (int i = 0; i <= MAX_ATTEMPTS_TO_READ_FILE; i++)
      {
        try
        {
          // Any negative value other than -1 makes ReadTextBlock throw when it sizes its buffer.
          // That error is not an IOException, so it is not retried.
          return MaxCharsToRead == -1 ? File.ReadAllText(fileNamePath) : ReadTextBlock(fileNamePath, MaxCharsToRead);
        }
        catch (IOException)
        {
          // Only IOException is retried. The wait also follows the last failed read.
          Thread.Sleep(WAIT_TIME);
        }
      } //for
      //if making it here, it is an error
      throw new IOException("Unable to read text file " + fileNamePath);
    }

    /// <summary>
    /// Reads the text block.
    /// </summary>
    /// <param name="fileNamePath">File name and path of the file to read from.</param>
    /// <param name="MaxCharsToRead">The maximum chars to read.</param>
    /// <returns>The maximum chars from the file.  If the file has less than the maximum, only the chars read.</returns>
    private static string ReadTextBlock(string fileNamePath, int MaxCharsToRead)
    {
      // SoC: Since we cannot control formatting of the files we receive, I keep 
      // discreet 'tweaking' of the contents out of this method.
      var block = new char[MaxCharsToRead];
      int charsRead;
      using (TextReader reader = File.OpenText(fileNamePath))
      {
        charsRead = reader.ReadBlock(block, 0, MaxCharsToRead);
      }
      // ReadBlock stops early only at end of file, so a shorter file returns fewer characters. A
      // limit of 0 returns an empty string.
      return new String(block, 0, charsRead);
    }
  }
}
