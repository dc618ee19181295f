/*
 * Keeps one shared AnnotationSets instance behind a reader-writer lock. The first Get loads it
 * from AnnotationSets.xml under the common application data folder, or from the embedded sample
 * resource when that file does not exist. Set replaces it and writes it back to that file.
 * Lockable supplies re-entrant read and write sections, and WriteLock upgrades a reader lock this
 * thread already holds. The cache and serializer fields are static, so every instance shares them,
 * while each instance has its own lock.
 */
using System;
using System.Xml;
using TalroTor.Common;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TemplateTool.Annotations
{
	public abstract class Lockable
	{
		private readonly System.Threading.ReaderWriterLock readerWriterLock = new System.Threading.ReaderWriterLock();

		protected void WriteLock(System.Action cacheAction)
		{
			// Allow re-entrant locking.
			if (readerWriterLock.IsWriterLockHeld)
			{
				// No need to request another lock.
				cacheAction();
				return;
			}

			// A thread that already reads must upgrade rather than acquire, since
			// AcquireWriterLock would wait on its own reader lock; the cookie records the reader
			// state to restore afterwards.
			bool isReader = readerWriterLock.IsReaderLockHeld; System.Threading.LockCookie cookie = new System.Threading.LockCookie();
			if (isReader)
			{
				cookie = readerWriterLock.UpgradeToWriterLock(System.Threading.Timeout.Infinite);
			}
			else
			{
				readerWriterLock.AcquireWriterLock(System.Threading.Timeout.Infinite);
			}

			try
			{
				cacheAction();
			}
			finally
			{
				// Returns to the caller's original lock mode so an enclosing ReadLock can still
				// release its reader lock.
				if (isReader)
				{
					readerWriterLock.DowngradeFromWriterLock(ref cookie);
				}
				else
				{
					readerWriterLock.ReleaseWriterLock();
				}
			}
		}

		protected void ReadLock(System.Action cacheAction)
		{
			// Allow re-entrant locking.
			if (readerWriterLock.IsReaderLockHeld)
			{
				// No need to request another lock.
                cacheAction();
				return;
			}

			// With an infinite timeout the call blocks until any writer has released.
			readerWriterLock.AcquireReaderLock(System.Threading.Timeout.Infinite);
			try
			{
				cacheAction();
			}
			finally
			{
				readerWriterLock.ReleaseReaderLock();
			}
		}
	}

	public class AnnotationSetsCache : Lockable
	{
		/// <summary>
		/// Static, so all instances share one loaded copy; it stays null until the first Get.
		/// </summary>
		private static AnnotationSets cache = null;
		private static readonly TalroTor.Common.Lazy<XmlSerializer> serializer =
			new TalroTor.Common.Lazy<XmlSerializer>(() => new XmlSerializer(typeof(AnnotationSets)));

		public AnnotationSets Get()
		{
            ReadLock(() =>
                     	{
                     		// Only the first Get reads from disk or the resource; later calls
                     		// return the held object even if the file changes.
                     		if (cache == null)
                     		{
                     			cache = GetAnnotationSets();
                     		}
                     	});

			return cache;
		}

		public void Set(AnnotationSets sets)
		{
			DesignByContract.Check.Require(sets != null, "sets must not be null.");

			WriteLock(() =>
                      	{
                      		// The cache is replaced before saving, so if serialization throws, the
                      		// new sets remain in memory but are not written.
                      		cache = sets;
                      		SaveAnnotationSets(sets);
                      	});
		}

		private XmlSerializer Serializer
		{
			get { return serializer.Value; }
		}

		private void SaveAnnotationSets(AnnotationSets sets)
		{
			DesignByContract.Check.Require(sets != null, "Sets must not be null");

			// Creates or overwrites the file with indented XML and no declaration.
			using (XmlWriter writer = XmlWriter.Create(FilePath,
					new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
			{
				Serializer.Serialize(writer, sets);
			}
		}

		private AnnotationSets GetAnnotationSets()
		{
			AnnotationSets sets = null;

			if (System.IO.File.Exists(FilePath))
			{
				using (var reader = System.Xml.XmlReader.Create(FilePath))
				{
					sets = Serializer.Deserialize(reader) as AnnotationSets;
				}
			}
			else
			{
				// With no saved file the embedded sample is the starting content, and it reaches
				// disk only on the first Set.
				using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TemplateTool.Annotations.SampleAnnotationSet.xml"))
				{
					sets = Serializer.Deserialize(stream) as AnnotationSets;
				}
			}

			return sets;
		}

		private string filePath = string.Empty;
		private string FilePath
		{
			get
			{
				// Built once per instance from the application's company and product names, then
				// cached in filePath.
				if (string.IsNullOrEmpty(filePath))
				{
					CommonApplicationData info = new CommonApplicationData(Application.CompanyName,
							Application.ProductName,
							true);
					filePath = System.IO.Path.Combine(info.ToString(),
							"AnnotationSets.xml");
				}
				return filePath;
			}
		}
	}
}
