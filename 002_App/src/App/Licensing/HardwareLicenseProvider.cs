/*
 * Supplies licences to the component model by finding a licence file, checking it against the
 * product key and this machine, and caching the result for the whole process. GetLicense builds a
 * request from LicenseService.ProductKey and calls TryLoadLicenseFile. TryLoadLicenseFile resolves
 * where to look and runs PagesMatch on each candidate. For mirrored candidates it then runs
 * CaptureMachineFingerprints, followed by MatchesMachine or MatchesInventory. AcceptLicense and
 * ReadFileBytes record the winner, and GetLicense publishes it in SharedLicense while holding
 * syncRoot.
 */
using App.Services;
using ClientSession;
using System;
using System.IO;
using System.Windows.Forms;

namespace App.Licensing
{
	internal partial class HardwareLicenseProvider : System.ComponentModel.LicenseProvider
	{
		// The licence in force, shared by every instance; null while none is.
		internal static ClientState.EmbeddedResources SharedLicense;
		private static int eeans06sRM;
		private static int majorVersion;
		private static int minorVersion;
		private static int buildNumber;
		/// <summary>
		/// Fingerprints of this machine; they start empty. They are refreshed for each mirrored
		/// candidate and read by MatchesMachine.
		/// </summary>
		private static string cpuFingerprint;
		private static string diskFingerprint;
		private static string cpuKey;
		private static string biosFingerprint;
		private static string macKey;
		private static string bootKey;
		private static string fallbackKey;
		private static string productKey;
		private static string activeKey;
		private static int expiryLimit;
		private static int failureCount;
		private static string lastError;
		private static DateTime lastCheckTime;
		private static DateTime lastRefreshTime;
		private static System.Threading.Timer refreshTimer;
		/// <summary>
		/// Once true, GetLicense skips the search and returns SharedLicense.
		/// </summary>
		internal static bool isLicensed;
		private static bool isValidating;
		private static bool isTrialExpired;
		private static bool isRefreshing;
		/// <summary>
		/// Lock that GetLicense holds around the search and the shared state it updates.
		/// </summary>
		internal static object syncRoot;
		private static object fileLock;
		private static object cachedState;
		// The bytes of the last licence accepted.
		internal static byte[] licenseBytes;
		// The licence this provider accepted last.
		private ClientState.EmbeddedResources activeLicense;

		/// <summary>
		/// Returns true when a licence file is accepted into activeLicense, with its bytes in
		/// licenseBytes. A UserName that is non-empty and lacks one fixed substring names a single
		/// file. Otherwise UserName, or a fixed default when UserName is empty, serves as the
		/// search pattern.
		/// </summary>
		private bool TryLoadLicenseFile(ClientState.EmbeddedResources request)
		{
			if (request.UserName.Length > 0 && request.UserName.IndexOf(CodeHelpers.CryptoStringHelpers.GetString(-864133739 ^ -864132837)) < 0)
			{
				// Files are looked up next to the running executable unless UserName starts with
				// the special-folder prefix.
				string directory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
				string fileName = request.UserName;
				// For the prefixed form, the text up to and including the first delimiter, with
				// three fixed strings removed, must parse case-insensitively as an
				// Environment.SpecialFolder name. That folder's path plus the rest of UserName is
				// then split at its last separator into a directory and a file name.
				if (fileName.StartsWith(CodeHelpers.CryptoStringHelpers.GetString(-24581460 ^ -24587334)))
				{
					try
					{
						// If the delimiter is absent, IndexOf gives -1 and folderEnd becomes 0.
						// The empty folder name then makes Enum.Parse throw, and the catch keeps
						// the executable directory and the original name.
						int folderEnd = fileName.IndexOf(CodeHelpers.CryptoStringHelpers.GetString(unchecked(-1121719787 - 1440886214) ^ 1732358753)) + 1;
						string folderName = fileName.Substring(0, folderEnd).Replace(CodeHelpers.CryptoStringHelpers.GetString(-1556678584 ^ -1556692712), "").Replace(CodeHelpers.CryptoStringHelpers.GetString(-841190916 ^ -841187372), "")
							.Replace(CodeHelpers.CryptoStringHelpers.GetString(-93334299 ^ -93332789), "");
						string fullPath = System.Environment.GetFolderPath((System.Environment.SpecialFolder)System.Enum.Parse(typeof(System.Environment.SpecialFolder), folderName, ignoreCase: true)) + fileName.Substring(folderEnd);
						directory = fullPath.Substring(0, fullPath.LastIndexOf(CodeHelpers.CryptoStringHelpers.GetString(-966371907 ^ -966368321)));
						fileName = fullPath.Substring(fullPath.LastIndexOf(CodeHelpers.CryptoStringHelpers.GetString(435788945 ^ -1787320599 ^ -1936847750)) + 1);
					}
					catch
					{
					}
				}
				if (!System.IO.File.Exists(directory + CodeHelpers.CryptoStringHelpers.GetString(1763756662 ^ 1763769460) + fileName))
				{
					return false;
				}
				try
				{
					ClientState.EmbeddedResources candidate = new ClientState.EmbeddedResources();
					candidate.LoadFromFile(directory + CodeHelpers.CryptoStringHelpers.GetString(unchecked(-233995129 - 2075242932) ^ 1985733841) + fileName, request.AutoSave, request);
					// A file that fails the signature check is discarded.
					if (!PagesMatch(request, candidate))
					{
						candidate.ClearCachedPages();
						return false;
					}
					if (candidate.IsMirrored)
					{
						LicenseService.SetHardwareMismatch(false);
						CaptureMachineFingerprints(candidate);
						// With no Layout, or with a non-empty Origin, the licence is bound by
						// Origin alone. Reaching this branch with an empty Origin means there is
						// no Layout either, which counts as a hardware mismatch.
						if (candidate.Layout == null || candidate.Origin.Length > 0)
						{
							if (candidate.Origin.Length > 0 && MatchesMachine(candidate))
							{
								AcceptLicense(candidate);
								try
								{
									// The joiner between the directory and the file name depends
									// on whether the accepted candidate has a Layout.
									string separator = candidate.Layout == null
										? CodeHelpers.CryptoStringHelpers.GetString(-204913927 << 2 ^ -819642906)
										: CodeHelpers.CryptoStringHelpers.GetString(2102878272 ^ 2102875714);
									licenseBytes = ReadFileBytes(directory + separator + fileName);
								}
								catch
								{
								}
								return true;
							}
							LicenseService.SetHardwareMismatch(true);
							candidate.ClearCachedPages();
							return false;
						}
						// Reached only with a Layout and an empty Origin. An inventory failure
						// rejects the file without setting the mismatch flag.
						if (!MatchesInventory(candidate))
						{
							candidate.ClearCachedPages();
							return false;
						}
					}
					// Non-mirrored candidates come straight here without any machine test.
					AcceptLicense(candidate);
					try
					{
						licenseBytes = ReadFileBytes(directory + CodeHelpers.CryptoStringHelpers.GetString(1408759938 ^ 1408749184) + fileName);
					}
					catch
					{
					}
					return true;
				}
				catch
				{
					return false;
				}
			}
			string pattern = CodeHelpers.CryptoStringHelpers.GetString(unchecked(-329427162 + 1485567713) ^ 1156149907);
			if (request.UserName.Length > 0)
			{
				pattern = request.UserName;
			}
			string searchDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			string searchName = request.UserName;
			// On success the file-name part replaces the pattern. On failure the executable
			// directory and the earlier pattern stay.
			if (searchName.StartsWith(CodeHelpers.CryptoStringHelpers.GetString(416914161 ^ 416916455)))
			{
				try
				{
					int folderEnd = searchName.IndexOf(CodeHelpers.CryptoStringHelpers.GetString(962165250 ^ 962163756)) + 1;
					string folderName = searchName.Substring(0, folderEnd).Replace(CodeHelpers.CryptoStringHelpers.GetString(-93334299 ^ -93327947), "").Replace(CodeHelpers.CryptoStringHelpers.GetString(1706191089 >> 4 ^ 106637479), "")
						.Replace(CodeHelpers.CryptoStringHelpers.GetString(1903611783 ^ 1903608233), "");
					string fullPath = System.Environment.GetFolderPath((System.Environment.SpecialFolder)System.Enum.Parse(typeof(System.Environment.SpecialFolder), folderName, ignoreCase: true)) + searchName.Substring(folderEnd);
					searchDirectory = fullPath.Substring(0, fullPath.LastIndexOf(CodeHelpers.CryptoStringHelpers.GetString(-1556678584 ^ -1556689334)));
					searchName = fullPath.Substring(fullPath.LastIndexOf(CodeHelpers.CryptoStringHelpers.GetString(-949457128 >> 3 ^ -118670367)) + 1);
					pattern = searchName;
				}
				catch
				{
				}
			}
			// GetFiles is outside any try, so a missing directory throws out through GetLicense.
			string[] files = System.IO.Directory.GetFiles(searchDirectory, pattern);
			// Only a signature failure or an exception moves on to the next file; the first file
			// whose Pages match decides the outcome.
			for (int i = 0; i < files.Length; i++)
			{
				try
				{
					ClientState.EmbeddedResources candidate = new ClientState.EmbeddedResources();
					candidate.LoadFromFile(files[i], request.AutoSave, request);
					if (!PagesMatch(request, candidate))
					{
						candidate.ClearCachedPages();
						continue;
					}
					if (candidate.IsMirrored)
					{
						LicenseService.SetHardwareMismatch(false);
						CaptureMachineFingerprints(candidate);
						if (candidate.Layout == null || candidate.Origin.Length > 0)
						{
							if (candidate.Origin.Length > 0 && MatchesMachine(candidate))
							{
								AcceptLicense(candidate);
								try
								{
									licenseBytes = ReadFileBytes(files[i]);
								}
								catch
								{
								}
								return true;
							}
							LicenseService.SetHardwareMismatch(true);
							candidate.ClearCachedPages();
							return false;
						}
						if (!MatchesInventory(candidate))
						{
							candidate.ClearCachedPages();
							return false;
						}
					}
					AcceptLicense(candidate);
					try
					{
						licenseBytes = ReadFileBytes(files[i]);
					}
					catch
					{
					}
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Example: 32 equal bytes pass and 31 fail. A request shorter than the candidate throws
		/// IndexOutOfRangeException, which the caller's catch handles.
		/// </summary>
		private static bool PagesMatch(ClientState.EmbeddedResources request, ClientState.EmbeddedResources candidate)
		{
			var expected = request.Pages.GetBytes();
			var actual = candidate.Pages.GetBytes();
			bool match = true;
			for (int i = 0; i < actual.Length; i++)
			{
				if (expected[i] != actual[i])
				{
					match = false;
				}
			}
			if (actual.Length < 32)
			{
				match = false;
			}
			return match;
		}

		/// <summary>
		/// Must run before MatchesMachine, which reads the fields written here. An active key equal
		/// to one fixed string is replaced by the fallback key.
		/// </summary>
		private static void CaptureMachineFingerprints(ClientState.EmbeddedResources candidate)
		{
			cpuFingerprint = ClientState.MachineIdProvider.GetMachineId();
			diskFingerprint = ClientState.MachineIdProvider.GetDiskFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
			cpuKey = ClientState.MachineIdProvider.GetCpuKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
			biosFingerprint = ClientState.MachineIdProvider.GetBiosFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
			macKey = ClientState.MachineIdProvider.GetMacKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
			bootKey = ClientState.MachineIdProvider.GetBootKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
			fallbackKey = ClientState.MachineIdProvider.GetFallbackKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
			productKey = ClientState.MachineIdProvider.GetProductKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
			activeKey = ClientState.MachineIdProvider.GetActiveKey();
			if (activeKey == CodeHelpers.CryptoStringHelpers.GetString(-1556678584 ^ -1556676724))
			{
				activeKey = fallbackKey;
			}
		}

		/// <summary>
		/// Origin must equal a fingerprint exactly; the comparison is ordinal, case-sensitive and
		/// untrimmed.
		/// </summary>
		private static bool MatchesMachine(ClientState.EmbeddedResources candidate)
		{
			if (ClientState.MachineIdProvider.MatchesOrigin(candidate.Origin, candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded))
			{
				return true;
			}
			string origin = candidate.Origin.ToString();
			return cpuFingerprint.ToString() == origin
				|| diskFingerprint.ToString() == origin
				|| cpuKey.ToString() == origin
				|| biosFingerprint.ToString() == origin
				|| macKey.ToString() == origin
				|| bootKey.ToString() == origin
				|| fallbackKey.ToString() == origin
				|| productKey.ToString() == origin
				|| activeKey.ToString() == origin;
		}

		/// <summary>
		/// Example: items [A, B] against [B, A] fail on the first name. An entry that is null on
		/// either side is not compared.
		/// </summary>
		private static bool MatchesInventory(ClientState.EmbeddedResources candidate)
		{
			ClientState.InventoryReport currentReport = ClientState.GetInventoryReport();
			if (currentReport.GetItems().Count != candidate.Layout.GetItems().Count)
			{
				return false;
			}
			for (int i = 0; i < currentReport.GetItems().Count; i++)
			{
				ClientState.InventoryItem currentItem = currentReport.GetItems().GetItem(i);
				ClientState.InventoryItem licensedItem = candidate.Layout.GetItems().GetItem(i);
				if (currentItem.GetEntryCount() != licensedItem.GetEntryCount())
				{
					return false;
				}
				if (currentItem.Name.Trim().ToString() != licensedItem.Name.Trim().ToString())
				{
					return false;
				}
				for (int j = 0; j < currentItem.GetEntryCount(); j++)
				{
					string currentValue = currentItem.GetEntry(j).GetValue();
					string licensedValue = licensedItem.GetEntry(j).GetValue();
					if (currentValue != null && licensedValue != null && currentValue.Trim().ToString() != licensedValue.Trim().ToString())
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Clears the cached pages of the licence being replaced; on the first acceptance this is
		/// the empty instance the constructor made.
		/// </summary>
		private void AcceptLicense(ClientState.EmbeddedResources candidate)
		{
			if (activeLicense != null)
			{
				activeLicense.ClearCachedPages();
			}
			activeLicense = candidate;
		}

		/// <summary>
		/// Sizes the buffer from the stream length and fills it with one Read call. Callers catch
		/// failures, so licenseBytes stays as it was.
		/// </summary>
		private byte[] ReadFileBytes(string path)
		{
			System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			byte[] array = new byte[fileStream.Length];
			fileStream.Read(array, 0, array.Length);
			fileStream.Close();
			return array;
		}

		/// <summary>
		/// Looks for a licence while none is in force: the request names the default file pattern
		/// and the product key. A licence that is accepted and not invalidated stays in force for
		/// every later call.
		/// </summary>
		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			lock (syncRoot)
			{
				if (!isLicensed)
				{
					ClientState.EmbeddedResources request = new ClientState.EmbeddedResources();
					request.UserName = "";
					request.AutoSave = LicenseService.ProductKey;
					// Each candidate's Pages must match this public modulus position by position.
					request.Pages = new ClientState.BigNumber(LicenseService.ProductKey.ExportParameters(false).Modulus);
					// Reset so the message below reflects only this search.
					LicenseService.SetHardwareMismatch(false);
					// If IsInvalidated rejects the bytes, activeLicense still holds the candidate,
					// but isLicensed stays false.
					if (TryLoadLicenseFile(request) && !LicenseService.IsInvalidated(licenseBytes))
					{
						SharedLicense = activeLicense;
						isLicensed = true;
					}
				}
				if (isLicensed)
				{
					return SharedLicense;
				}
				lastError = LicenseService.HardwareMismatch
					? "The licence was issued for other hardware."
					: "No valid licence was found.";
				// With allowExceptions false, the caller receives null instead of an exception.
				if (allowExceptions)
				{
					throw new System.ComponentModel.LicenseException(type, instance, lastError);
				}
				return null;
			}
		}

		/// <summary>
		/// Gives each instance a non-null activeLicense before its first acceptance.
		/// </summary>
		public HardwareLicenseProvider()
		{
			App.Core.AppBootstrap.Initialize();
			activeLicense = new ClientState.EmbeddedResources();
		}

		/// <summary>
		/// licenseBytes starts as an empty array rather than null.
		/// </summary>
		static HardwareLicenseProvider()
		{
			App.Core.AppBootstrap.Initialize();
			SharedLicense = null;
			eeans06sRM = 0;
			majorVersion = 1;
			minorVersion = 1;
			buildNumber = 1;
			cpuFingerprint = "";
			diskFingerprint = "";
			cpuKey = "";
			biosFingerprint = "";
			macKey = "";
			bootKey = "";
			fallbackKey = "";
			productKey = "";
			activeKey = "";
			expiryLimit = int.MaxValue;
			failureCount = 0;
			lastError = "";
			lastCheckTime = System.DateTime.Now;
			lastRefreshTime = System.DateTime.Now;
			refreshTimer = null;
			isLicensed = false;
			isValidating = false;
			isTrialExpired = false;
			isRefreshing = false;
			syncRoot = new object();
			fileLock = new object();
			cachedState = null;
			licenseBytes = new byte[0];
		}
	}
}
