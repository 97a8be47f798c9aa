using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Dranefen.Imaging
{
	public class ImageEditor : IDisposable
	{
		private bool m_ValidateImageData;
		protected string m_SourceFilename;
		protected ImageFormat m_OriginalFormat;
		protected bool m_ReadOnly;
		protected Bitmap m_Bitmap;
		protected Stream m_OpenedBitmap;

		public ImageEditor(string filename) { LoadImage(filename); }

		public ImageEditor(string filename, bool validateImageData) { LoadImage(filename, validateImageData); }

		public ImageEditor(string filename, bool validateImageData, bool readOnly) { LoadImage(filename, validateImageData, readOnly); }

		public ImageEditor(Bitmap bitmap) { LoadImage(bitmap); }

		public ImageEditor(Stream stream) { LoadImage(stream); }

		/// <summary>
		/// Loads a image from a stream.
		/// </summary>
		/// <param name="bitmapStream">The stream, that contains image data.</param>
		public void LoadImage(Stream bitmapStream)
		{
			LoadImage(bitmapStream, true, false);
		}

		/// <summary>
		/// Loads a image from a file.
		/// </summary>
		/// <param name="filename">The file to load.</param>
		public void LoadImage(string filename)
		{
			LoadImage(filename, true, false);
		}

		/// <summary>
		/// Loads a image from a file.
		/// </summary>
		/// <param name="filename">The file to load.</param>
		/// <param name="validateImageData">
		/// Specifies, whether or not to validate the image data. If image data is not
		/// validated, a fairly better loading performance is achieved.
		/// </param>
		public void LoadImage(string filename, bool validateImageData)
		{
			LoadImage(filename, validateImageData, false);
		}

		/// <summary>
		/// Loads a image from a file.
		/// </summary>
		/// <param name="filename">The file to load.</param>
		/// <param name="validateImageData">
		/// Specifies, whether or not to validate the image data. If image data is not
		/// validated, a fairly better loading performance is achieved.
		/// </param>
		/// <param name="readOnly">
		/// Specifies, whether or not the image should be loaded in read only state.
		/// In read only state, using of methods, that changes the image may cause
		/// exceptions.
		/// </param>
		public void LoadImage(string filename, bool validateImageData, bool readOnly)
		{
			// Loading again closes the stream behind the previous image first; that image must not
			// be used after this point.
			if (m_OpenedBitmap != null)
				m_OpenedBitmap.Close();

			m_ValidateImageData = validateImageData;
			m_SourceFilename = filename;

			// Write access is requested unless readOnly is set. Without it, a read-only file, or
			// one another process holds open for writing, fails to open here.
			m_OpenedBitmap = new FileStream(filename, FileMode.Open,
				(readOnly ? FileAccess.Read : FileAccess.ReadWrite), FileShare.Read);

			// GDI+ needs the source stream to stay open for as long as the bitmap lives, so the
			// stream is kept in m_OpenedBitmap instead of being closed here. FileShare.Read lets
			// other readers open the file meanwhile.
			m_Bitmap = Image.FromStream(m_OpenedBitmap, false, validateImageData) as Bitmap;
			m_OriginalFormat = m_Bitmap.RawFormat;
			m_ReadOnly = readOnly;
		}

		/// <summary>
		/// Loads a image from a stream.
		/// </summary>
		/// <param name="bitmapStream">The stream to load.</param>
		/// <param name="validateImageData">
		/// Specifies, whether or not to validate the image data. If image data is not
		/// validated, a fairly better loading performance is achieved.
		/// </param>
		/// <param name="readOnly">
		/// Specifies, whether or not the image should be loaded in read only state.
		/// In read only state, using of methods, that changes the image may cause
		/// exceptions.
		/// </param>
		public void LoadImage(Stream bitmapStream, bool validateImageData, bool readOnly)
		{
			if (m_OpenedBitmap != null)
				m_OpenedBitmap.Close();

			// The caller's stream is taken over: it stays open for the bitmap and is closed by the
			// next load or by Dispose.
			m_OpenedBitmap = bitmapStream;
			m_Bitmap = (Bitmap)Image.FromStream(m_OpenedBitmap, false, validateImageData);
			m_OriginalFormat = m_Bitmap.RawFormat;
			m_ReadOnly = readOnly;
		}

		/// <summary>
		/// Loads a image from a bitmap object.
		/// </summary>
		/// <param name="bitmap">The bitmap object to load.</param>
		public void LoadImage(Bitmap bitmap)
		{
			if (m_OpenedBitmap != null)
				m_OpenedBitmap.Close();

			// The caller's bitmap is used directly, so resize, crop and other edits apply to that
			// object or replace it.
			m_Bitmap = bitmap;
			m_OriginalFormat = bitmap.RawFormat;
		}

		/// <summary>
		/// Saves the image in the specified stream. The format is same as the original.
		/// </summary>
		/// <param name="stream">The stream, which to save the image in.</param>
		public void SaveImage(Stream stream)
		{
			SaveImage(stream, m_OriginalFormat);
		}

		/// <summary>
		/// Saves the image in the specified stream.
		/// </summary>
		/// <param name="stream">The stream, which to save the image in.</param>
		/// <param name="format">
		/// The <see cref="System.Drawing.Imaging.ImageFormat"/> object, that
		/// contains the image format.
		/// </param>
		public void SaveImage(Stream stream, ImageFormat format)
		{
			SaveImage(stream, format, (EncoderParameters)null);
		}

		/// <summary>
		/// Saves the image in the specified stream.
		/// </summary>
		/// <param name="stream">The stream, which to save the image in.</param>
		/// <param name="format">
		/// The <see cref="System.Drawing.Imaging.ImageFormat"/> object, that
		/// contains the image format.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(Stream stream, ImageFormat format, EncoderParameters parameters)
		{
			SaveImage(stream, (Bitmap[])null, format, parameters);
		}

		/// <summary>
		/// Saves the image in the specified stream.
		/// </summary>
		/// <param name="stream">The stream, which to save the image in.</param>
		/// <param name="additionalFrames">The additional frames to save.</param>
		/// <param name="format">
		/// The <see cref="System.Drawing.Imaging.ImageFormat"/> object, that
		/// contains the image format.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(Stream stream, Bitmap[] additionalFrames, ImageFormat format, EncoderParameters parameters)
		{
			ImageCodecInfo codecInfo = ImagingHelpers.GetCodecFromFormat(format);

			// A format with no installed encoder falls back to JPEG instead of failing.
			if (codecInfo == null)
				codecInfo = ImagingHelpers.GetCodecFromFormat(ImageFormat.Jpeg);

			SaveImage(stream, additionalFrames, codecInfo, parameters);
		}

		/// <summary>
		/// Saves the image in the specified stream.
		/// </summary>
		/// <param name="stream">The stream, which to save the image in.</param>
		/// <param name="additionalFrames">The additional frames to save.</param>
		/// <param name="codecInfo">
		/// The <see cref="System.Drawing.Imaging.ImageCodecInfo"/> object, that
		/// contains the pixel codec information.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(Stream stream, Bitmap[] additionalFrames, ImageCodecInfo codecInfo, EncoderParameters parameters)
		{
			if (m_Bitmap == null)
				throw new FileLoadException(String.Join("", new string[]
				{
					"1066",
					"1103",
					"1089",
					"1090",
					"1100",
					" ",
					"1080",
					"1079",
					"1086",
					"1073",
					"1088",
					"1072",
					"1078",
					"1077",
					"1085",
					"1080",
					"1103",
					" ",
					"1085",
					"1077",
					" ",
					"1079",
					"1072",
					"1075",
					"1088",
					"1091",
					"1078",
					"1077",
					"1085",
					"1086"
				}));

			if (stream == null)
				throw new ArgumentNullException(String.Join("", new string[]
				{
					"1076",
					"1086",
					"1089",
					"1090",
					"1080",
					"1075",
					"1085",
					"1072",
					" ",
					"1087",
					"1086",
					"1090",
					"1086",
					"1082",
					"1086",
					"1084"
				}));

			// An empty array counts as no extra frames, so a plain single-frame save is done.
			bool multiFrame = (additionalFrames != null) && (additionalFrames.Length > 0);

			// Width, height, thumbnail and description are written into m_Bitmap itself before
			// encoding. The in-memory image keeps these changes after the save.
			SaveExifData(EXIFIDCodes.ExifImageWidth, m_Bitmap.Width);
			SaveExifData(EXIFIDCodes.ExifImageHeight, m_Bitmap.Height);
			SaveThumbnail();
			SaveDescription();

			// The MultiFrame flag has to be passed to the first Save; without it the encoder does
			// not accept the SaveAdd calls that follow.
			if (multiFrame)
				AddMultiFrameFlag(ref parameters);

			m_Bitmap.Save(stream, codecInfo, parameters);

			// Each extra frame is appended as a new page, then Flush finishes the file. The frames
			// keep the order of the array.
			if (multiFrame)	// Multi-frame support
			{
				EncoderParameters addParameters = new EncoderParameters(1);
				addParameters.Param = (new EncoderParameter[] { new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage) });

				try
				{
				foreach (Bitmap additionalFrame in additionalFrames)
					m_Bitmap.SaveAdd(additionalFrame, addParameters);

				// The same parameter set is reused with Flush replacing the page flag, so only one
				// flag is ever passed to a SaveAdd call.
				addParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);

				m_Bitmap.SaveAdd(addParameters);
				}
				catch (NotImplementedException)
				{
					WritePages(stream, additionalFrames);
				}
			}
		}

		/// <summary>
		/// Saves the image in the specified file. The format is same as the original.
		/// </summary>
		/// <param name="filename">The file, which to save the image in.</param>
		public void SaveImage(string filename)
		{
			SaveImage(filename, m_OriginalFormat);
		}

		/// <summary>
		/// Saves the image in the specified file.
		/// </summary>
		/// <param name="filename">The file, which to save the image in.</param>
		/// <param name="format">
		/// The <see cref="System.Drawing.Imaging.ImageFormat"/> object, that
		/// contains the image format.
		/// </param>
		public void SaveImage(string filename, ImageFormat format)
		{
			SaveImage(filename, format, (EncoderParameters)null);
		}

		/// <summary>
		/// Saves the image in the specified file.
		/// </summary>
		/// <param name="filename">The file, which to save the image in.</param>
		/// <param name="format">
		/// The <see cref="System.Drawing.Imaging.ImageFormat"/> object, that
		/// contains the image format.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(string filename, ImageFormat format, EncoderParameters parameters)
		{
			SaveImage(filename, format, true, parameters);
		}

		/// <summary>
		/// Saves the image in the specified file.
		/// </summary>
		/// <param name="filename">The file, which to save the image in.</param>
		/// <param name="format">
		/// The <see cref="System.Drawing.Imaging.ImageFormat"/> object, that
		/// contains the image format.
		/// </param>
		/// <param name="autoExtension">
		/// Specifies, whether or not the file extension of this file shoul be
		/// changed to the file extension of the specified image format.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(string filename, ImageFormat format, bool autoExtension, EncoderParameters parameters)
		{
			SaveImage(filename, (Bitmap[])null, format, autoExtension, parameters);
		}

		/// <summary>
		/// Saves the image in the specified file.
		/// </summary>
		/// <param name="filename">The file, which to save the image in.</param>
		/// <param name="codecInfo">
		/// The <see cref="System.Drawing.Imaging.ImageCodecInfo"/> object, that
		/// contains the pixel codec information.
		/// </param>
		/// <param name="autoExtension">
		/// Specifies, whether or not the file extension of this file shoul be
		/// changed to the file extension of the specified image format.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(string filename, ImageCodecInfo codecInfo, bool autoExtension, EncoderParameters parameters)
		{
			SaveImage(filename, (Bitmap[])null, codecInfo, autoExtension, parameters);
		}

		/// <summary>
		/// Saves the image in the specified file.
		/// </summary>
		/// <param name="filename">The file, which to save the image in.</param>
		/// <param name="additionalFrames">The additional frames to save.</param>
		/// <param name="format">
		/// The <see cref="System.Drawing.Imaging.ImageFormat"/> object, that
		/// contains the image format.
		/// </param>
		/// <param name="autoExtension">
		/// Specifies, whether or not the file extension of this file shoul be
		/// changed to the file extension of the specified image format.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(string filename, Bitmap[] additionalFrames, ImageFormat format, bool autoExtension, EncoderParameters parameters)
		{
			ImageCodecInfo codecInfo = ImagingHelpers.GetCodecFromFormat(format);

			// Lookup order is the given format, then the file's extension, then JPEG.
			if (codecInfo == null)
				codecInfo = ImagingHelpers.GetCodecFromFilename(filename);

			if (codecInfo == null)
				codecInfo = ImagingHelpers.GetCodecFromFormat(ImageFormat.Jpeg);

			SaveImage(filename, additionalFrames, codecInfo, autoExtension, parameters);
		}

		/// <summary>
		/// Saves the image in the specified file.
		/// </summary>
		/// <param name="filename">The file, which to save the image in.</param>
		/// <param name="additionalFrames">The additional frames to save.</param>
		/// <param name="codecInfo">
		/// The <see cref="System.Drawing.Imaging.ImageCodecInfo"/> object, that
		/// contains the pixel codec information.
		/// </param>
		/// <param name="autoExtension">
		/// Specifies, whether or not the file extension of this file shoul be
		/// changed to the file extension of the specified image format.
		/// </param>
		/// <param name="parameters">
		/// The <see cref="System.Drawing.Imaging.EncoderParameters"/> object, that
		/// contains the encoder parameters.
		/// </param>
		public void SaveImage(string filename, Bitmap[] additionalFrames, ImageCodecInfo codecInfo, bool autoExtension, EncoderParameters parameters)
		{
			if (m_Bitmap == null)
				throw new FileLoadException(String.Join("", new string[]
				{
					"1066",
					"1103",
					"1089",
					"1090",
					"1100",
					" ",
					"1080",
					"1079",
					"1086",
					"1073",
					"1088",
					"1072",
					"1078",
					"1077",
					"1085",
					"1080",
					"1103",
					" ",
					"1085",
					"1077",
					" ",
					"1079",
					"1072",
					"1075",
					"1088",
					"1091",
					"1078",
					"1077",
					"1085",
					"1086"
				}));

			if (filename == null)
				throw new ArgumentNullException(String.Join("", new string[]
				{
					"1080",
					"1084",
					"1077",
					" ",
					"1092",
					"1072",
					"1081",
					"1083",
					"1072",
					" ",
					"1087",
					"1086",
					"1090",
					"1086",
					"1082",
					"1072"
				}));

			bool multiFrame = (additionalFrames != null) && (additionalFrames.Length > 0);
			string newFilename = filename;
			FileStream fileStream = null;

			try
			{
				SaveExifData(EXIFIDCodes.ExifImageWidth, m_Bitmap.Width);
				SaveExifData(EXIFIDCodes.ExifImageHeight, m_Bitmap.Height);
				SaveThumbnail();
				SaveDescription();

				if (autoExtension)
				{
					// Only the first pattern is used, e.g. "*.JPG;*.JPEG" becomes ".jpg".
					string extension = codecInfo.FilenameExtension.Split(new char[] { ';' }).GetValue(0) as string;

					extension = extension.Replace("*", String.Empty).ToLower();

					newFilename = Path.ChangeExtension(newFilename, extension);
				}

				// FileMode.Create truncates an existing file, so a failed encode leaves a cut-off
				// file behind.
				fileStream = new FileStream(newFilename, FileMode.Create, FileAccess.Write, FileShare.Read);

				if (multiFrame)
					AddMultiFrameFlag(ref parameters);

				m_Bitmap.Save(fileStream, codecInfo, parameters);

				if (multiFrame)	// Multi-frame support
				{
					EncoderParameters addParameters = new EncoderParameters(1);
					addParameters.Param = (new EncoderParameter[] { new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage) });

					try
					{
					foreach (Bitmap additionalFrame in additionalFrames)
						m_Bitmap.SaveAdd(additionalFrame, addParameters);

					addParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);

					m_Bitmap.SaveAdd(addParameters);
					}
					catch (NotImplementedException)
					{
						WritePages(fileStream, additionalFrames);
					}
				}

				// The stream is closed and cleared here so that the finally block closes it only
				// on an exception path.
				fileStream.Close();
				fileStream = null;
			}
			finally
			{
				if (fileStream != null)
					fileStream.Close();

				fileStream = null;
			}
		}

		/// <summary>
		/// Existing parameters are copied and the MultiFrame flag is appended, e.g. 2 parameters
		/// become 3. A null set becomes a new set holding only the flag. Through ref, the caller's
		/// variable then points to the new array.
		/// </summary>
		private void AddMultiFrameFlag(ref EncoderParameters parameters)
		{
			int paramsLength = (parameters != null ? parameters.Param.Length : 0);
			EncoderParameter[] newParams = new EncoderParameter[paramsLength + 1];

			for (int i = 0; i < paramsLength; i++)
				newParams[i] = parameters.Param[i];

			newParams[paramsLength] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);

			if (parameters == null)
				parameters = new EncoderParameters(1);

			parameters.Param = newParams;
		}

		private void SaveExifData(EXIFIDCodes id, int value)
		{
			PropertyItem propItem = null;
			// The int is stored as its 4 bytes in machine order, e.g. 1024 becomes 00 04 00 00 on
			// little-endian Windows.
			byte[] temp = BitConverter.GetBytes(value);

			try
			{
				try
				{
					// GetPropertyItem throws when the image has no such item; the exception is
					// swallowed so a new item is created below.
					propItem = m_Bitmap.GetPropertyItem((int)id);
				}
				catch
				{
				}

				if (propItem == null)
					propItem = ExifEditor.CreatePropertyItem(4, (int)id, temp.Length, temp);
				else
				{
					propItem.Value = temp;
					propItem.Len = temp.Length;
				}

				// Any failure, such as a format that holds no metadata, is ignored and the save
				// goes on without this value.
				m_Bitmap.SetPropertyItem(propItem);
			}
			catch
			{
			}
		}

		private void SaveDescription()
		{
			try
			{
				// The bytes carry no trailing zero, so the stored length equals the text length,
				// 24.
				byte[] description = System.Text.Encoding.ASCII.GetBytes("Dranefen Image Converter");
				PropertyItem propItem = null;

				try
				{
					// As in SaveExifData, an absent item throws and falls through to creating one.
					propItem = m_Bitmap.GetPropertyItem(305);
				}
				catch
				{
				}

				if (propItem == null)
					propItem = ExifEditor.CreatePropertyItem(2, 305, description.Length, description);
				else
				{
					propItem.Value = description;
					propItem.Len = description.Length;
				}

				m_Bitmap.SetPropertyItem(propItem);
			}
			catch
			{
			}
		}

		private void SaveThumbnail()
		{
			MemoryStream thumbnailStream = null;
			MemoryStream bitmapStream = null;
			Image sourceImage = null;

			try
			{
				try
				{
					// The thumbnail is only rebuilt when the image already has one. Otherwise the
					// lookup throws and the catch below skips this step.
					PropertyItem item = m_Bitmap.GetPropertyItem(20507);

					if (item != null)
					{
						byte[] thumbnail = item.Value;

						thumbnailStream = new MemoryStream(thumbnail.Length);
						thumbnailStream.Write(thumbnail, 0, thumbnail.Length);
						thumbnailStream.Position = 0L;

						sourceImage = Image.FromStream(thumbnailStream);

						// The new thumbnail keeps the old thumbnail's size. It is a proportional
						// fit of the current image with no padding, so it matches the edited
						// picture.
						Dranefen.Thumbnails.ThumbnailAttributes thumbnailAttributes =
							new Dranefen.Thumbnails.ThumbnailAttributes(sourceImage.Size, Dranefen.Thumbnails.ThumbnailFitTypes.ProportionalFit);

						thumbnailAttributes.LeaveEmptyRegions = false;

						Bitmap newThumbnailBitmap = Dranefen.Thumbnails.ThumbnailCreator.FromImage(m_Bitmap, thumbnailAttributes);

						bitmapStream = new MemoryStream();
						// The rebuilt thumbnail is always encoded as JPEG, whatever format the old
						// one had.
						newThumbnailBitmap.Save(bitmapStream, System.Drawing.Imaging.ImageFormat.Jpeg);
						bitmapStream.Position = 0L;
						byte[] newThumbnail = bitmapStream.ToArray();

						item.Value = newThumbnail;
						item.Len = (int)newThumbnail.Length;

						m_Bitmap.SetPropertyItem(item);
					}
				}
				catch
				{
				}
			}
			finally
			{
				if (thumbnailStream != null)
					thumbnailStream.Dispose();

				thumbnailStream = null;

				if (sourceImage != null)
					sourceImage.Dispose();

				sourceImage = null;

				if (bitmapStream != null)
					bitmapStream.Dispose();

				bitmapStream = null;
			}
		}

		private void CleanupStreams()
		{
			if (m_OpenedBitmap != null)
				m_OpenedBitmap.Close();

			m_OpenedBitmap = null;
			m_Bitmap.Dispose();
			m_Bitmap = null;
		}

		public void Resize(ushort percents)
		{
			this.Resize(percents, percents);
		}

		public void Resize(ushort widthRatio, ushort heightRatio)
		{
			float xScale = (float)widthRatio / 100f;
			float yScale = (float)heightRatio / 100f;

			// Sizes are truncated, e.g. 150% of 333 pixels is 499.5 and becomes 499. A ratio of 0
			// gives a zero size, which Bitmap does not accept.
			this.Resize(new Size((int)(xScale * m_Bitmap.Width), (int)(yScale * m_Bitmap.Height)));
		}

		public void Resize(Size newSize)
		{
			// The new bitmap replaces m_Bitmap. The old stream stays open and is still closed by
			// Dispose or the next load.
			m_Bitmap = new Bitmap(m_Bitmap, newSize);
		}

		public void RotateFlip(RotateFlipType rotateFlipType)
		{
			RotateFlip(this.m_Bitmap, rotateFlipType);
		}

		public void Rotate(RotateType rotateType)
		{
			RotateImage(this.m_Bitmap, rotateType);
		}

		public void Crop(Rectangle target)
		{
			CropImage(ref this.m_Bitmap, target);
		}

		public void Flip(FlipType flipType)
		{
			FlipImage(this.m_Bitmap, flipType);
		}

		public void AddWatermark(string text, Point location, Font font, Color color, float rotateAngle, bool shadowed)
		{
			AddWatermarkToImage(this.m_Bitmap, text, location, font, color, rotateAngle, shadowed);
		}

		public static Bitmap ConvertIndexedToARGB(Bitmap bitmap)
		{
			return ConvertIndexedToARGB(bitmap, false);
		}

		public static Bitmap ConvertIndexedToARGB(Bitmap bitmap, bool disposeOld)
		{
			// Only indexed pixel formats are converted; any other bitmap is returned
			// as it is.
			if ((bitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed || bitmap.PixelFormat == PixelFormat.Format8bppIndexed)
			{
				Bitmap newBitmap = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
				Graphics g = Graphics.FromImage(newBitmap);

				g.PageUnit = GraphicsUnit.Pixel;
				g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
				g.Dispose();

				// Without disposeOld the caller still owns the source and must dispose it.
				if (disposeOld)
					bitmap.Dispose();

				return newBitmap;
			}

			return bitmap;
		}

		public static Bitmap GetUnlockedCopy(string filename)
		{
			string path = filename;
			using (Bitmap source = Image.FromFile(path) as Bitmap)
				return GetUnlockedCopy(source);
		}

		public static Bitmap GetUnlockedCopy(Bitmap i)
		{
			// The copy is drawn into a new bitmap, so it no longer depends on the file or stream
			// of the source. Graphics.FromImage does not accept indexed pixel formats, so those
			// throw here.
			Bitmap copy = new Bitmap(i.Width, i.Height, i.PixelFormat);
			Graphics g = Graphics.FromImage(copy);

			g.DrawImage(i, 0, 0);
			g.Dispose();

			return copy;
		}

		public static void CropImage(ref Bitmap image, Rectangle cropTarget)
		{
			// The source is disposed and the caller's reference is replaced with the cropped
			// bitmap. Parts of the target outside the source stay empty in the result.
			Bitmap croppedBitmap = new Bitmap(cropTarget.Width, cropTarget.Height, image.PixelFormat);
			Graphics g = Graphics.FromImage(croppedBitmap);

			g.PageUnit = GraphicsUnit.Pixel;
			g.DrawImage(image, new Rectangle(0, 0, cropTarget.Width, cropTarget.Height),
				cropTarget, GraphicsUnit.Pixel);

			g.Dispose();
			image.Dispose();
			image = croppedBitmap;
		}

		public static void FlipImage(Bitmap image, FlipType flipType)
		{
			FlipType type = flipType;

			switch (type)
			{
				case FlipType.FlipHorizontal:
					RotateFlip(image, RotateFlipType.RotateNoneFlipX);
					break;

				case FlipType.FlipVertical:
					// Rotating by 180 degrees and then flipping on X amounts to a vertical flip.
					RotateFlip(image, RotateFlipType.Rotate180FlipX);
					break;

				case FlipType.FlipHorizontalVertical:
					// Flipping both ways is the same as a 180 degree rotation.
					RotateFlip(image, RotateFlipType.Rotate180FlipNone);
					break;
			}
		}

		public static void RotateImage(Bitmap image, RotateType rotateType)
		{
			RotateType type = rotateType;

			switch (type)
			{
				case RotateType.Rotate90:
					RotateFlip(image, RotateFlipType.Rotate90FlipNone);
					break;

				case RotateType.Rotate180:
					RotateFlip(image, RotateFlipType.Rotate180FlipNone);
					break;

				case RotateType.Rotate270:
					RotateFlip(image, RotateFlipType.Rotate270FlipNone);
					break;
			}
		}

		public static void AddWatermarkToImage(Bitmap image, string text, Point location, Font font, Color color, float rotateAngle, bool shadowed)
		{
			// The shadow offset is 5% of the font size, at least 1 pixel, e.g. 30 gives 1 and 40
			// gives 2.
			int shadowOffsetSize = (int)(font.Size * 0.05f);

			if (shadowOffsetSize < 1)
				shadowOffsetSize = 1;

			Graphics g = Graphics.FromImage(image);

			g.PageUnit = GraphicsUnit.Pixel;

			if (rotateAngle != 0)
			{
				Matrix mtx = g.Transform;
				SizeF size = g.MeasureString(text, font);

				// The rotation turns around the centre of the measured text box, so the text turns
				// in place instead of around the image origin.
				mtx.RotateAt(rotateAngle, new PointF(location.X + size.Width / 2, location.Y + size.Height / 2));
				g.Transform = mtx;
			}

			// The shadow is black with the text's alpha and is drawn first, so the text lands on
			// top of it.
			if (shadowed)
				g.DrawString(text, font, new SolidBrush(Color.FromArgb(color.A, 0, 0, 0)),
					new Point(location.X + shadowOffsetSize, location.Y + shadowOffsetSize));

			g.DrawString(text, font, new SolidBrush(color), location);

			g.Dispose();
			g = null;
		}

		private static void RotateFlip(Bitmap image, RotateFlipType rotateFlipType)
		{
			image.RotateFlip(rotateFlipType);
		}

		private void ConvertIndexedToARGB()
		{
			m_Bitmap = ConvertIndexedToARGB(m_Bitmap);
		}

		public bool ReadOnly
		{
			get { return this.m_ReadOnly; }
		}

		public Bitmap Bitmap
		{
			get { return m_Bitmap; }
		}

		public int Width
		{
			get { return m_Bitmap.Width; }
		}

		public int Height
		{
			get { return m_Bitmap.Height; }
		}

		public bool Loaded
		{
			get { return (m_Bitmap != null); }
		}

		#region IDisposable Members

		/// <summary>
		/// Only the stream is closed; m_Bitmap is not disposed and stays reachable through the
		/// Bitmap property.
		/// </summary>
		public void Dispose()
		{
			if (m_OpenedBitmap != null)
				m_OpenedBitmap.Close();
		}

		/// <summary>
		/// The finalizer closes the stream only if Dispose was never called.
		/// </summary>
		~ImageEditor()
		{
			if (m_OpenedBitmap != null)
				m_OpenedBitmap.Close();

			m_OpenedBitmap = null;
			m_Bitmap = null;
		}

		#endregion

		// Where GDI+ has no SaveAdd (libgdiplus), the image and its extra frames are written again
		// as the pages of one TIFF.
		private void WritePages(Stream stream, Bitmap[] additionalFrames)
		{
			List<Bitmap> pages = new List<Bitmap>(additionalFrames);
			pages.Insert(0, m_Bitmap);
			stream.Position = 0;
			stream.SetLength(0);
			TiffPagesWriter.Write(stream, pages);
		}
	}
}
