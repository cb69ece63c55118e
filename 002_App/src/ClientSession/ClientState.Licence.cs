using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Numerics;
using System.Text;
using App.Core;

namespace ClientSession
{
internal sealed partial class ClientState
{
	/// <summary>
	/// The licence document. Its file is UTF-8 text, one name=value a line:
	/// UserName, Pages (the base64 modulus of the key it was issued under), Mirrored (locked to
	/// hardware), Origin (the licensed hardware id), Board, Cpu, Disk and Mac (the components that
	/// id covers), and one Device=name|value|... line a device of the licensed inventory, where *
	/// matches any value. The last line is the base64 signature of every byte before it.
	/// </summary>
	internal class EmbeddedResources : License
	{
		public EmbeddedResources()
		{
			AppBootstrap.Initialize();
			ClearCachedPages();
		}

		public string UserName { get; set; }

		public XmlRsa AutoSave { get; set; }

		public BigNumber Pages { get; set; }

		public bool IsMirrored { get; set; }

		public string Origin { get; set; }

		public InventoryReport Layout { get; set; }

		public bool IsInitialized { get; set; }

		public bool ShowWarnings { get; set; }

		public bool IsTemporary { get; set; }

		public bool IsLoaded { get; set; }

		public override string LicenseKey
		{
			get { return Origin; }
		}

		public void LoadFromFile(string path, XmlRsa key, EmbeddedResources request)
		{
			LoadFromBytes(File.ReadAllBytes(path), key, request);
		}

		/// <summary>
		/// Reads a licence signed under key; the request's own values are not copied. Throws
		/// FormatException on malformed text or a signature that does not verify.
		/// </summary>
		public void LoadFromBytes(byte[] data, XmlRsa key, EmbeddedResources request)
		{
			string text = Encoding.UTF8.GetString(data).TrimEnd();
			int signatureStart = text.LastIndexOf('\n') + 1;
			string body = text.Substring(0, signatureStart);
			if (!key.VerifyData(Encoding.UTF8.GetBytes(body), Convert.FromBase64String(text.Substring(signatureStart).Trim())))
			{
				throw new FormatException("The licence's signature does not verify.");
			}
			ClearCachedPages();
			AutoSave = key;
			foreach (string rawLine in body.Split('\n'))
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Length == 0)
				{
					continue;
				}
				int equals = line.IndexOf('=');
				if (equals <= 0)
				{
					throw new FormatException("Not a name=value line: " + line);
				}
				string value = line.Substring(equals + 1);
				switch (line.Substring(0, equals))
				{
					case "UserName": UserName = value; break;
					case "Pages": Pages = new BigNumber(Convert.FromBase64String(value)); break;
					case "Mirrored": IsMirrored = bool.Parse(value); break;
					case "Origin": Origin = value; break;
					case "Board": IsInitialized = bool.Parse(value); break;
					case "Cpu": ShowWarnings = bool.Parse(value); break;
					case "Disk": IsTemporary = bool.Parse(value); break;
					case "Mac": IsLoaded = bool.Parse(value); break;
					case "Device":
						if (Layout == null)
						{
							Layout = new InventoryReport();
						}
						string[] parts = value.Split('|');
						string[] values = new string[parts.Length - 1];
						for (int i = 1; i < parts.Length; i++)
						{
							values[i - 1] = parts[i] == "*" ? null : parts[i];
						}
						Layout.GetItems().Add(new InventoryItem(parts[0], values));
						break;
					default:
						throw new FormatException("Unknown licence entry: " + line);
				}
			}
			if (Pages == null)
			{
				throw new FormatException("The licence names no key.");
			}
		}

		/// <summary>
		/// Forgets the document's content.
		/// </summary>
		public void ClearCachedPages()
		{
			UserName = "";
			AutoSave = null;
			Pages = null;
			IsMirrored = false;
			Origin = "";
			Layout = null;
			IsInitialized = false;
			ShowWarnings = false;
			IsTemporary = false;
			IsLoaded = false;
		}

		public override void Dispose()
		{
			ClearCachedPages();
		}
	}

	/// <summary>
	/// A list of devices.
	/// </summary>
	internal class InventoryReport
	{
		private readonly InventoryItemList items = new InventoryItemList();

		public InventoryItemList GetItems()
		{
			return items;
		}
	}

	internal class InventoryItemList : List<InventoryItem>
	{
		public InventoryItem GetItem(int index)
		{
			return this[index];
		}

		public InventoryItem ItemAt(int index)
		{
			return GetItem(index);
		}
	}

	/// <summary>
	/// A device: its name and its values in a fixed order.
	/// </summary>
	internal class InventoryItem
	{
		private readonly List<InventoryEntry> entries = new List<InventoryEntry>();

		public InventoryItem(string name, params string[] values)
		{
			Name = name;
			foreach (string value in values)
			{
				entries.Add(new InventoryEntry(value));
			}
		}

		public string Name { get; private set; }

		public int GetEntryCount()
		{
			return entries.Count;
		}

		public int GetFieldCount()
		{
			return GetEntryCount();
		}

		public InventoryEntry GetEntry(int index)
		{
			return entries[index];
		}

		public InventoryEntry GetField(int index)
		{
			return GetEntry(index);
		}
	}

	internal class InventoryEntry
	{
		private readonly string value;

		public InventoryEntry(string value)
		{
			this.value = value;
		}

		/// <summary>
		/// The value, or null for "any value".
		/// </summary>
		public string GetValue()
		{
			return value;
		}
	}

	/// <summary>
	/// A non-negative whole number in 32-bit digits, least significant first.
	/// </summary>
	internal partial class BigNumber
	{
		/// <summary>
		/// From big-endian bytes.
		/// </summary>
		public BigNumber(byte[] data)
		{
			AppBootstrap.Initialize();
			Digits = new uint[Math.Max(1, (data.Length + 3) / 4)];
			for (int i = 0; i < data.Length; i++)
			{
				Digits[i / 4] |= (uint)data[data.Length - 1 - i] << (8 * (i % 4));
			}
			Length = (uint)Digits.Length;
			while (Length > 1 && Digits[Length - 1] == 0)
			{
				Length--;
			}
		}

		/// <summary>
		/// Big-endian, without leading zeros.
		/// </summary>
		public byte[] GetBytes()
		{
			List<byte> bytes = new List<byte>();
			for (int i = (int)Length - 1; i >= 0; i--)
			{
				for (int shift = 24; shift >= 0; shift -= 8)
				{
					byte value = (byte)(Digits[i] >> shift);
					if (bytes.Count > 0 || value != 0)
					{
						bytes.Add(value);
					}
				}
			}
			return bytes.ToArray();
		}

		public BigNumber ModPow(BigNumber exponent, BigNumber modulus)
		{
			BigInteger result = BigInteger.ModPow(ToBigInteger(), exponent.ToBigInteger(), modulus.ToBigInteger());
			byte[] bytes = result.ToByteArray();
			Array.Reverse(bytes);
			return new BigNumber(bytes);
		}

		public static bool operator >=(BigNumber left, BigNumber right)
		{
			return left.ToBigInteger() >= right.ToBigInteger();
		}

		public static bool operator <=(BigNumber left, BigNumber right)
		{
			return left.ToBigInteger() <= right.ToBigInteger();
		}

		private BigInteger ToBigInteger()
		{
			BigInteger value = BigInteger.Zero;
			for (int i = (int)Length - 1; i >= 0; i--)
			{
				value = (value << 32) | Digits[i];
			}
			return value;
		}
	}
}
}
