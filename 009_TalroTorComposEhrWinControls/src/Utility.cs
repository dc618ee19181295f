using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;

namespace TalroTor.ComposEhr.WinControls
{
	/// <summary>
	/// Provides some utility functions
	/// </summary>
	internal static class Utility
	{
      #region Image Methods

      /// <summary>
      /// Converts a Image object to a string, the base64 text of its bytes
      /// </summary>
      /// <param name="image">Image to convert</param>
      /// <returns>string</returns>
      public static string ImageAsString(Image image)
      {
         try
         {
            return Convert.ToBase64String(ImageAsBytes(image));
         }
         catch (Exception)
         {
            return "";
         }
      }

      /// <summary>
      /// converts an image object into a byte array
      /// </summary>
      public static byte[] ImageAsBytes(Image image)
      {
         try
         {
            using (MemoryStream ms = new MemoryStream())
            {
               // Always saved as BMP, whatever format the image came in.
               image.Save(ms, ImageFormat.Bmp);
               return ms.ToArray();
            }
         }
         catch (Exception)
         {
            return new byte[0];
         }
      }

      /// <summary>
      /// converts a string into an image object
      /// </summary>
      public static Image StringAsImage(string imageString)
      {
         try
         {
            return BytesAsImage(Convert.FromBase64String(imageString));
         }
         catch (Exception)
         {
            // Any failure, a null string included, yields null rather than an exception.
            return null;
         }
      }

      /// <summary>
      /// converts a byte array into an image object
      /// </summary>
      public static Image BytesAsImage(byte[] bytes)
      {
         // The stream is left open, as GDI+ may still need it for the returned image.
         MemoryStream ms = new MemoryStream(bytes);
         return Image.FromStream(ms);
      }
      #endregion


      /// <summary>
      /// this pattern is used to locate meta data regarding cluster or element names correspoinding ot an incoming path
      /// </summary>
      private static Regex findname = new Regex(@"\[at[0-9]*?\sand\sname/value='(?<Name>[^']*)'\]\Z", RegexOptions.IgnoreCase);


		/// <summary>
		/// Changes an element name in the last item in the elementPath, using the indexed name and value syntax.
		/// </summary>
      public static string ChangeElementNameInPath(string elementPath, string newElementName)
      {
         if (newElementName != null && elementPath != null)
         {
            // The pattern is anchored with \Z, so only a name predicate that ends the path is
            // matched; earlier predicates are left alone.
            Match m = findname.Match(elementPath);
            if (m.Success)
               return findname.Replace(elementPath,m.Captures[0].Value.Replace(m.Groups["Name"].Value, newElementName));
         }
         // A null argument or a path without a trailing name predicate gives back the path
         // unchanged.
         return elementPath;
      }
	}
}
