using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using App.Core;
using App.Licensing;
using ClientSession;

namespace App.Services
{
	/// <summary>
	/// The licensing services behind LicenseHelper: this machine's hardware id, the licence in
	/// force, and its invalidation and reactivation.
	/// </summary>
	internal static class LicenseService
	{
		/// <summary>
		/// The public half of the product key (1024 bits). Its private half was never saved, so no
		/// licence and no reactivation code can be made for it.
		/// </summary>
		internal static readonly ClientState.XmlRsa ProductKey;

		/// <summary>
		/// The invalidation record: the keys of invalidated licences, one a line. A file, so that
		/// an invalidation outlives the process.
		/// </summary>
		internal static string InvalidationRecordPath;

		/// <summary>
		/// Whether the last refusal was a hardware mismatch.
		/// </summary>
		internal static bool HardwareMismatch { get; private set; }

		/// <summary>
		/// The hardware id (Origin) of the licence in force, empty when none is.
		/// </summary>
		internal static string License_HardwareID
		{
			get
			{
				ClientState.EmbeddedResources license = HardwareLicenseProvider.SharedLicense;
				return license == null ? "" : license.Origin;
			}
		}

		/// <summary>
		/// This machine's hardware id for the selected components, in GetMachineId's form.
		/// </summary>
		internal static string GetHardwareId(bool board, bool cpu, bool disk, bool mac)
		{
			return ClientState.MachineIdProvider.FormatId(ClientState.BuildInventorySummary(board, cpu, disk, mac));
		}

		internal static string GetLicenseHardwareId()
		{
			return License_HardwareID;
		}

		/// <summary>
		/// Invalidates the licence in force: its key goes on record, so GetLicense refuses it from
		/// then on, and no licence is in force. Returns the key, or "" when no licence is in force.
		/// </summary>
		internal static string INO1Owc5Hf()
		{
			lock (HardwareLicenseProvider.syncRoot)
			{
				if (HardwareLicenseProvider.SharedLicense == null)
				{
					return "";
				}
				string key = InvalidationKey(HardwareLicenseProvider.licenseBytes);
				Directory.CreateDirectory(Path.GetDirectoryName(InvalidationRecordPath));
				File.AppendAllText(InvalidationRecordPath, key + Environment.NewLine);
				HardwareLicenseProvider.SharedLicense = null;
				HardwareLicenseProvider.isLicensed = false;
				return key;
			}
		}

		/// <summary>
		/// True when the code (base64) is the product key's signature over an invalidation key on
		/// record; that key then leaves the record.
		/// </summary>
		internal static bool y7G18Lmvp0(string code)
		{
			try
			{
				byte[] signature = Convert.FromBase64String(code);
				List<string> keys = new List<string>(File.ReadAllLines(InvalidationRecordPath));
				foreach (string key in keys)
				{
					if (ProductKey.VerifyData(Encoding.UTF8.GetBytes(key), signature))
					{
						keys.Remove(key);
						File.WriteAllLines(InvalidationRecordPath, keys);
						return true;
					}
				}
			}
			catch
			{
				// A malformed code, or no record to check it against.
			}
			return false;
		}

		internal static void SetHardwareMismatch(bool value)
		{
			HardwareMismatch = value;
		}

		/// <summary>
		/// Whether the licence with these bytes was invalidated on this machine.
		/// </summary>
		internal static bool IsInvalidated(byte[] license)
		{
			return File.Exists(InvalidationRecordPath)
				&& Array.IndexOf(File.ReadAllLines(InvalidationRecordPath), InvalidationKey(license)) >= 0;
		}

		/// <summary>
		/// The SHA-256, in hex, of this machine's id and the licence's bytes.
		/// </summary>
		private static string InvalidationKey(byte[] license)
		{
			byte[] hash = ClientState.ComputeSha256Bytes(ClientState.MachineIdProvider.GetMachineId() + Convert.ToBase64String(license));
			return BitConverter.ToString(hash).Replace("-", "");
		}

		static LicenseService()
		{
			AppBootstrap.Initialize();
			RSAParameters parameters = new RSAParameters();
			parameters.Modulus = Convert.FromBase64String("wlaA3njSq5LRDtPb38gR8SkM7gS7kXsf07o6QhdH3J7PBvZ8/BqMpP67Q7sHfbphiaSNceJ9xcnWL57+194RD+XwfIaLpbSU061aYEiMI+f2BxC/prYhnQPjSmk+nlckBqto2pCLRqvNwABSfWjMNG4H+JG/TmLSZ452KGLT7/M=");
			parameters.Exponent = Convert.FromBase64String("AQAB");
			ProductKey = new ClientState.XmlRsa();
			ProductKey.ImportParameters(parameters);
			InvalidationRecordPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "App", "invalidated-licences.txt");
			HardwareMismatch = false;
		}
	}
}
