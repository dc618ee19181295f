using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TalroTor.Common.Extensions
{
	/// <summary>
	/// Copies of serializable objects.
	/// </summary>
	public static class ObjectExtensions
	{
		/// <summary>
		/// A deep copy of a serializable object, through binary serialization.
		/// </summary>
		public static T Clone<T>(this T source)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
