using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using App.Core;
using CodeHelpers;
using Microsoft.Win32;

namespace ClientSession
{
internal sealed partial class ClientState
{
	private static bool ProbeValueSet;
	private static string ProbeValue;
	private static bool HostLabelSet;
	private static string KfedVo1tyy;
	private static bool ModelNameSet;
	private static string ModelName;
	private static bool SerialTextSet;
	private static string SerialText;
	private static bool VendorNameSet;
	private static string VendorName;
	private static bool kt0H26Rpio;
	private static string BiosVersion;
	private static bool ProcessorNameSet;
	private static string ProcessorName;
	private static bool MemorySizeSet;
	private static string MemorySize;
	private static bool DiskModelSet;
	private static string A9GHoyesyD;
	private static bool GpuNameSet;
	private static string GpuName;
	private static bool MacAddressSet;
	private static string MacAddress;
	private static bool OsCaptionSet;
	private static string OsCaption;
	private static bool UserNameSet;
	private static string C9IHb7doug;
	private static bool DomainNameSet;
	private static string DomainName;

	static ClientState()
	{
		AppBootstrap.Initialize();
		ProbeValueSet = false;
		ProbeValue = "";
		HostLabelSet = false;
		KfedVo1tyy = "";
		ModelNameSet = false;
		ModelName = "";
		SerialTextSet = false;
		SerialText = "";
		VendorNameSet = false;
		VendorName = "";
		kt0H26Rpio = false;
		BiosVersion = "";
		ProcessorNameSet = false;
		ProcessorName = "";
		MemorySizeSet = false;
		MemorySize = "";
		DiskModelSet = false;
		A9GHoyesyD = "";
		GpuNameSet = false;
		GpuName = "";
		MacAddressSet = false;
		MacAddress = "";
		OsCaptionSet = false;
		OsCaption = "";
		UserNameSet = false;
		C9IHb7doug = "";
		DomainNameSet = false;
		DomainName = "";
	}

	/// <summary>
	/// The serial of the first disk, from the two-pass drive lookup in GetHostLabel.
	/// </summary>
	private static string b6xdjWxN6R()
	{
		return ClientState.GetHostLabel();
	}

	/// <summary>
	/// The machine's own key, or the fixed fallback that GetMachineKey caches when there is none.
	/// </summary>
	private static string GetSystemSerial()
	{
		return ClientState.GetMachineKey();
	}

	/// <summary>
	/// The machine id's components: board serial, processor id, disk serial and network address.
	/// </summary>
	internal static string BuildInventorySummary(bool board, bool cpu, bool disk, bool mac)
	{
		return ClientState.JoinComponents(board, cpu, disk, mac, ClientState.GetBaseBoardSerial(), ClientState.GetCpuId(), ClientState.GetDiskSerial(), ClientState.GetBiosVersion());
	}

	/// <summary>
	/// Joins the selected components' values with GetFullFingerprint's separator; an unselected
	/// component leaves its place empty, so each selection gives its own text.
	/// </summary>
	private static string JoinComponents(bool board, bool cpu, bool disk, bool mac, string boardValue, string cpuValue, string diskValue, string macValue)
	{
		string separator = CryptoStringHelpers.fRZg6XjA0g(-476859801 + -906022409 ^ -1382883084);
		return (board ? boardValue : "") + separator + (cpu ? cpuValue : "") + separator + (disk ? diskValue : "") + separator + (mac ? macValue : "");
	}

	internal static byte[] ComputeSha256Bytes(string text)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return sha.ComputeHash(Encoding.Unicode.GetBytes(text));
		}
	}

	/// <summary>
	/// This machine's devices, always in this order: board, processor, disk, network.
	/// </summary>
	internal static InventoryReport GetInventoryReport()
	{
		InventoryReport report = new InventoryReport();
		report.GetItems().Add(new InventoryItem("Board", ClientState.GetBaseBoardSerial()));
		report.GetItems().Add(new InventoryItem("Processor", ClientState.GetCpuId(), ClientState.GetProcessorName()));
		report.GetItems().Add(new InventoryItem("Disk", ClientState.GetDiskSerial()));
		report.GetItems().Add(new InventoryItem("Network", ClientState.GetBiosVersion()));
		return report;
	}

	internal static class NetworkAdapter
	{
		/// <summary>
		/// The physical address of the first adapter that is up, other than loopback, as 12
		/// upper-case hex digits; empty when there is none.
		/// </summary>
		public static string GetMacAddress()
		{
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (adapter.OperationalStatus != OperationalStatus.Up || adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
				{
					continue;
				}
				string address = adapter.GetPhysicalAddress().ToString().ToUpperInvariant();
				if (address.Length == 12)
				{
					return address;
				}
			}
			return "";
		}

		public static string moJtgAGJ1x()
		{
			return GetMacAddress();
		}
	}

	internal static class MachineKeyProvider
	{
		/// <summary>
		/// The machine's key from the registry; throws when there is none.
		/// </summary>
		public static string T1etUMwEPF()
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
			{
				object value = key == null ? null : key.GetValue("MachineGuid");
				if (value == null || value.ToString().Length == 0)
				{
					throw new InvalidOperationException("The registry holds no machine key.");
				}
				return value.ToString();
			}
		}
	}

	/// <summary>
	/// The machine id's second digest (SHA-1) of a string's Unicode bytes.
	/// </summary>
	internal static class HashProvider
	{
		private static SHA1 algorithm;

		public static void Reset()
		{
			algorithm.Initialize();
		}

		public static byte[] ComputeHash(string text)
		{
			return algorithm.ComputeHash(Encoding.Unicode.GetBytes(text));
		}

		static HashProvider()
		{
			AppBootstrap.Initialize();
			algorithm = SHA1.Create();
		}
	}

	internal class RandomSource
	{
	}

	internal partial class MachineIdProvider
	{
		private static string CachedId;
		private static bool IsPrimaryEnabled;
		private static bool IsSecondaryEnabled;
		private static bool IsTertiaryEnabled;
		private static bool IsFallbackDisabled;
		private static string firstKey;
		private static string secondKey;
		private static ArrayList macAddresses;
		private static ArrayList hardwareKeys;
		private static bool isCollected;

		// The schemes a licence's Origin may be written under. Each reads one component another
		// way than GetMachineId does, and is formatted as GetMachineId formats.

		public static string GetDiskFingerprint(bool board, bool cpu, bool disk, bool mac)
		{
			return IdWith(board, cpu, disk, mac, null, null, ClientState.GetMacAddress(), null);
		}

		public static string GetCpuKey(bool board, bool cpu, bool disk, bool mac)
		{
			return IdWith(board, cpu, disk, mac, null, ClientState.GetProcessorName(), null, null);
		}

		public static string GetBiosFingerprint(bool board, bool cpu, bool disk, bool mac)
		{
			return IdWith(board, cpu, disk, mac, null, ClientState.GetProcessorId(), null, null);
		}

		public static string GetMacKey(bool board, bool cpu, bool disk, bool mac)
		{
			return IdWith(board, cpu, disk, mac, null, null, null, ClientState.GetProductUuid());
		}

		public static string GetBootKey(bool board, bool cpu, bool disk, bool mac)
		{
			return IdWith(board, cpu, disk, mac, ClientState.GetShortFingerprint(), null, null, null);
		}

		public static string GetFallbackKey(bool board, bool cpu, bool disk, bool mac)
		{
			return IdWith(board, cpu, disk, mac, ClientState.GetMachineKey(), null, null, null);
		}

		public static string GetProductKey(bool board, bool cpu, bool disk, bool mac)
		{
			return IdWith(board, cpu, disk, mac, ClientState.GetPnpDeviceId(), null, null, null);
		}

		/// <summary>
		/// The machine id with the given component values; a null value is read as
		/// BuildInventorySummary reads it.
		/// </summary>
		private static string IdWith(bool board, bool cpu, bool disk, bool mac, string boardValue, string cpuValue, string diskValue, string macValue)
		{
			return FormatId(ClientState.JoinComponents(board, cpu, disk, mac, boardValue ?? ClientState.GetBaseBoardSerial(), cpuValue ?? ClientState.GetCpuId(), diskValue ?? ClientState.GetDiskSerial(), macValue ?? ClientState.GetBiosVersion()));
		}

		/// <summary>
		/// The machine id for the components that the provider's own flags select.
		/// </summary>
		public static string GetActiveKey()
		{
			return FormatId(ClientState.BuildInventorySummary(IsPrimaryEnabled, IsSecondaryEnabled, IsTertiaryEnabled, IsFallbackDisabled));
		}

		/// <summary>
		/// True when the licence id holds, for each selected component, one of the keys gathered
		/// for it: board (secondKey), processor (firstKey), disk (hardwareKeys), network
		/// (macAddresses). Any one disk or adapter of several will do; at least one component must
		/// be selected.
		/// </summary>
		public static bool MatchesOrigin(string origin, bool board, bool cpu, bool disk, bool mac)
		{
			CollectIdentifiers();
			if (board && origin.IndexOf(secondKey) < 0)
				return false;
			if (cpu && origin.IndexOf(firstKey) < 0)
				return false;
			if (disk && !HoldsAny(origin, hardwareKeys))
				return false;
			if (mac && !HoldsAny(origin, macAddresses))
				return false;
			return board || cpu || disk || mac;
		}

		private static bool HoldsAny(string origin, ArrayList keys)
		{
			foreach (string key in keys)
			{
				if (origin.IndexOf(key) >= 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Formats a component summary as a machine id: its two digests, cut to 20 characters
		/// in five groups of four.
		/// </summary>
		internal static string FormatId(string summary)
		{
			try
			{
				byte[] summaryHash = ClientState.ComputeSha256Bytes(summary);
				ClientState.HashProvider.Reset();
				byte[] providerHash = ClientState.HashProvider.ComputeHash(summary);
				string id = "";
				for (int i = 0; i < providerHash.Length; i++) id += providerHash[i].ToString(CryptoStringHelpers.DecodeString(~1965148477 ^ -1965149582));
				for (int j = 0; j < summaryHash.Length; j++) id += summaryHash[j].ToString(CryptoStringHelpers.DecodeString(-326093486 ^ -326094366));
				id = id.Substring(0, 20);
				return id.Substring(0, 4) + CryptoStringHelpers.DecodeString(-1497209131 ^ 1250675476 ^ -330716821) + id.Substring(4, 4) + CryptoStringHelpers.DecodeString(1847143993 ^ 1847143059) + id.Substring(8, 4) + CryptoStringHelpers.DecodeString(-452476902 ^ -452475728) + id.Substring(12, 4) + CryptoStringHelpers.DecodeString(-12586186 ^ -1634124901 ^ 1638321159) + id.Substring(16, 4);
			}
			catch
			{
				return CryptoStringHelpers.DecodeString(1408759938 ^ 1408757908);
			}
		}
	}
}
}
