// Stand-in for the Infralution.Licensing library, which no package registry serves.
// It keeps the parameters it is given but never grants a licence: GetLicense always gives none,
// so every licence check made through it reads unlicensed.
using System;
using System.ComponentModel;

namespace Infralution.Licensing
{
	public class EncryptedLicenseProvider : LicenseProvider
	{
		static string parameters;

		public static void SetParameters(string licenseParameters)
		{
			parameters = licenseParameters;
		}

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}
	}

	public class EncryptedLicense : License
	{
		public string SerialNo
		{
			get { return null; }
		}

		public string ProductInfo
		{
			get { return null; }
		}

		public override string LicenseKey
		{
			get { return null; }
		}

		public override void Dispose()
		{
		}
	}
}
