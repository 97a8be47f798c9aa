using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Security;
using System.IO;
using Dranefen.General;
using Dranefen.General.Web;

namespace Dranefen.Global.Licensing
{
	/// <summary>
	/// XmlSerializer writes the public fields below. The XmlIgnore properties are computed from
	/// them and are not stored.
	/// </summary>
	[Serializable]
	public class SerialBasedLicense : License
	{
		/// <summary>
		/// This value goes into every serial key, so changing it makes every issued serial and
		/// activation key fail validation.
		/// </summary>
		private static SecureString m_Secret = Cryptography.StringToSecureString("SERIAL_SECRET_PLACEHOLDER");
		/// <summary>
		/// Built once, when the type is initialised. A later change to
		/// MainApplication.ServicesBaseUrl is not picked up.
		/// </summary>
		private static String m_LicensingURL = String.Format("{0}/v2/activate.php?action={1}", MainApplication.ServicesBaseUrl, "activate");
		private static SecureString m_Username = Cryptography.StringToSecureString("Username");
		private static SecureString m_Password = Cryptography.StringToSecureString("Password");
		private static SecureString m_LicenseValidationPass = Cryptography.StringToSecureString("Passphrase");

		
		
		/// <summary>
		/// Contains information about product this license is about
		/// </summary>
		public ProductData Product;

		/// <summary>
		/// Contains information about user who registered the product
		/// </summary>
		public ClientData Client;

		/// <summary>
		/// Contains information about hardware lock
		/// </summary>
		public HardwareLockData Hardware;

		/// <summary>
		/// Returns activation key used in validation process
		/// </summary>
		public String ActivationKey;

		/// <summary>
		/// Returns serial key used to generate activation key
		/// </summary>
		public String SerialKey;


		/// <summary>
		/// Default, designer license
		/// </summary>
		internal static readonly SerialBasedLicense DesignModeLicense = new SerialBasedLicense(new ProductData("Designer", "0.0.0.0"), new ClientData("design", "design", "design"), new HardwareLockData());

		/// <summary>
		/// Constructs new license for specified product, client and hardware ID
		/// </summary>
		/// <param name="product">The product</param>
		/// <param name="client">The client</param>
		/// <param name="hardware">The hardware</param>
		public SerialBasedLicense(ProductData product, ClientData client, HardwareLockData hardware)
		{
			Product = product;
			Client = client;
			Hardware = hardware;
			// Product and Client must be set before this call because the serial hashes them. The
			// serial must exist before the activation key, which hashes it.
			SerialKey = CalculateSerialKey();
			ActivationKey = CalculateActivationKey(client, hardware, SerialKey);
		}

		/// <summary>
		/// For XmlSerializer, which fills the fields when a licence is read back from its file.
		/// </summary>
		private SerialBasedLicense()
		{
		}

		/// <summary>
		/// Returns if license is valid for current platform
		/// </summary>
		[XmlIgnore]
		public bool Valid
		{
			get { return Validate(Product, true); }
		}

		#region Overridding License
		[XmlIgnore]
		public override string LicenseKey
		{
			get { return ActivationKey; }
		}

		private void m_Web_Error(object sender, WebDataPoster.ExceptionEventArgs e)
		{
			throw new LicenseNotValidatedException();
		}
		#endregion

		#region Internal
		/// <summary>
		/// Validates if the serial key passed is the same as the serial key of this license instance
		/// </summary>
		internal bool ValidateSerialKey(string serial_key)
		{
			//Create secure serial key
			string NewSericalKey = CalculateSerialKey();

			// An exact, case-sensitive ordinal comparison, so a serial typed in a different letter
			// case is refused.
			bool Result = (NewSericalKey == serial_key);

			NewSericalKey = null;
            
			return Result;
		}

		/// <summary>
		/// Creates serial hash for this license
		/// </summary>
		internal string CalculateSerialKey()
		{
			//Create secure serial key
			string NewSerialKey = Cryptography.GetMD5HashFromString(String.Format("{0}-{1}-{2}", Cryptography.SecureStringToString(m_Secret), Client, Product.Name));

			//return it
			return NewSerialKey;
		}

		/// <summary>
		/// Creates activation hash for this license
		/// </summary>
		internal string CalculateActivationKey(ClientData newClient, HardwareLockData newHardware, string newSerialKey)
		{
			// The key hashes the ToString forms of the client and hardware data. Changing either
			// ToString changes every activation key.
			return Cryptography.GetMD5HashFromString(String.Format("{0}-{1}-{2}", newClient, newSerialKey, newHardware));
		}

		/// <summary>
		/// Activates the license with the serial key the user entered: the serial must be the one
		/// of this client and product, and the license must pass the full validation, including
		/// the online check at the activation server (which throws when it refuses).
		/// </summary>
		internal bool Activate(string serial)
		{
			// A wrong serial only returns false. Every other failure throws from Validate.
			if (!ValidateSerialKey(serial))
				return false;

			return Validate(Product);
		}

		/// <summary>
		/// Binds the license to the product, without checking it
		/// </summary>
		internal void ReInitializeFromProduct(ProductData product)
		{
			ReInitializeFromProduct(product, false);
		}

		/// <summary>
		/// Binds the license to the product. With validate set (a license read back from its file)
		/// it is first validated in full for that product, including the online check; any failure
		/// throws an InvalidLicenseException.
		/// </summary>
		internal void ReInitializeFromProduct(ProductData product, bool validate)
		{
			// This validates against the stored product name before Product is replaced. If it
			// throws, the licence keeps its old product.
			if (validate)
				Validate(product);

			// From here on the version sent in the online check is the running product's version.
			Product = product;
		}

		/// <summary>
		/// Converts license to stream
		/// </summary>
		internal Stream ToStream()
		{
			MemoryStream LicenseStream = new MemoryStream();
			XmlSerializer LicenseXmlSerializer = new XmlSerializer(typeof(SerialBasedLicense));

			LicenseXmlSerializer.Serialize(LicenseStream, this);
			// The stream is rewound so callers read from the start. The caller owns and closes it.
			LicenseStream.Position = 0;

			LicenseXmlSerializer = null;

			return LicenseStream;
		}

		/// <summary>
		/// Validates the license against the specified product, including the online check
		/// </summary>
		internal bool Validate(ProductData product)
		{
			return Validate(product, false);
		}

		/// <summary>
		/// Validates the license against the specified product, optionally skipping the online check
		/// </summary>
		internal bool Validate(ProductData product, bool skipPhoneHome)
		{
			// The cheap offline checks run first, each throwing its own exception. This method
			// returns true or throws, never false.
			if (!ValidateSerialKey(SerialKey)) throw new InvalidSerialException(SerialKey);

			// Product
			if (product.Name != Product.Name) throw new InvalidProductExeption(Product.Name);

			// Hardware
			Hardware.Validate();

			// Activation
			if (ActivationKey != CalculateActivationKey(Client, Hardware, SerialKey)) throw new InvalidActivationKeyException(ActivationKey);

			if(!skipPhoneHome)
				ValidateOverInternet();

			return true;
		}

		private void ValidateOverInternet()
		{
			try
			{
				// create request data fields and assign values
				WebDataPoster LicenseValidationRequest = new WebDataPoster(m_LicensingURL, 60 * 1000);

				LicenseValidationRequest.AddParameter("productName", Product.Name);
				LicenseValidationRequest.AddParameter("productVersion", Product.Version);

				// A fresh nonce per request makes the authenticity hash different every time. It
				// is computed from the passphrase and the nonce.
				string DigestKey = ValueGenerator.GenerateRandomString(16);
				LicenseValidationRequest.AddParameter("nonce", DigestKey);
				LicenseValidationRequest.AddParameter("authenticity", GetAuthenticationHash(DigestKey, Cryptography.SecureStringToString(m_LicenseValidationPass)));
					
				// The whole licence XML is sent, including the client data and both keys.
				Stream Lic = ToStream();
				Lic.Position = 0;
				StreamReader Reader = new StreamReader(Lic);
				string LicenseCode = Reader.ReadToEnd();
				LicenseValidationRequest.AddParameter("license", LicenseCode);
				Reader.Close();

				LicenseValidationRequest.Error += new EventHandler<WebDataPoster.ExceptionEventArgs>(m_Web_Error);
				LicenseValidationRequest.GotResponse += new EventHandler<WebDataPoster.ResponseEventArgs>(delegate(object sender, WebDataPoster.ResponseEventArgs eventArgs)
				{
					// Inside this handler, an unreadable response, a null response and a rejection
					// all end as LicenseNotValidatedException, because the catch wraps them.
					try
					{
						XmlSerializer LicenseResponseXmlSerializer = new XmlSerializer(typeof(LicenseResponse));
						TextReader ResponseReader = new StringReader(eventArgs.Response);
						LicenseResponse Response = LicenseResponseXmlSerializer.Deserialize(ResponseReader) as LicenseResponse;

						if (Response == null) throw new LicenseNotValidatedException();
						if (!Response.Valid) throw new LicenseRejectedException(Response.Exception);

						ResponseReader.Close();
						LicenseResponseXmlSerializer = null;
					}
					catch
                    {
                        throw new LicenseNotValidatedException();
					}
				});

				LicenseValidationRequest.Send();

				return;
			}
			catch (Exception)
			{
				// Any failure while building or sending the request surfaces as
				// LicenseNotValidatedException.
				throw new LicenseNotValidatedException();
			}
		}

		private static String GetAuthenticationHash(String nonce, String verificationKey)
		{
			// For key "k" and nonce "n" the hashed text is "k-n".
			string Authenticate = String.Format("{0}-{1}", verificationKey, nonce);
			return GetMd5String(Authenticate);
		}

		private static String GetMd5String(string str)
		{
			MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
			// Encoding.ASCII turns non-ASCII characters into '?', so such strings hash the same as
			// their '?' forms.
			byte[] bs = Encoding.ASCII.GetBytes(str);
			bs = x.ComputeHash(bs);
			String s = string.Empty;
			foreach (byte b in bs)
			{
				// Two lowercase hex digits per byte, so the 16-byte MD5 digest becomes a
				// 32-character string.
				s += b.ToString("x2").ToLower();
			}
			return s;
		}
		#endregion

		/// <summary>
		/// Called when object is being destoryed or program shut down
		/// </summary>
		public override void Dispose()
		{
			// Client and Hardware must be non-null here. Afterwards the activation key check
			// cannot pass.
			Client.Dispose();
			Hardware.Dispose();

			ActivationKey = null;
		}
	}
}
