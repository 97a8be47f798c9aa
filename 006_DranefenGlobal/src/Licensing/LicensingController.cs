using System;
using System.IO;
using System.Security;
using System.Xml.Serialization;
using System.ComponentModel;
using Dranefen.General;

namespace Dranefen.Global.Licensing
{
	#region LicensingController

	/// <summary>
	/// Manages the serial based license of the target product
	/// </summary>
	[LicenseProvider(typeof(SerialBasedLicenseProvider))]
	public class LicensingController
	{
		#region Privates
        private string FLicenseFile;

		private SerialBasedLicense FLicense = null;
		private ProductData FTargetProduct = null;

		/// <summary>
		/// The same key encrypts in ActivateLicense and decrypts in LoadLicense. Changing it leaves
		/// existing licence files unreadable.
		/// </summary>
		private static readonly SecureString FLicenseKey = 
			Cryptography.StringToSecureString("LICENSE_KEY_PLACEHOLDER");

		#endregion Privates

		/// <summary>
		/// A controller for the licence of the target product; the licence file is named after it.
		/// </summary>
		public LicensingController(ProductData targetProduct)
		{
			this.TargetProduct = targetProduct;
		}

        #region Prpoerties
		public SerialBasedLicense License { get { return FLicense; } private set { FLicense = value; } }

        public ProductData TargetProduct { get { return FTargetProduct; } private set { FTargetProduct = value; } }

        public string LicenseFile
        {
            get
            {
                // Built once and cached. The first access needs TargetProduct to be set. The
                // product name is lower-cased, so names differing only in case share one file.
                if (String.IsNullOrEmpty(this.FLicenseFile))
                    FLicenseFile = String.Format(Resources.LicenseFileFormatString, General.Globals.CustomLocalAppData, this.TargetProduct.Name.ToLower());
                return this.FLicenseFile;
            }
        }

		#endregion Properties

		#region Internal Method

		/// <summary>
		/// Activates the license with the serial and stores it encrypted
		/// </summary>
		/// <param name="license"></param>
		/// <param name="serial"></param>
		internal void ActivateLicense(SerialBasedLicense license, string serial)
		{
            // When activation fails, nothing is written, License is left unchanged, and
            // InvalidSerialException is thrown.
            if (license.Activate(serial))
            {
                // Re-initialised from TargetProduct before encrypting, so the stored licence
                // carries the controller's product.
                license.ReInitializeFromProduct(this.TargetProduct); // just in case intiailize license with the same product

                Stream licenseOutStream = license.ToStream();

                Dranefen.General.Cryptography.EncryptStream(licenseOutStream, this.LicenseFile, FLicenseKey);

                licenseOutStream.Dispose();

                // Assigned only after the file has been written. If encryption throws, the
                // previous License stays in place.
                this.License = license;
            }
            else
            {
                throw new InvalidSerialException(serial);
            }
        }

		/// <summary>
		/// Returns null when no licence file exists. The path always comes from TargetProduct;
		/// forProduct is used only to re-initialise the loaded licence.
		/// </summary>
		internal SerialBasedLicense LoadLicense(ProductData forProduct)
		{
			if (File.Exists(LicenseFile))
			{
				Stream output = Dranefen.General.Cryptography.DecryptFile(LicenseFile, FLicenseKey);

				XmlSerializer ser = new XmlSerializer(typeof(SerialBasedLicense));

				// Malformed content makes Deserialize throw InvalidOperationException.
				SerialBasedLicense lic = ser.Deserialize(output) as SerialBasedLicense;

				lic.ReInitializeFromProduct(forProduct, true);

				return lic;
			}
			else return null;
		}

		/// <summary>
		/// Works when there is no file, no licence in memory, or both. It always ends with License
		/// null.
		/// </summary>
		internal void RemoveLicense()
		{
			if (File.Exists(LicenseFile))
				File.Delete(LicenseFile);
            if (License != null)
                License.Dispose();
			License = null;
		}
		#endregion Internal Methods

		#region Public Methods

		/// <summary>
		/// This action provides validation depending on the License status.
		/// This action does not give the ability to use the license 
		/// </summary>
		public void Validate()
		{
			// LicenseManager uses the LicenseProvider attribute on this class
			// (SerialBasedLicenseProvider). It throws LicenseException when no licence can be
			// granted, and this happens before License is assigned.
			License = LicenseManager.Validate(typeof(LicensingController), this) as SerialBasedLicense;
		}
		#endregion Public Methods
	}

	#endregion LicensingController

#pragma warning disable 1591 // disable warning about missing XML documentation

	#region InvalidSerialException
	public partial class InvalidSerialException : InvalidLicenseException
	{
		#region Privates
		private string FSerial;
		#endregion Privates

		#region Properties
		public string Serial { get { return FSerial; } private set { FSerial = value; } }

		public InvalidSerialException(string serial) { this.Serial = serial; }

		/// <summary>
		/// The message is a fixed resource string, so the serial never appears in it.
		/// </summary>
		public override string Message { get { return Resources.InvalidSerialExceptionMessage; } }
		#endregion Properties

	}
	#endregion InvalidSerialException

	#region InvalidActivationKeyException
	public class InvalidActivationKeyException : InvalidLicenseException
	{
		#region Privates
		private string FActivationKey;
		#endregion Privates

		#region Properties
		public string ActivationKey { get { return FActivationKey; } private set { FActivationKey = value; } }

		public InvalidActivationKeyException(string activationKey) { this.ActivationKey = activationKey; }

		public override string Message { get { return Resources.InvalidActivationKeyExceptionMessage; } }
		#endregion Properties

	}
	#endregion InvalidActivationKeyException

	#region InvalidComputerNameException
	public class InvalidComputerNameException : InvalidLicenseException
	{
		public override string Message { get { return Resources.InvalidComputerNameExceptionMessage; } }
	}
	#endregion InvalidComputerNameException

	#region InvalidProductExeption
	public class InvalidProductExeption : InvalidLicenseException
	{
		#region Privates
		private string FExpectedProduct;
		#endregion Privates

		#region Properties
		public string ExcpetedProduct { get { return FExpectedProduct; } private set { FExpectedProduct = value; } }

		public InvalidProductExeption(string expectedProduct) { this.ExcpetedProduct = expectedProduct; }
		public override string Message { get { return Resources.ProductDoesntMatchExceptionMessage; } }
		#endregion Properties
	}
	#endregion InvalidProductExeption

	#region LicenseExpiredException
	public class LicenseExpiredException : InvalidLicenseException
	{
		#region Privates|
		private DateTime FExpiredOn;
		#endregion Privates

		#region Properties
		public DateTime ExpiredOn { get { return FExpiredOn; } private set { FExpiredOn = value; } }

		public override string Message { get { return Resources.LicenseExpiredExceptionMessage; } }
		#endregion Properties
	}
	#endregion LicenseExpiredException

	#region LicenseRejectedException
	public class LicenseRejectedException : InvalidLicenseException
	{
		#region Privates
		private string FReason;
		#endregion Privates

		#region Proeprties
		public string Reason { get { return FReason; } private set { FReason = value; } }

		public LicenseRejectedException(string reason) { this.Reason = reason; }

		public override string Message { get { return Resources.LicenseWasRevokedExceptionMessage; } }
		#endregion Properties
	}
	#endregion LicenseRejectedException

	#region LicenseNotValidatedException
	public class LicenseNotValidatedException : InvalidLicenseException
	{
		public override string Message
		{
			get
			{
				return Resources.LicenseNotValidatedExceptionMessage;
			}
		}
	}
	#endregion LicenseNotValidatedException

	#region InvalidLicenseException
	/// <summary>
	/// Base of all licence errors here, so catching it covers every one of them. Each type returns
	/// a fixed resource message rather than one passed at construction.
	/// </summary>
	public class InvalidLicenseException : Exception
	{
		#region Proeprties
		public override string Message { get { return Resources.InvalidLicenseExceptionMessage; } }
		#endregion Properties
	}
	#endregion InvalidLicenseException

#pragma warning restore 1591

	#region HardwareLockData

	/// <summary>
	/// Holds information about the non-transferable hardware lock
	/// </summary>
	[Serializable]
	public class HardwareLockData : IDisposable
	{
		#region Members

		/// <summary>
		/// Gets or sets the machine name
		/// </summary>
		public string ComputerName;

		#endregion Members

		#region Construstors

		/// <summary>
		/// Records the current machine name. When an instance is read back by XmlSerializer, this
		/// constructor runs first and the stored public field then replaces the value.
		/// </summary>
		public HardwareLockData()
		{
			this.ComputerName = System.Environment.MachineName;
		}
		#endregion Constructors

		public override string ToString()
		{
			return string.Format(Resources.HardwareLockDataToolTip, this.ComputerName);
		}

		public void Validate()
		{
			// Exact, case-sensitive comparison. A licence used after moving to another machine, or
			// after a rename, throws InvalidComputerNameException.
			if (this.ComputerName != System.Environment.MachineName)
				throw new InvalidComputerNameException();
		}

		public void Dispose()
		{
            // Only clears the field. There are no unmanaged resources to release.
            this.ComputerName = null;
		}
	}

	#endregion HardwareLockData

	#region ProductData

	/// <summary>
	/// ProductData describes the product.
	/// </summary>
	[Serializable]
	public class ProductData
	{
		#region Members

		/// <summary>
		/// Gets or sets the product name.
		/// </summary>
		public string Name;
		/// <summary>
		/// Gets or sets the product version.
		/// </summary>
		public string Version;
		#endregion Members

		#region Constructors
		/// <summary>For XmlSerializer, which fills the fields when a licence is read back.</summary>
		private ProductData() { }

		public ProductData(string name, string version)
		{
			this.Name = name;
			this.Version = version;
		}
		#endregion Constructors
	}

	#endregion ProductData

	#region ClientData

	/// <summary>
	/// Clientra data is some set of customer's data which is stored in license itself
	/// </summary>
	[Serializable]
	public class ClientData : IDisposable
	{
		#region Members

		/// <summary>
		/// Gets or sets the first name of the customer.
		/// </summary>
		public string FirstName;
		/// <summary>
		/// Gets or sets the last name of the customer.
		/// </summary>
		public string LastName;
		/// <summary>
		/// Gets or sets the email of the customer.
		/// </summary>
		public string Email;

		#endregion Members

		#region Constructors
		/// <summary>For XmlSerializer, which fills the fields when a licence is read back.</summary>
		private ClientData() { }

		public ClientData(string firstName, string lastName, string email)
		{
			this.FirstName = firstName;
			this.LastName = lastName;
			this.Email = email;
		}
		#endregion Constructors

		#region Overrides
		public override string ToString()
		{
			return string.Format(Resources.ClientDataToolTip, this.FirstName, this.LastName, this.Email);
		}
		#endregion Overrides

		public void Dispose()
		{
            // Only clears the customer fields, so they are not kept in the object after disposal.
            this.FirstName = null;
            this.LastName = null;
            this.Email = null;
		}
	}

	#endregion ClientData
}
