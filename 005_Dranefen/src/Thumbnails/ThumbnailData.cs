/*
 * Identifies one cached thumbnail by source path, thumbnail size and frame, and also stores the
 * source file's last write time. The hash code and the ToString result are computed lazily and
 * cached, and each setter clears the cached values it affects. The hash leaves out LastWrite while
 * the string includes it. So a changed write time keeps the hash, and the ThumbnailPath file name
 * built from it, but gives a different string.
 */
using System;
using System.IO;
using System.Drawing;

namespace Dranefen.Thumbnails
{
	[Serializable()]
	public class ThumbnailData
	{
		private int m_HashCode;
		private string m_String;
		private bool m_HashGenerated;
		private bool m_StringGenerated;

		private string m_Path;
		private DateTime m_LastWrite;
		private int m_Frame;
		private Size m_Size;

		private string m_ThumbnailsPath;

		public bool ProcessedNow;
		public ThumbnailData()
		{
		}
		public ThumbnailData(FileInfo fileInfo, Size size, int frame)
		{
			m_Path = fileInfo.FullName;
			m_LastWrite = fileInfo.LastWriteTime;
			m_Size = size;
			m_Frame = frame;
		}
		/// <summary>
		/// Frame is always 0 with this constructor.
		/// </summary>
		public ThumbnailData(FileInfo fileInfo, Size size, bool processedNow)
			:this(fileInfo, size, 0)
		{
			ProcessedNow = processedNow;
		}
		public string Path
		{
			get
			{
				return m_Path;
			}
			set
			{
				m_Path = value;
				m_HashGenerated = false;
				m_StringGenerated = false;
			}
		}
		/// <summary>
		/// Only the string cache is cleared, because LastWrite is not part of the hash.
		/// </summary>
		public DateTime LastWrite
		{
			get
			{
				return m_LastWrite;
			}
			set
			{
				m_LastWrite = value;
				m_StringGenerated = false;
			}
		}
		public int Frame
		{
			get
			{
				return m_Frame;
			}
			set
			{
				m_Frame = value;
				m_HashGenerated = false;
				m_StringGenerated = false;
			}
		}
		public Size Size
		{
			get
			{
				return m_Size;
			}
			set
			{
				m_Size = value;
				m_HashGenerated = false;
				m_StringGenerated = false;
			}
		}

		public string ThumbnailPath
		{
			get
			{
				// The path is rebuilt after a Path, Frame or Size change, since each of those
				// clears m_HashGenerated.
				if (m_HashGenerated && m_ThumbnailsPath != null)
				{
					return m_ThumbnailsPath;
				}
				m_ThumbnailsPath = System.IO.Path.Combine(ThumbnailsManager.ThumbnailsFolder, string.Format("{0}{1}", GetHashCode(), string.Empty));
				return m_ThumbnailsPath;
			}
		}
		public override int GetHashCode()
		{
			if (m_HashGenerated)
			{
				return m_HashCode;
			}
			m_HashCode = string.Format("{0}{1}{2}", m_Path, m_Size, m_Frame).GetHashCode();
			m_HashGenerated = true;
			return m_HashCode;
		}
		public override string ToString()
		{
			if (m_StringGenerated)
			{
				return m_String;
			}
			m_String = string.Format("{0}{1}{2}{3}",m_Path, m_LastWrite,m_Size, m_Frame );
			m_StringGenerated = true;
			return m_String;
		}
	}
}
