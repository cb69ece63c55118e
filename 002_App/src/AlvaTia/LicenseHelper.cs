#pragma warning disable 1587

using System.ComponentModel;
using App.Licensing;
using App.Services;

namespace AlvaTia
{
	/// <summary>
	/// This class provides uniform access to the licensing system.
	/// </summary>
	/// <remarks>
	/// <p>
	/// This class should provide you with simple means of accessing the licensing
	/// system from anywhere in your assembly.
	/// </p>
	/// <p>
	/// Use it like this
	/// </p>
	/// <code>
	/// string hardwareId = LicenseHelper.GetHardwareId();
	/// string SN = LicenseHelper.GetLicenseHardwareId();
	/// string licenseHardwareId = LicenseHelper.GetLicense_HardwareId();
	/// string InvalidationKey = LicenseHelper.InvalidateLicense();
	/// bool registered = LicenseHelper.ReactivateLicense( "secret-code-from-support-team" );
	/// </code>
	/// </remarks>
	[LicenseProvider(typeof(HardwareLicenseProvider))]
	public class LicenseHelper
	{
		/// <summary>
		/// Runs once per application domain, before the first call to any member, so every public
		/// method here is gated by the licence check.
		/// </summary>
		static LicenseHelper( )
		{
			// Throws LicenseException when no valid licence is granted; from a static constructor
			// this surfaces as TypeInitializationException, and every later use of this class
			// fails the same way without retrying.
			LicenseManager.Validate( typeof( LicenseHelper ) );
		}

		/// <summary>
		/// Gets the hardware id of this machine.
		/// </summary>
		/// <returns>string containing the hardware id</returns>
		public static string GetHardwareId( )
		{
			// The four flags select how the identifier is built; changing them changes the value
			// compared against the licence.
			return LicenseService.GetHardwareId( true, true, true, false );
		}
		/// <summary>
		/// Gets the hardware id held by the license.
		/// </summary>
		/// <returns></returns>
		public static string GetLicenseHardwareId( )
		{
			// Reads the licence's identifier, unlike GetHardwareId, which reads this machine's.
			return LicenseService.GetLicenseHardwareId( );
		}
		/// <summary>
		/// Gets the license hardware id.
		/// </summary>
		/// <returns>string with the license hardware id</returns>
		public static string GetLicense_HardwareId( )
		{
			return LicenseService.License_HardwareID;
		}
		/// <summary>
		/// Invalidates the license.
		/// </summary>
		/// <returns>string with InvalidationKey</returns>
		public static string InvalidateLicense( )
		{
			return LicenseService.INO1Owc5Hf( );
		}
		/// <summary>
		/// Reactivates application license.
		/// </summary>
		/// <param name="code">The secret activation code from support team.</param>
		/// <returns>Returns TRUE if License was correctly activated</returns>
		public static bool ReactivateLicense( string code )
		{
			return LicenseService.y7G18Lmvp0( code );
		}
	}
}
