namespace Dranefen.Global.Licensing
{
	/// <summary>
	/// The activation server's answer to a license validation:
	/// &lt;LicenseResponse&gt;&lt;Valid&gt;..&lt;/Valid&gt;&lt;Exception&gt;..&lt;/Exception&gt;&lt;/LicenseResponse&gt;;
	/// Exception gives the reason when the license is not valid.
	/// </summary>
	public class LicenseResponse
	{
		public bool Valid;

		public string Exception;
	}
}
