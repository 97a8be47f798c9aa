using System;
using System.ComponentModel;
using System.Security.Cryptography;

namespace Dranefen.Global.Licensing
{
	public class SerialBasedLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Called when getting license for a specified license instnace
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			//Check if it is called by Windows Forms designer
			//If so, return the design-time license
			if (context.UsageMode == LicenseUsageMode.Designtime)
			{
				// At design time one shared fixed licence is returned, so no licence file is read
				// and no network request is made.
				return SerialBasedLicense.DesignModeLicense;
			}

			// Get the control instance as licensable instance
			LicensingController Controller = instance as LicensingController;

			try
			{
				//Get the license, and if not found, fail
				SerialBasedLicense License = Controller.LoadLicense(Controller.TargetProduct);
				// A missing licence and an invalid one both reach the caller as LicenseException.
				if (License == null) throw new LicenseException(type, instance);

				//And then return it now
				return License;
			}
			catch (InvalidLicenseException ex)
			{
				//Old API does not allow to throw an error is such case, so we will just throw a known error for licensing process
				throw new LicenseException(type, instance, "The license could not be validated.", ex);
			}
		}
	}
}
