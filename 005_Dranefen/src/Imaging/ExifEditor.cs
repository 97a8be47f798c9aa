using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dranefen.General;

namespace Dranefen.Imaging
{
	#region class ExifEditor
	
	/// <summary>
	/// This class is built as another level of functionality that gets wrapped on top of ImageEditor class
	/// </summary>
	public sealed class ExifEditor : ImageEditor
	{
		#region private variables
		/// <summary>
		/// {0} receives the tag id in hexadecimal. See GetTagTitle.
		/// </summary>
		internal static string EMPTYTITLE = "Tag #{0}";
		private int maxInt = Int32.MaxValue;
		private Int64 maxUInt = 4294967296;
		private UInt16 maxShort = 32767;
		private int maxUShort = 65536;
		private int maxUByte = 256;
		private byte maxSByte = 127;
		/// <summary>
		/// Loaded during static initialisation and shared by all instances and static lookups.
		/// </summary>
		private static XmlDocument xmlMetaData = applyMeta();
		private static List<ExifTag> m_TagCollection = null;
		#endregion
		#region constructors

		/// <summary>
		/// Constructor. Overloaded.
		/// </summary>
		/// <param name="filename">Name of the file with the image to load</param>
		/// <param name="validateImageData">Indicates if Image file should be validated</param>
		/// <param name="readOnly">Indicates if this object is accessing image file in a read-only mode</param>
		public ExifEditor(string filename, bool validateImageData, bool readOnly): base(filename, validateImageData, readOnly) {}

		public ExifEditor(string filename, bool validateImageData): base(filename, validateImageData) {}

		public ExifEditor(string filename): base(filename) {}

		public ExifEditor(Bitmap bitmap): base(bitmap)	{}

		public ExifEditor(Stream stream): base(stream) {}

		#endregion

		#region helpers functions

		/// <summary>
		/// Converts two signed integers into one Rational. Rational stores a Numerator and a Denominator in one long.
		/// </summary>
		/// <param name="numerator">Value of the Numerator</param>
		/// <param name="denominator">Value of the denominator</param>
		/// <param name="signed">Indicates if the rational is Signed</param>
		private byte[] BytesFromRational(long numerator, long denominator, bool signed)
		{
			byte[] longBytes = new byte[8];
			
			long longDenominator = 0;
			long longNumerator = 0;

			if (signed == true)
			{
				if (numerator < 0)
				{
					// Negative signed parts are stored as their 32-bit two's complement by adding
					// 2^32 (maxUInt). For example, -3 becomes 4294967293, which is written as
					// bytes FD FF FF FF.
					longNumerator = numerator + maxUInt;
				}
				else
				{
					longNumerator = numerator;
				}

				if (denominator < 0)
				{
					longDenominator = denominator + maxUInt;
				}
				else
				{
					longDenominator = denominator;
				}
			}
			else
			{
				longNumerator = numerator;
				longDenominator = denominator;
			}

			// The numerator goes in bytes 0-3 and the denominator in bytes 4-7, least significant
			// byte first. This is the same layout the readers below decode.
			longBytes[0] = (byte) (longNumerator & 0xff);
			longBytes[1] = (byte) ((longNumerator >> 8) & 0xff) ;
			longBytes[2] = (byte) ((longNumerator >> 16) & 0xff);
			longBytes[3] = (byte) ((longNumerator >> 24) & 0xff);
			longBytes[4] = (byte) (longDenominator & 0xff);
			longBytes[5] = (byte) ((longDenominator >> 8) & 0xff);
			longBytes[6] = (byte) ((longDenominator >> 16) & 0xff);
			longBytes[7] = (byte) ((longDenominator >> 24) & 0xff);

			return longBytes;
		}

		/// <summary>
		/// Extracts bytes from a single SByte
		/// </summary>
		private byte[] BytesFromSByte(byte b)
		{
			byte[] byteArray = new byte[1];
			byteArray[0] = b;
			return byteArray;
		}

		/// <summary>
		/// Extracts bytes from a single signed SByte
		/// </summary>
		private byte[] BytesFromSByte(sbyte b)
		{
			byte[] byteArray = new byte[1];

			if (b < 0)
			{
				// Adding 256 maps -1 to 255 and -128 to 128, which is the unsigned byte with the
				// same bit pattern.
				byteArray[0] = (byte)(b + maxUByte);
			}
			else
			{
				byteArray[0] = (byte)b;
			}

			return byteArray;
		}

		/// <summary>
		/// Extracts bytes from a single signed short
		/// </summary>
		private byte[] BytesFromShort(Int16 n)
		{
			byte[] byteArray = new byte[2];

			ushort m = 0;

			if (n < 0)
			{
				// Adding 65536 maps -2 to 65534, written as bytes FE FF.
				m = (ushort)(n + maxUShort);
			}
			else 
			{
				m = (ushort) n;
			}

			byteArray[0] = (byte)(m & 0xff);
			byteArray[1] = (byte)((m >> 8) & 0xff);

			return byteArray;
		}

		/// <summary>
		/// Extracts bytes from a single unsigned short
		/// </summary>
		private byte[] BytesFromUShort(ushort n)
		{
			byte[] byteArray = new byte[2];
			byteArray[0] = (byte)(n & 0xff);
			byteArray[1] = (byte)((n >> 8) & 0xff);
			return byteArray;
		}

		/// <summary>
		/// Extracts bytes from a single signed int
		/// </summary>
		private byte[] BytesFromInt(Int32 n)
		{
			byte[] byteArray = new byte[4];

			uint m = 0;

			if (n < 0)
			{
				// n + maxUInt is computed as Int64, so -1 becomes 4294967295 before the narrowing
				// cast to uint.
				m = (uint)(n + maxUInt);
			}
			else 
			{
				m = (uint) n;
			}

			byteArray[0] = (byte) (m & 0xff);
			byteArray[1] = (byte) ((m >> 8) & 0xff) ;
			byteArray[2] = (byte) ((m >> 16) & 0xff);
			byteArray[3] = (byte) ((m >> 24) & 0xff);

			return byteArray;
		}

		/// <summary>
		/// Extracts bytes from a single unsigned int
		/// </summary>
		private byte[] BytesFromUInt(uint n)
		{
			byte[] byteArray = new byte[4];

			byteArray[0] = (byte) (n & 0xff);
			byteArray[1] = (byte) ((n >> 8) & 0xff) ;
			byteArray[2] = (byte) ((n >> 16) & 0xff);
			byteArray[3] = (byte) ((n >> 24) & 0xff);

			return byteArray;
		}

		private byte[] BytesFromString(string s, EncodingType encodeType)
		{
			if (string.IsNullOrEmpty(s))
			{
				return null;
			}

			switch (encodeType)
			{
				case EncodingType.ASCII:
					return  Encoding.ASCII.GetBytes(s);

				case EncodingType.UTF8:
					return  Encoding.UTF8.GetBytes(s);

				case EncodingType.Unicode:
					return Encoding.Unicode.GetBytes(s);

				default:
					return Encoding.Default.GetBytes(s);
			}
		}

		/// <summary>
		/// Converts an Int32 that holds an unsigned integer value to a double that holds its actual value
		/// </summary>
		/// <param name="n">Int32 value to be translated</param>
		/// <returns>Double that holds the correct value of the integer</returns>
		private double UIntToDouble(double n)
		{
			double m = n;

			// Values above Int32.MaxValue are read as 32-bit two's complement. For example,
			// 4294967295 minus 2^32 gives -1.
			if (m > maxInt)
				return (n - maxUInt);
			
			return n;
		}

		/// <summary>
		/// Converts an UInt32 to signed Int32
		/// </summary>
		private int UnsignedIntToSigned(uint nUn)
		{
			ulong n =  nUn;

			if ((long)n > maxInt)
			{
				// Same mapping as UIntToDouble, done in long so that the subtraction cannot
				// overflow int.
				return (int)((long)nUn - maxUInt);
			}
			else
			{
				return (int)nUn;
			}
		}

		private short UnsignedShortToSigned(ushort nUn)
		{
			ushort n = nUn;

			// 32768-65535 map to negative values. For example, 65535 - 65536 = -1.
			if (n > maxShort)
			{
				return (short)(nUn - maxUShort);
			}
			else
			{
				return (short)nUn;
			}
		}

		private sbyte UnsignedSByteToSigned(byte bVal)
		{
			byte b = bVal;

			// 128-255 map to negative values. For example, 200 - 256 = -56.
			if (b > maxSByte)
			{
				return (sbyte)(bVal - maxUByte);
			}
			else
			{
				return (sbyte)bVal;
			}
		}

		#region private functions used for searching and indexing operations

		/// <summary>
		/// Finds the index of the properties with the specified identifier
		/// </summary>
		private int GetPropertyIndex(EXIFIDCodes id)
		{
			// PropertyItems is read on every iteration. The result is -1 when the bitmap has no
			// item with this id.
			for (int i = 0; i < m_Bitmap.PropertyItems.Length; i++)
			{
				if (m_Bitmap.PropertyItems[i].Id == (int)id)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Finds the index of the properties with the specified identifier
		/// </summary>
		private int GetPropertyIndex(string id)
		{
			for (int i = 0; i < m_Bitmap.PropertyItems.Length; i++)
			{
				// On a match this returns the property Id, not the array position, because callers
				// use the result as an identifier.
				if (((EXIFIDCodes)m_Bitmap.PropertyItems[i].Id).ToString() == id)
				{
					return m_Bitmap.PropertyItems[i].Id;
				}
			}

			return -1;
		}

		#endregion
		#endregion

		#region get operations

		#region Obsolete get functions


		/// <summary>	
		/// Gets metadata by identifier
		/// </summary>
		/// <param name="id">Identifier of the metadata</param>
		/// <returns>PropertyItem with the image property</returns>
		public PropertyItem GetPropertyByID(int id) 
		{ 
			return GetPropertyByID(this.m_Bitmap, id); 
		}

		/// <summary>
		/// Gets metadata by identifier
		/// </summary>
		/// <param name="id">Identifier of the metadata</param>
		/// <returns>PropertyItem with the image property</returns>
		public PropertyItem GetPropertyByID(EXIFIDCodes id) 
		{
			return GetPropertyByID(this.m_Bitmap, id); 
		}
				
		/// <summary>
		/// Searches for a property with the exact property name (such as 'BrightnessValue', or 'Brightness') among available properties from the GDIplus Image.PropertyItems[]
		/// </summary>
		/// <param name="propertyName">Name of the EXIF property (Brightness, Flash, Orientation)</param> 
		/// <returns>Property ID if one is found, -1 otherwise</returns>
		public int GetProperyIDbyName(string propertyName)
		{
			int num;

			if (this.m_Bitmap != null)
			{
				try
				{
					num = GetPropertyIndex(propertyName);

					if (num != -1)
						return (int)num;
					else 
						return -1;
				}
				catch 
				{
					return -1;
				}
			}

			return -1;
		}

		#endregion

		/// <summary>
		/// Gets all properties attached to the current bitmap
		/// </summary>
		/// <returns>An array of PropertyItem objects</returns>
		public PropertyItem[] GetAllProperties()
		{
			if (this.m_Bitmap != null)
			{
				return this.m_Bitmap.PropertyItems;
			}
			else
			{
				throw new FileLoadException("Bitmap");
			}
		}

		#region work with properties always returns readable strings

		/// <summary>
		/// Gets a readable string representation of the property
		/// </summary>
		/// <param name="id">Identifier of the property to retrieve</param>
		/// <returns>A string including the value</returns>
		public string GetPropertyString(EXIFIDCodes id)
		{
			return GetPropertyString(id, null, "", true);
		}

		/// <summary>
		/// Gets a readable string representation of the property
		/// </summary>
		/// <param name="id">Identifier of the property to retrieve</param>
		/// <returns>A string including the value</returns>
		public string GetPropertyString(EXIFIDCodes id, string section)
		{
			return GetPropertyString(id, section, "", true);
		}

		/// <summary>
		/// Gets a readable string representation of the property
		/// </summary>
		/// <param name="id">Identifier of the property to retrieve</param>
		/// <param name="format">Format for numeric values</param>
		/// <returns>A string including the value</returns>
		public string GetPropertyString(EXIFIDCodes id, string section, string format)
		{
			return GetPropertyString(id, section, format, true);
		}

		/// <summary>
		/// Gets a readable string representation of the property
		/// </summary>
		/// <param name="id">Identifier of the property to retrieve</param>
		/// <param name="calculateFractions">
		/// Indicates if a numeric relational value should be interpreted as a floating point value is denominator is not 0,
		/// or reflect the actual values as X / Y
		/// </param>
		/// <returns>A string including the value</returns>
		public string GetPropertyString(EXIFIDCodes id, string section, bool calculateFractions)
		{
			return GetPropertyString(id, section, "", calculateFractions);
		}

		/// <summary>
		/// Gets a readable string representation of the property
		/// </summary>
		/// <param name="id">Identifier of the property to retrieve</param>
		/// <param name="calculateFractions">
		/// Indicates if a numeric relational value should be interpreted as a floating point value is denominator is not 0,
		/// or reflect the actual values as X / Y
		/// </param>
		/// <returns>A string including the value</returns>
		public string GetPropertyString(EXIFIDCodes id, bool calculateFractions)
		{
			return GetPropertyString(id, null, "", calculateFractions);
		}

		/// <summary>
		/// Gets a readable string representation of the property
		/// </summary>
		/// <param name="id">Identifier of the property to retrieve</param>
		/// <param name="format">Format for numeric values</param>
		/// <param name="calculateFractions">
		/// Indicates if a numeric relational value should be interpreted as a floating point value is denominator is not 0,
		/// or reflect the actual values as X / Y
		/// </param>
		/// <returns>A string including the value</returns>
		public string GetPropertyString(EXIFIDCodes id, string section, string format, bool calculateFractions)
		{
			return GetPropertyString(this.GetPropertyByID(id), section, format, calculateFractions);
		}

		/// <summary>
		/// Converts a raw PropertyItem into a readable string
		/// </summary>
		public string GetPropertyString(PropertyItem property, string section, string format, bool calculateFractions)
		{
			if (property == null)
			{
				return null;
			}
			
			try
			{
				ExifTag tag = GetTagDetailsByID((EXIFIDCodes)property.Id);

				uint uiVal = 0;
				ulong luiVal = 0;
				string res = null;

				switch ((EXIFPropertyTypes)(property.Type))
				{
					case (EXIFPropertyTypes.ExifTypeSignedByte):
						// Only the first byte is read, so multi-value byte tags show just their
						// first element.
						sbyte sb = UnsignedSByteToSigned(property.Value[0]);
						res = sb.ToString(format);
						break;

					case EXIFPropertyTypes.ExifTypeUnsignedByte:
						res = property.Value[0].ToString(format);
						break;
					
					case EXIFPropertyTypes.ExifTypeString:
						
						// Empty or missing string data reads as an empty string rather than null.
						if (property.Value == null || property.Value.Length == 0)
						{
							res = string.Empty;
							break;
						}
						
						if (IsDateTimeTag((EXIFIDCodes)property.Id))
						{
							try
							{
								DateTime val = ConvertToDateTime(System.Text.Encoding.ASCII.GetString(property.Value));
								res = val.ToString();
							}
							catch
							{
								res = "Bad Date";
							}
						}
						else
						{
							switch (((EXIFIDCodes)property.Id))
							{
								default:
									switch (tag.EncodeAs)
									{
										case EncodingType.ASCII:
											// Trailing and leading NULs and spaces are trimmed,
											// since stored EXIF strings are usually
											// NUL-terminated.
											res = System.Text.Encoding.ASCII.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});
											break;

										case EncodingType.Default:
											res = System.Text.Encoding.Default.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});
											break;

										case EncodingType.Unicode:
											res = System.Text.Encoding.Unicode.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});
											break;

										case EncodingType.UTF8:
											res = System.Text.Encoding.UTF8.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});
											break;

										default:
											res = System.Text.Encoding.Default.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});
											break;
									}
									break;
							}
						}

						break;

					case EXIFPropertyTypes.ExifTypeUnsignedChar:
					case EXIFPropertyTypes.ExifTypeSignedChar:

						// The two-byte value is assembled little-endian. For example, bytes 03 00
						// give 3, which is then looked up in the XML value table.
						uiVal |= (UInt32)property.Value[0];
						uiVal |= (UInt32)property.Value[1] << 8;

						switch (property.Type)
						{
								#region ExifTypeUnsignedChar
							case (short)EXIFPropertyTypes.ExifTypeUnsignedChar:

								string str = GetSingleTagValue((EXIFIDCodes)property.Id, section, uiVal.ToString());

								// When the table has no matching entry, the number itself is
								// shown.
								if (str == null)
								{
									res = uiVal.ToString();
								}
								else
								{
									res = str;
								}

								break;
								#endregion

								#region ExifTypeSignedChar
							case (short)EXIFPropertyTypes.ExifTypeSignedChar:
								res = UnsignedShortToSigned((ushort)uiVal).ToString(format);
								break;
								#endregion

						} // switch Type

						break;


					case EXIFPropertyTypes.ExifTypeSignedInt:
					case EXIFPropertyTypes.ExifTypeUnsignedInt:

						uiVal |= (UInt32)property.Value[0];
						uiVal |= (UInt32)property.Value[1] << 8;
						uiVal |= (UInt32)property.Value[2] << 16;
						uiVal |= (UInt32)property.Value[3] << 24;

						switch (property.Type)
						{
							case (short)EXIFPropertyTypes.ExifTypeSignedInt:

								res = UnsignedIntToSigned(uiVal).ToString(format);

								break;
								
							default:
								res = uiVal.ToString(format);
								break;
						}
						break;


					case EXIFPropertyTypes.ExifTypeUnsignedRational:
					case EXIFPropertyTypes.ExifTypeSignedRational:
						{
							long Numerator = 0, Denominator = 0;

							Numerator |= (UInt32)property.Value[0];
							// The shift happens in int, then the cast to UInt32 restores the
							// unsigned bit pattern. The long therefore holds 0 to 4294967295.
							Numerator |= (UInt32)(property.Value[1] << 8);
							Numerator |= (UInt32)(property.Value[2] << 16);
							Numerator |= (UInt32)(property.Value[3] << 24);
							Denominator |= (UInt32)property.Value[4];
							Denominator |= (UInt32)(property.Value[5] << 8);
							Denominator |= (UInt32)(property.Value[6] << 16);
							Denominator |= (UInt32)(property.Value[7] << 24);

							if (property.Type == (short)EXIFPropertyTypes.ExifTypeSignedRational)
							{
								Numerator = (long)UIntToDouble(Numerator);
								Denominator = (long)UIntToDouble(Denominator);
							}

							if (calculateFractions == true)
							{
								// A zero denominator is not checked on this path. Float division
								// yields Infinity or NaN instead of the message used below.
								float iRes = (float)Numerator / (float)Denominator;
								res = iRes.ToString(format);
							}
							else
							{
								// A denominator of 1 prints just the numerator. For example, 5/1
								// shows "5" and 1/250 shows "1/250".
								switch ((int)Denominator)
								{
									case 0:
										res = "Denominator value shouldn't be 0!";
										break;

									case 1:
										res = Numerator.ToString();
										break;

									default:
										res = string.Format("{0}/{1}", Numerator.ToString(), Denominator.ToString());
										break;
								}
							}
						}
						break;

					case EXIFPropertyTypes.ExifTypeFloat:

						uiVal |= (UInt32)property.Value[0];
						uiVal |= (UInt32)property.Value[1] << 8;
						uiVal |= (UInt32)property.Value[2] << 16;
						uiVal |= (UInt32)property.Value[3] << 24;

						res = BitConverter.ToSingle(BitConverter.GetBytes(uiVal), 0).ToString(format);
						break;


					case EXIFPropertyTypes.ExifTypeDouble:

						luiVal |= (UInt64)property.Value[0];
						luiVal |= ((UInt64)property.Value[1] << 8);
						luiVal |= ((UInt64)property.Value[2] << 16);
						luiVal |= ((UInt64)property.Value[3] << 24);
						luiVal |= ((UInt64)property.Value[4] << 32);
						luiVal |= ((UInt64)property.Value[5] << 40);
						luiVal |= ((UInt64)property.Value[6] << 48);
						luiVal |= ((UInt64)property.Value[7] << 56);

						res = BitConverter.Int64BitsToDouble((long)luiVal).ToString(format);
						break;
												
					case EXIFPropertyTypes.ExifTypeUndefined:
						EXIFIDCodes exifID = (EXIFIDCodes)property.Id;
						switch (exifID)
						{
							case EXIFIDCodes.ComponentsConfiguration:
								string tempStr = null;
								// Only the first four bytes are read. Codes outside 1-6 add
								// nothing, so bytes 1,2,3,0 give "YCbCr".
								for (int i = 0; i < 4; i++)
								{
									switch (property.Value[i])
									{
										case (byte)1:
											tempStr = tempStr + "Y";
											break;

										case (byte)2:
											tempStr = tempStr + "Cb";
											break;

										case (byte)3:
											tempStr = tempStr + "Cr";
											break;

										case (byte)4:
											tempStr = tempStr + "R";
											break;

										case (byte)5:
											tempStr = tempStr + "G";
											break;

										case (byte)6:
											tempStr = tempStr + "B";
											break;

										default:
											break;
									}
								}
								res = tempStr;
								break;
							default:
								// The length comes from Len, not from the array length.
								res = System.Text.Encoding.ASCII.GetString(property.Value, 0, property.Len);
								break;
						}
						break;

				}// Switch propertyType

				return res;
			}
			catch
			{
				return null;
			}
		}

		#endregion

		#region work with properties always returns raw strings

		public string GetRawPropertyString(EXIFIDCodes id)
		{
			return GetRawPropertyString(this.GetPropertyByID(id), null, false);
		}

		public string GetRawPropertyString(EXIFIDCodes id, string format, bool calculateFractions)
		{
			return GetRawPropertyString(this.GetPropertyByID(id), format, calculateFractions);
		}

		public string GetRawPropertyString(PropertyItem property, bool calculateFractions)
		{
			return GetRawPropertyString(property, null, calculateFractions);
		}

		/// <summary>
		/// Converts a raw PropertyItem into the string
		/// </summary>
		public string GetRawPropertyString(PropertyItem property, string format, bool calculateFractions)
		{
			if (property == null)
			{
				return null;
			}

			// first retrieve the properties from tag details
			ExifTag tag = GetTagDetailsByID((EXIFIDCodes)property.Id);
			//read the basic property
			EXIFPropertyTypes propType = (EXIFPropertyTypes)(property.Type);

			//auxillary information
			EXIFIDCodes id = (EXIFIDCodes) property.Id;
			UInt32 uiVal = 0;
			ulong luiVal = 0;
			
			long numerator;
			long denominator;
			float RationalVal;

			switch (propType)
			{
				 case  EXIFPropertyTypes.ExifTypeSignedByte:
						 return UnsignedSByteToSigned(property.Value[0]).ToString(format);

				 case  EXIFPropertyTypes.ExifTypeUnsignedByte:
						 return property.Value[0].ToString(format);

				case EXIFPropertyTypes.ExifTypeString:
					{
						if (ExifEditor.IsDateTimeTag((EXIFIDCodes)property.Id))
						{
							// Date strings are returned as stored, without trimming or parsing.
							return System.Text.Encoding.ASCII.GetString(property.Value);
						}
						else
						{
							if (property.Value == null || property.Value.Length == 0)
							{
								return string.Empty;
							}
							else
							{
								switch (tag.EncodeAs)
								{
									case EncodingType.ASCII:
										return System.Text.Encoding.ASCII.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});

									case EncodingType.Default:
										return System.Text.Encoding.Default.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});

									case EncodingType.Unicode:
										return System.Text.Encoding.Unicode.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});

									case EncodingType.UTF8:
										return System.Text.Encoding.UTF8.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});

									default:
										return System.Text.Encoding.Default.GetString(property.Value).Trim(new char[2] {(char)0, (char)32});
								}
							}
						}
					}
				 
				case EXIFPropertyTypes.ExifTypeUnsignedChar:
				case EXIFPropertyTypes.ExifTypeSignedChar:

					uiVal |= (UInt32)property.Value[0];
					uiVal |= (UInt32)property.Value[1] << 8;

					if (property.Type == (short)EXIFPropertyTypes.ExifTypeSignedChar)
					{
						 return UnsignedShortToSigned((ushort)uiVal).ToString(format);
					}
					else
					{
						return uiVal.ToString(format);
					}

				case EXIFPropertyTypes.ExifTypeSignedInt:
				case EXIFPropertyTypes.ExifTypeUnsignedInt:

					uiVal |= (UInt32)property.Value[0];
					uiVal |= (UInt32)property.Value[1] << 8;
					uiVal |= (UInt32)property.Value[2] << 16;
					uiVal |= (UInt32)property.Value[3] << 24;

					if (property.Type == (short)EXIFPropertyTypes.ExifTypeSignedInt)
					{
						return UnsignedIntToSigned(uiVal).ToString(format);
					}
					else
					{
						return uiVal.ToString(format);
					}
				
				case EXIFPropertyTypes.ExifTypeSignedRational:
				case EXIFPropertyTypes.ExifTypeUnsignedRational:
					
					numerator = 0;
					denominator = 0;
					
					numerator |= (UInt32)property.Value[0];
					numerator |= (UInt32)(property.Value[1] << 8);
					numerator |= (UInt32)(property.Value[2] << 16);
					numerator |= (UInt32)(property.Value[3] << 24);
					denominator |= (UInt32)property.Value[4];
					denominator |= (UInt32)(property.Value[5] << 8);
					denominator |= (UInt32)(property.Value[6] << 16);
					denominator |= (UInt32)(property.Value[7] << 24);

					if (property.Type == (short)EXIFPropertyTypes.ExifTypeSignedRational)
					{
						numerator =  (long)UIntToDouble (numerator);
						denominator = (long)UIntToDouble(denominator);
					}

					if (calculateFractions == true)
					{
						RationalVal = (float) numerator / (float) denominator;
						return RationalVal.ToString(format);
					}
					else
					{
						// Uses the full long denominator, unlike the readable version, which casts
						// to int first.
						switch (denominator)
						{
							case 0:
								return "Denominator value shouldn't be 0!";

							case 1:
								return numerator.ToString ();

							default : 
								return string.Format ("{0}/{1}", numerator.ToString (), denominator.ToString () );
							
						}
					}
					
				case EXIFPropertyTypes.ExifTypeFloat:

					uiVal |= (UInt32)property.Value[0];
					uiVal |= (UInt32)property.Value[1] << 8;
					uiVal |= (UInt32)property.Value[2] << 16;
					uiVal |= (UInt32)property.Value[3] << 24;

					double iName = BitConverter.ToSingle(BitConverter.GetBytes(uiVal), 0);
					
					return iName.ToString(format);

				case EXIFPropertyTypes.ExifTypeDouble:
					
					luiVal |=(UInt64)property.Value[0];
					luiVal |=((UInt64)property.Value[1] << 8);
					luiVal |=((UInt64)property.Value[2] << 16);
					luiVal |=((UInt64)property.Value[3] << 24);
					luiVal |=((UInt64)property.Value[4] << 32);
					luiVal |=((UInt64)property.Value[5] << 40);
					luiVal |=((UInt64)property.Value[6] << 48);
					luiVal |=((UInt64)property.Value[7] << 56);
					
					return BitConverter.Int64BitsToDouble((long)luiVal).ToString(format);

				case EXIFPropertyTypes.ExifTypeUndefined:
				default:
					// Undefined and unknown types have no raw text form here, so they return null.
					return null;
			}
		}

		public RationalNumber GetRationalValue(PropertyItem exifProperty)
		{
			switch ((EXIFPropertyTypes)exifProperty.Type)
			{
				case EXIFPropertyTypes.ExifTypeSignedRational:
				case EXIFPropertyTypes.ExifTypeUnsignedRational:
					break;

				default:
					// Only the two rational types are accepted. Any other type throws before any
					// bytes are read.
					throw new ArgumentException("The property value type is not a rational. Use conversion methods specific to other types", "exifProperty");
			}

			long numerator = 0;
			long denominator = 0;

			numerator |= (UInt32)exifProperty.Value[0];
			numerator |= (UInt32)(exifProperty.Value[1] << 8);
			numerator |= (UInt32)(exifProperty.Value[2] << 16);
			numerator |= (UInt32)(exifProperty.Value[3] << 24);
			denominator |= (UInt32)exifProperty.Value[4];
			denominator |= (UInt32)(exifProperty.Value[5] << 8);
			denominator |= (UInt32)(exifProperty.Value[6] << 16);
			denominator |= (UInt32)(exifProperty.Value[7] << 24);

			if (exifProperty.Type == (short)EXIFPropertyTypes.ExifTypeSignedRational)
			{
				numerator = (long)UIntToDouble(numerator);
				denominator = (long)UIntToDouble(denominator);
			}

			return RationalNumber.CreateValues(numerator, denominator);
		}

		/// <summary>
		/// Gets the tag details for the specified identifier
		/// </summary>
		public ExifTag GetTagDetailsByID(int id)
		{
			return GetTagDetails((EXIFIDCodes)id);
		}

		/// <summary>
		/// Gets the tag details for the specified identifier, completing them from the image property when needed
		/// </summary>
		public ExifTag GetTagDetailsByID(EXIFIDCodes id)
		{
			PropertyItem property;
			ExifTag tag = GetTagDetails(id);

			// The reference comparison catches the shared Empty instance. In that case, or when
			// the XML has no entry, a tag is built entirely from the image's own property if the
			// image has one.
			if (tag == null || (object)tag == (object)ExifTag.Empty)
			{
				property = this.GetPropertyByID(id);
				if (property != null)
				{
					tag = ExifTag.CreateTagFromProperty(property);
				}
			}
			else if (tag.Type == default(EXIFPropertyTypes))
			{
				property = this.GetPropertyByID(id);
				if (property != null)
				{
					ExifTag.CompleteTagFromProperty(ref tag, property);
				}
				else
				{
					return null;
				}
			}

			return tag;
		}

		#endregion

		#endregion

		#region set operations
		public void SetProperty(ExifTag tagMeta)
		{
			byte[] data = new byte[0];

			switch (tagMeta.Type)
			{
				case EXIFPropertyTypes.ExifTypeString:

					string val = string.Empty;

					if (IsDateTimeTag((EXIFIDCodes)tagMeta.ID) == true)
					{
						// Date tags are written with the current time in EXIF layout. Other string
						// tags get an empty value, because tagMeta.Default is not used for
						// strings.
						val = FormatExifDateTime(DateTime.Now);
					}

					switch (tagMeta.EncodeAs)
					{
						case EncodingType.Default:
							data = System.Text.Encoding.Default.GetBytes(val);
							break;

						case EncodingType.ASCII:
							data = System.Text.Encoding.ASCII.GetBytes(val);; 
							break;

						case EncodingType.UTF8:
							data = System.Text.Encoding.UTF8.GetBytes(val);
							break;

						case EncodingType.Unicode:
							data = System.Text.Encoding.Unicode.GetBytes(val);
							break;
					}

					break;

				case EXIFPropertyTypes.ExifTypeUnsignedByte: // 1
					// The byte is widened to short, so two little-endian bytes are written even
					// though the type is a single byte.
					data = BitConverter.GetBytes((short)byte.Parse(tagMeta.Default));
					break;

				case EXIFPropertyTypes.ExifTypeUnsignedChar: // 3
					data = BitConverter.GetBytes(ushort.Parse(tagMeta.Default));
					break;

				case EXIFPropertyTypes.ExifTypeUnsignedInt: // 4
					data = BitConverter.GetBytes(uint.Parse(tagMeta.Default));
					break;

				case EXIFPropertyTypes.ExifTypeUnsignedRational: // 5
					int num, den;
					// Default is expected as "numerator/denominator". Anything else yields 0/1, as
					// set up in GetNumeratorDenominator.
					GetNumeratorDenominator (tagMeta, out num, out den);
					data = BytesFromRational (num, den, false);
					break;
					#region signed types
				case EXIFPropertyTypes.ExifTypeSignedByte:// 6
					 data = BitConverter.GetBytes((short)sbyte.Parse(tagMeta.Default)); 
					break;

				case EXIFPropertyTypes.ExifTypeSignedChar: // 8
					data = BitConverter.GetBytes(Int16.Parse(tagMeta.Default)); 
					break;

				case EXIFPropertyTypes.ExifTypeSignedInt: // 9
					data = BitConverter.GetBytes(Int32.Parse(tagMeta.Default)); 
					break;

				case EXIFPropertyTypes.ExifTypeSignedRational:// 10
					int n, d;
					GetNumeratorDenominator (tagMeta, out n, out d);
					data = BytesFromRational (n, d, true);
					break;

				case EXIFPropertyTypes.ExifTypeFloat: // 11
					data = BitConverter.GetBytes(Single.Parse(tagMeta.Default));
					break;

				case EXIFPropertyTypes.ExifTypeDouble: // 12
					data = BitConverter.GetBytes(Double.Parse(tagMeta.Default));
					break;
					#endregion
				case EXIFPropertyTypes.ExifTypeUndefined: // 7
					break;
			}

			// An empty array is passed for undefined or unhandled types, so the property is stored
			// with length 0.
			SetProperty((Int16)tagMeta.Type, tagMeta.ID, data);
		}

		private static void GetNumeratorDenominator (ExifTag tag, out int num, out int den)
		{
			// 0/1 is the value used when Default is empty, has no single '/', or a part fails to
			// parse. A part that fails TryParse is set to 0, so "5/x" gives a denominator of 0.
			num = 0;
			den = 1;
			if (string.IsNullOrEmpty (tag.Default) == false)
			{
				string[] tmp = tag.Default.Split ('/');
				if (tmp != null)
				{
					if (tmp.Length == 2)
					{
						int.TryParse (tmp[0], out num);
						int.TryParse (tmp[1], out den);
					}
				}
			}
		}

		public void SetProperty(int id, DateTime time, EncodingType encodeAs)
		{
			string val = FormatExifDateTime (time);
			SetProperty( id, val, encodeAs);
		}

		private static string FormatExifDateTime (DateTime binaryTime)
		{
			// Produces "yyyy:MM:dd HH:mm:ss", the same 19-character layout ConvertToDateTime reads
			// back by fixed positions.
			string val = string.Format("{0} {1}", binaryTime.ToString("yyyy:MM:dd"), binaryTime.ToString("HH:mm:ss"));
			return val;
		}
				
		/// <summary>
		/// Re-assign a created or loaded property.
		/// </summary>
		public void SetProperty(PropertyItem property)
		{
			if (m_Bitmap == null)
			{
				throw new FileLoadException("Bitmap");
			}
			m_Bitmap.SetPropertyItem(property);
		}
		
		/// <summary>
		/// Creates or updates a property with specified type, id, and raw byte array data
		/// This method should be used when creating or modifing binary metadata. It offers the
		/// most flexible and granuler control over properties
		/// </summary>
		public void SetProperty(Int16 type, int id, byte[] value)
		{
			if (m_Bitmap == null)
			{
				throw new FileLoadException("Bitmap");
			}
         
			int propIndex = GetPropertyIndex((EXIFIDCodes)id);
			PropertyItem prop = null;

			if (propIndex != -1)
			{
				// An existing item is reused and given the new type, length and value.
				// SetPropertyItem must still be called, because changes to the returned item alone
				// do not reach the bitmap.
				prop = GetPropertyByID((EXIFIDCodes)id);

				prop.Type = type;
				prop.Id = id;
				// Len follows the array length, so a null value is stored with length 0.
				prop.Len = (value == null) ? 0 : value.Length;
				prop.Value = value;
			}
			else
			{
				int len = (value != null) ? (value.Length) : (0);
				prop = CreatePropertyItem(type, id, len, value);
				
			}

			m_Bitmap.SetPropertyItem(prop);
		}
				
		/// <summary>
		/// Creates or changes the value of a property to the byte value
		/// Only properties of type ExifTypeUnsignedByte and ExifTypeUndefined take byte values
		/// Attempting to set a byte value for a property of another type will convert the value byte value to the specifed type
		/// </summary>
		public void SetProperty(int id, byte value)
		{		
			// The byte is widened to Int16, so two bytes are stored under a one-byte type.
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeUnsignedByte, id, BitConverter.GetBytes((Int16)value));
		}
		
		/// <summary>
		/// Creates or changes the value of a property to the sbyte value
		/// Only properties of type ExifTypeSignedByte and ExifTypeUndefined take byte values
		/// Attempting to set a byte value for a property of another type will convert the value byte value to the specifed type
		/// </summary>
		/// <param name="value">sbyte value</param>
		public void SetProperty(int id, sbyte value)
		{		
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeSignedByte, id, BitConverter.GetBytes((Int16)value));
		}
		
		/// <summary>
		/// Creates or changes the value of a property to the  Int16 value
		/// Only properties of type ExifTypeSignedChar take Int16 values
		/// Attempting to set a Int16 value for a property of another type will convert the value byte value to the specifed type
		/// </summary>
		/// <param name="value">Int16 value</param>
		public void SetProperty(int id, Int16 value)
		{		
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeSignedChar, id, BitConverter.GetBytes(value));
		}
		
		/// <summary>
		/// Creates or changes the value of a property to the ushort value
		/// Only properties of type ExifTypeUnsignedChar take ushort values
		/// Attempting to set a ushort value for a property of another type will convert the value byte value to the specifed type
		/// </summary>
		/// <param name="value">Int16 value</param>
		public void SetProperty(int id, ushort value)
		{
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeUnsignedChar, id, BitConverter.GetBytes(value));
		}

		public void SetProperty(int id, Int32 value)
		{
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeSignedInt, id, BitConverter.GetBytes(value));
		}

		public void SetProperty(int id, UInt32 value)
		{
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeUnsignedInt, id, BitConverter.GetBytes(value));
		}

		public void SetProperty(int id, Double value)
		{
			try
			{
				SetProperty((Int16)EXIFPropertyTypes.ExifTypeDouble, id, BitConverter.GetBytes(value));
			}
			catch
			{
				throw;
			}
		}

		public void SetProperty(int id, float value)
		{
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeFloat, id, BitConverter.GetBytes(value));
		}
		
		public void SetProperty(int id, string value, EncodingType encodeUsing)
		{
			byte[] data = BytesFromString(value, encodeUsing);
			SetProperty((Int16)EXIFPropertyTypes.ExifTypeString, id, data);
		
		}
		
		#region tricky set functions

		public void SetProperty(int id, long numerator, long denominator, bool signed)
		{
			if (signed)
			{
				SetProperty((Int16)EXIFPropertyTypes.ExifTypeSignedRational, id, BytesFromRational(numerator, denominator, signed));
			}
			else				
			{
				SetProperty((Int16)EXIFPropertyTypes.ExifTypeUnsignedRational, id, BytesFromRational(numerator, denominator, signed));
			}
		}
		#endregion

		#endregion

		#region Tag-related static metadata functions
		public void RemoveProperty(int id)
		{
			// There is no null check on the bitmap here, unlike the SetProperty overloads.
			m_Bitmap.RemovePropertyItem(id);
		}

		public void RemoveProperty(EXIFIDCodes id)
		{
			RemoveProperty((int)id);
		}

		/// <summary>
		/// Gets property by id
		/// </summary>
		public static PropertyItem GetPropertyByID(Bitmap bitmap, EXIFIDCodes id)
		{
			return GetPropertyByID(bitmap, (int)id);
		}

		/// <summary>
		/// Gets property by id
		/// </summary>
		public static PropertyItem GetPropertyByID(Bitmap bitmap, int id) 
		{ 
			// A null bitmap, or an id the bitmap lacks, gives null. The exception from
			// GetPropertyItem is swallowed.
			if (bitmap != null)
			{
				try
				{
					PropertyItem item;
					item = bitmap.GetPropertyItem(id);
					return item;
				} 
				catch 
				{
					PropertyItem property = null;
					return property;
				} 
			}
			return null; 
		}

		public static bool IsDateTimeTag(EXIFIDCodes id)
		{
			// The ID attribute is compared numerically in XPath, so the decimal form of the id
			// matches the entry.
			XmlNode node = xmlMetaData.SelectSingleNode(string.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]", (int)id));
			if (node != null)
			{
				XmlAttribute attr = node.Attributes["IsDateTime"];
				// Only the exact text "True" marks a date tag. A missing attribute or any other
				// spelling means false.
				if (attr == null || attr.Value != "True")
				{
				
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// Gets a title for the tag
		/// </summary>
		public static string GetTagTitle(EXIFIDCodes id)
		{
			XmlNode node = xmlMetaData.SelectSingleNode(string.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]", (int)id));
			if (node != null)
			{
				XmlNode titleNode = node.Attributes["Title"];
				if (titleNode != null)
				{
					return titleNode.Value;
				}
			}
			
			// When there is no title, the id is shown in hexadecimal. For example, id 36867 gives
			// "Tag #9003".
			return string.Format(EMPTYTITLE, ((int)id).ToString("X"));
		}

		/// <summary>
		/// Gets the tag value table
		/// </summary>
		/// <returns>Values for the tag</returns>
		public static Hashtable GetTagValues(EXIFIDCodes id)
		{
			return GetTagValues(id, null);
		}

		/// <summary>
		/// Gets the tag value table for specific section
		/// </summary>
		/// <returns>Values for the tag</returns>
		public static Hashtable GetTagValues(EXIFIDCodes id, string section)
		{
			try
			{
				Hashtable table = new Hashtable();

				XmlNodeList nodeList;

				if (string.IsNullOrEmpty(section))
				{
					nodeList = xmlMetaData.SelectNodes(String.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]/Values/Value", ((int)id).ToString()));
				}
				else
				{
					// The section text is placed inside quotes in the XPath. A section containing
					// an apostrophe breaks the query, and the catch then returns null.
					nodeList = xmlMetaData.SelectNodes(string.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]/Values[@Section='{1}']/Value", (int)id, section));
				}

				if (nodeList != null && nodeList.Count > 0)
				{
					foreach (XmlNode node in nodeList)
					{
						// A duplicate Key or a Value without a Key attribute throws. The catch
						// turns that into null for the whole table, not a partial one.
						table.Add(node.Attributes["Key"].Value, node.InnerText);
					}
				}
				else
				{
					// Null, not an empty table, means the tag has no value list, which lets
					// callers tell "no table" apart from "no match".
					return null;
				}

				return table;
			}
			catch
			{
				return null;
			}
		}


		public static string GetSingleTagValue(EXIFIDCodes id, string raw)
		{		
			return GetSingleTagValue(id, null, raw);
		}

		public static string GetSingleTagValue(EXIFIDCodes id, string section, string raw)
		{
			XmlNode node;

			if (string.IsNullOrEmpty(section) == false)
			{
				// Only the first Value node is read here, and only to check it for Bits/Shift
				// attributes. The lookup by key follows below.
				node = xmlMetaData.SelectSingleNode(String.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]/Values[@Section='{1}']/Value", ((int)id).ToString(), section));
			}
			else
			{
				node = xmlMetaData.SelectSingleNode(String.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]/Values/Value", ((int)id).ToString()));
			}

			if (node == null)
			{
				return null;
			}

			XmlAttribute bits = node.Attributes["Bits"];
			XmlAttribute shiftAttr = node.Attributes["Shift"];
			if (bits != null && shiftAttr != null)
			{
				int shift = int.Parse(shiftAttr.Value);
				int orBitCount = int.Parse(bits.Value);
				//get the mask
				int mask = ((1 << orBitCount) - 1) << shift;
				//shift the bit to get the right valuea
				int newResult = (mask & int.Parse(raw)) >> shift;
				raw = newResult.ToString();
			}

			if (string.IsNullOrEmpty(section) == false)
			{
				node = xmlMetaData.SelectSingleNode(String.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]/Values[@Section='{1}']/Value[@Key={2}]", 
					((int)id).ToString(), section, raw));
			}
			else
			{
				// The key is inserted unquoted, so it is compared numerically. A raw value that is
				// not numeric finds nothing, and null is returned.
				node = xmlMetaData.SelectSingleNode(String.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]/Values/Value[@Key={1}]", ((int)id).ToString(), raw));
			}

			if (node != null)
			{
				return node.InnerText;
			}
			else
			{
				return null;
			}
		}

		public static string GetTagDescription(EXIFIDCodes id)
		{
			XmlNode node = xmlMetaData.SelectSingleNode(string.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]/Description", (int)id));

			if (node != null)
			{
				return node.InnerText;
			}
			else
			{
				return null;
			}
		}


		public string GetTagUnits(EXIFIDCodes id)
		{
			XmlNode node = xmlMetaData.SelectSingleNode(string.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]", (int)id));
			if (node != null)
			{
				XmlNode title = node.Attributes["Units"];
				if (title != null)
				{
					return title.Value;
				}
				else
				{
					return null;
				}

			}
			else
			{
				return null;
			}

		}

		private static XmlDocument applyMeta()
		{
			// Runs once, during static initialisation. If the bundled XML fails to load, every
			// later use of the type fails with a TypeInitializationException.
			string xmlData = Resources.ExifTagsMetaXml;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlData);

			return xmlDoc;
		}

		public static ExifTag GetTagDetails(EXIFIDCodes id)
		{
			try
			{
				XmlNode node = xmlMetaData.SelectSingleNode(string.Format("ExifTagsMeta/ExifTagInfo[@ID={0}]", (int)id));

				// A new XmlSerializer is created on each call. AvailableTags, by contrast, reuses
				// one serializer for its whole loop.
				XmlSerializer serializer = new XmlSerializer(typeof(ExifTag));
				// A missing entry makes node null. The resulting exception is caught, so unknown
				// ids return null.
				StringReader reader = new StringReader(node.OuterXml);
				ExifTag tag = (ExifTag)serializer.Deserialize(reader);
				reader.Close();

				return tag;
			}
			catch 
			{
				return null;
			}
		}

		#endregion
		#region static operations

		public static bool IsPropertiesEqual(Bitmap image1, Bitmap image2, EXIFIDCodes id)
		{
			return IsPropertiesEqual(image1, image2, (int)id);
		}

		public static bool IsPropertiesEqual(Bitmap image1, Bitmap image2, int id)
		{
			PropertyItem item1 = ExifEditor.GetPropertyByID(image1, id);
			PropertyItem item2 = ExifEditor.GetPropertyByID(image2, id);

			if (item1 != null && item2 != null)
			{
				if (item1.Id != item2.Id)
					return false;

				if (item1.Type != item2.Type)
					return false;

				if (item1.Len != item2.Len)
					return false;

				// Len has already been compared. The loop walks item1.Value, so both arrays are
				// assumed to have at least that many bytes.
				for (int i = 0; i < item1.Value.Length; i++)
				{
					if (item1.Value[i] != item2.Value[i])
						return false;
				}

				return true;
			}

			// Both images lacking the property counts as equal. One having it and the other not
			// counts as unequal.
			if (item1 == null && item2 == null)
			{
				return true;
			}

			return false;
		}

		public static PropertyItem ClonePropertyItem(PropertyItem itemToClone)
		{
			return CreatePropertyItem(itemToClone.Type, itemToClone.Id, itemToClone.Len, itemToClone.Value);
		}

		/// <summary>
		/// Creates a new image property item
		/// </summary>
		public static PropertyItem CreatePropertyItem(Int16 type, int id, int len, byte[] value)
		{
			// PropertyItem has no public constructor in System.Drawing, so a template item is
			// taken from a bundled image and then overwritten. Every field that matters is set
			// below, so nothing from the template's own value survives.
			Image img = Resources.propertyItem;
			PropertyItem prop = img.PropertyItems[0];

			prop.Type = type;
			prop.Len = len;
			prop.Id = id;
			if (value != null)
			{
				// Value is copied into a new array, so the caller's array can be changed later
				// without touching the returned item.
				prop.Value = new byte[value.Length];
				value.CopyTo(prop.Value, 0);
			}
			else
			{
				prop.Value = null;
			}

			return prop;
		}

		public static void CloneExif(Bitmap sourceBitmap, Bitmap targetBitmap)
		{
			// Items are written one by one, so properties the target already has and the source
			// lacks are kept.
			foreach (PropertyItem property in sourceBitmap.PropertyItems)
			{
				targetBitmap.SetPropertyItem(property);
			}
		}

		/// <summary>
		/// Nobody knows why co converted string don't get recoginized by. NET DateTime class
		/// </summary>
		public static DateTime ConvertToDateTime(string exifDateTime)
		{
			string year, month, day, hour, minute, second;
			int yearVal, monthVal, dayVal, hourVal, minuteVal, secondVal;

			// Reads fixed positions of "yyyy:MM:dd HH:mm:ss". A string shorter than 19 characters
			// throws from Substring, and any non-digit throws from int.Parse. Separators are never
			// checked.
			year = exifDateTime.Substring(0, 4);
			month = exifDateTime.Substring(5, 2);
			day = exifDateTime.Substring(8, 2);
			hour = exifDateTime.Substring(11, 2);
			minute = exifDateTime.Substring(14, 2);
			second = exifDateTime.Substring(17, 2);

			yearVal = int.Parse(year);
			monthVal = int.Parse(month);
			dayVal = int.Parse(day);
			hourVal = int.Parse(hour);
			minuteVal = int.Parse(minute);
			secondVal = int.Parse(second);

			// Out-of-range parts, such as month 13, throw here. GetPropertyString catches this and
			// shows "Bad Date".
			DateTime dtVal = new DateTime(yearVal, monthVal, dayVal, hourVal, minuteVal, secondVal);

			return dtVal;
    }

    #endregion

    public static List<ExifTag> AvailableTags
    {
        get
        {
            // The list is built on first access and then shared by every caller. Changes made to
            // the returned list persist for the rest of the process.
            if (m_TagCollection == null)
            {
                m_TagCollection = new List<ExifTag>();

                XmlSerializer serializer = new XmlSerializer(typeof(ExifTag));
                XmlNodeList nodeList = xmlMetaData.SelectNodes("ExifTagsMeta/ExifTagInfo");
                if (nodeList != null)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        StringReader reader = new StringReader(node.OuterXml);
                        ExifTag tag = (ExifTag)serializer.Deserialize(reader);
                        reader.Close();

                        m_TagCollection.Add(tag);
                    }
                }
            }

            return m_TagCollection;
        }

    }

	#region static
		public static Bitmap CreateExifContainer(Bitmap image)
		{
			// A 1x1 bitmap is used as a pixel-free holder whose only purpose is to carry the
			// copied property items. The caller owns the returned container.
			Bitmap container = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			
			ExifEditor editor = new ExifEditor(container);
			if (image.PropertyItems != null)
			{
				if (image.PropertyItems.Length > 0)
				{
					for (int i = 0; i < image.PropertyItems.Length; i++)
					{
						editor.SetProperty(image.PropertyItems[i].Type, image.PropertyItems[i].Id, image.PropertyItems[i].Value);
					}
				}
			}

			// Only the editor is disposed. The container is returned to the caller.
			editor.Dispose();
			return container;
		}

		public static void MergeExifWithImage(Bitmap targetImage, Bitmap exifContainer)
		{
			//clear current the properties tag
			ExifEditor editor = new ExifEditor(targetImage);
			
			// Every existing id is removed first, so the target ends up with exactly the
			// container's properties and no leftovers.
			foreach (int id in editor.Bitmap.PropertyIdList)
			{
				editor.RemoveProperty(id);
			}
		
			foreach (PropertyItem item in exifContainer.PropertyItems)
			{
				editor.SetProperty(item.Type, item.Id, item.Value);
			}

			editor.Dispose();
			editor = null;
		}

		#endregion

	}

	#endregion
}
