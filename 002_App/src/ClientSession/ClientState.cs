using System;
using System.Linq;
using System.Security.Cryptography;
using System.Management;
using System.Collections;
using Microsoft.Win32; 

namespace ClientSession
{
internal sealed partial class ClientState
{
	/// <summary>
	/// Returns one device identifier, read only on the first call and cached in ProbeValue for the
	/// life of the process.
	/// </summary>
	private static string GetPnpDeviceId()
	{
		// ProbeValueSet is set before the query runs, so a failed or empty read is cached as well
		// and never retried.
		if (!ClientState.ProbeValueSet)
		{
			ClientState.ProbeValueSet = true;
			try
			{
				string Text = string.Empty;
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementClass(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(188746196 ^ 188747026)).GetInstances().GetEnumerator();
				try
				{
					// Takes the first instance whose property yields a non-empty value that passes
					// the checks below; every other instance is ignored.
					while (enumerator.MoveNext())
					{
						ManagementObject managementObject = (ManagementObject)enumerator.Current;
						try
						{
							// Text == string.Empty guards re-entry, so once a value has been
							// accepted, later instances cannot overwrite it.
							if (Text == string.Empty && managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-966371907 ^ -966373035)] != null && managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-86815080 ^ -86816144)].Value != null)
							{
								Text = managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(571071308 - 362108578 ^ 208961602)].Value.ToString();
								// A value containing the rejected substring is cleared, and the
								// loop moves on to the next instance.
								if (Text.Length > 0 && Text.IndexOf(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(~781251273 ^ -781252556)) >= 0)
								{
									Text = "";
								}
								// These checks compare a second property against two values; a
								// match on either discards this instance's value.
								if (managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-387716960 << 1 ^ -775433216)] != null && managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(unchecked(-233995129 - 2075242932) ^ 1985730451)].Value != null)
								{
									if (managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-133925513 ^ -679955437 ^ 796705828)].Value.ToString() == CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-873644181 << 4 ^ -1093405714))
									{
										Text = "";
									}
									if (managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1417024463 >> 5 ^ 44283358)].Value.ToString() == CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-753933527 ^ 1438942749 ^ -2033491876))
									{
										Text = "";
									}
								}
								// Only a non-empty value ends the search; otherwise Text is reset
								// so the next instance is evaluated from scratch.
								if (Text.Length != 0)
								{
									break;
								}
								Text = string.Empty;
							}
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				if (Text == string.Empty)
				{
					Text = "";
				}
				ClientState.ProbeValue = Text;
				// Keeps only the text after the last backslash. For example, "A\B\C" becomes "C",
				// and a value with no backslash stays unchanged.
				if (ClientState.ProbeValue.Length > 0)
				{
					string[] parts = ClientState.ProbeValue.Split(new char[]
					{
						'\\'
					});
					ClientState.ProbeValue = parts[parts.Length - 1];
				}
			}
			catch
			{
				ClientState.ProbeValue = "";
			}
		}
		return ClientState.ProbeValue;
	}
	/// <summary>
	/// Two-pass lookup. The first pass collects keys from instances that pass the filters, and the
	/// second pass looks each key up in another query. The first value found is cached in
	/// KfedVo1tyy.
	/// </summary>
	private static string GetHostLabel()
	{
		if (ClientState.HostLabelSet)
		{
			return ClientState.KfedVo1tyy;
		}
		// The flag is set before querying, so a failed lookup is not retried on later calls.
		ClientState.HostLabelSet = true;
		try
		{
			ArrayList arrayList = new ArrayList();
			ManagementObjectSearcher keySearcher = new ManagementObjectSearcher(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-44765117 ^ -44763849));
			ManagementObjectCollection keyCollection = keySearcher.Get();
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = keyCollection.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ManagementObject managementObject = (ManagementObject)enumerator.Current;
					// An instance qualifies only if both properties are present and the second is
					// not one of the two excluded values.
					if (managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(381183976 ^ 381182554)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(783430141 + -1077631197 ^ -294200224)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-1109272034 ^ 484544325 ^ -1593815013)].ToString() != CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(381183976 ^ 381182646) && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-499447091 ^ -499445875)].ToString() != CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1903611783 ^ 1903610607))
					{
						bool flag = true;
						if (managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-808942442 ^ -808943230)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(142007065 >> 2 ^ 35501010)].ToString() == CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-761948561 ^ -761949271))
						{
							flag = false;
						}
						if (flag && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-644041788 ^ -644041172)] != null)
						{
							object obj = managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-1497209131 ^ 1250675476 ^ -330717143)];
							// Rejects blank values and values starting with char 31, a control
							// character that cannot be a real label.
							if (obj != null && !(obj.ToString().Trim() == string.Empty) && obj.ToString()[0] != Convert.ToChar(31))
							{
								ClientState.KfedVo1tyy = obj.ToString().Trim();
								string result = ClientState.KfedVo1tyy;
								return result;
							}
						}
						// Keys are kept only from instances that were not excluded, in enumeration
						// order, for the second pass.
						if (flag)
						{
							arrayList.Add(managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(796585539 ^ 796584945)].ToString());
						}
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
				keyCollection.Dispose();
				keySearcher.Dispose();
			}
			// The second collection is fetched once and re-enumerated for each key, so one query
			// serves all keys.
			ManagementObjectSearcher valueSearcher = new ManagementObjectSearcher(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1061710590 ^ 1061711098));
			ManagementObjectCollection managementObjectCollection = valueSearcher.Get();
			IEnumerator enumerator2 = arrayList.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					string text = (string)enumerator2.Current;
					enumerator = managementObjectCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject2 = (ManagementObject)enumerator.Current;
							if (managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(426604378 ^ 426602768)] != null && managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-93334299 ^ -93334865)].ToString() == text && managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-1497209131 ^ 1250675476 ^ -330717143)] != null)
							{
								object obj2 = managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-873644181 << 4 ^ -1093405864)];
								if (obj2 == null || obj2.ToString() == string.Empty || obj2.ToString()[0] == Convert.ToChar(31))
								{
									// On a match with an unusable value, the inner loop stops and
									// the next key is tried.
									break;
								}
								// Trims the value and removes the given substring before caching
								// it.
								ClientState.KfedVo1tyy = obj2.ToString().Trim().Replace(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(962165250 ^ 962165250), "");
								string result = ClientState.KfedVo1tyy;
								return result;
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator2 as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				managementObjectCollection.Dispose();
				valueSearcher.Dispose();
			}
		}
		catch
		{
			// On any exception the cached value is cleared, and the empty string is returned.
			ClientState.KfedVo1tyy = "";
		}
		return "";
	}
	/// <summary>
	/// Follows the same two-pass pattern as GetHostLabel, with an extra filter on an upper-cased
	/// property. The result is cached in ModelName.
	/// </summary>
	private static string GetMacAddress()
	{
		if (ClientState.ModelNameSet)
		{
			return ClientState.ModelName;
		}
		ClientState.ModelNameSet = true;
		try
		{
			ArrayList arrayList = new ArrayList();
			ManagementObjectSearcher keySearcher = new ManagementObjectSearcher(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-808942442 ^ -808943134));
			ManagementObjectCollection keyCollection = keySearcher.Get();
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = keyCollection.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ManagementObject managementObject = (ManagementObject)enumerator.Current;
					if (managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1769915408 - 815964066 ^ 953950684)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1711616127 ^ 401652174 ^ 1911917809)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1515996123 ^ 1515996827)].ToString() != CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(unchecked(-514844115 + -1745058956) ^ 2035063039) && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-363576360 ^ -363575656)].ToString() != CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1061710590 ^ 1061711766))
					{
						bool flag = true;
						if (managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-956193592 - -27349588 ^ -928845304)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(783430141 + -1077631197 ^ -294200268)].ToString() == CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-949457128 >> 3 ^ -118683611))
						{
							flag = false;
						}
						if (flag && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-791824129 << 2 ^ 1127671528)] != null)
						{
							// The value is upper-cased so the substring checks below ignore case.
							string text = managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(~1965148477 ^ -1965149226)].ToString().ToUpper();
							// Instances whose value contains either substring are excluded from
							// both the direct result and the key list.
							if (text.IndexOf(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(707066545 >> 1 ^ 353532684)) >= 0 || text.IndexOf(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1350288727 << 5 ^ 259566732)) >= 0)
							{
								flag = false;
							}
						}
						if (flag && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1172665754 ^ 1172664434)] != null)
						{
							object obj = managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-644041788 ^ -644041172)];
							if (obj != null && !(obj.ToString().Trim() == string.Empty) && obj.ToString()[0] != Convert.ToChar(31))
							{
								ClientState.ModelName = obj.ToString().Trim();
								string result = ClientState.ModelName;
								return result;
							}
						}
						if (flag)
						{
							arrayList.Add(managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1054051855 ^ 1054051261)].ToString());
						}
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
				keyCollection.Dispose();
				keySearcher.Dispose();
			}
			ManagementObjectSearcher valueSearcher = new ManagementObjectSearcher(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(~-1603373578 ^ 1603374093));
			ManagementObjectCollection managementObjectCollection = valueSearcher.Get();
			IEnumerator enumerator2 = arrayList.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					string text2 = (string)enumerator2.Current;
					enumerator = managementObjectCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject2 = (ManagementObject)enumerator.Current;
							if (managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1711616127 ^ 401652174 ^ 1911918587)] != null && managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(~1965148477 ^ -1965150072)].ToString() == text2 && managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1543220320 >> 4 ^ 96452398)] != null)
							{
								object obj2 = managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(381183976 ^ 381182464)];
								if (obj2 == null || obj2.ToString() == string.Empty || obj2.ToString()[0] == Convert.ToChar(31))
								{
									break;
								}
								ClientState.ModelName = obj2.ToString().Trim().Replace(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-873644181 << 4 ^ -1093405008), "");
								string result = ClientState.ModelName;
								return result;
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator2 as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				managementObjectCollection.Dispose();
				valueSearcher.Dispose();
			}
		}
		catch
		{
			ClientState.ModelName = "";
		}
		return "";
	}
	/// <summary>
	/// Returns the key from MachineKeyProvider. If that throws, a fixed fallback string is cached
	/// instead, and the provider is never called again.
	/// </summary>
	private static string GetMachineKey()
	{
		if (!ClientState.SerialTextSet)
		{
			ClientState.SerialTextSet = true;
			try
			{
				ClientState.SerialText = ClientState.MachineKeyProvider.T1etUMwEPF();
			}
			catch
			{
				ClientState.SerialText = CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(unchecked(533726549 - -2067674115) ^ -1693564966);
			}
		}
		return ClientState.SerialText;
	}
	/// <summary>
	/// Collects keys from the first query, then returns the first usable value from the second
	/// query that matches a key.
	/// </summary>
	private static string GetAdapterName()
	{
		if (ClientState.VendorNameSet)
		{
			return ClientState.VendorName;
		}
		ClientState.VendorNameSet = true;
		try
		{
			ArrayList arrayList = new ArrayList();
			using (ManagementObjectSearcher keySearcher = new ManagementObjectSearcher(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(142007065 >> 2 ^ 35500978)))
			using (ManagementObjectCollection keyCollection = keySearcher.Get())
			using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = keyCollection.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ManagementObject managementObject = (ManagementObject)enumerator.Current;
					if (managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(188746196 ^ 188746854)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(768517203 ^ 768516371)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1515996123 ^ 1515996827)].ToString() != CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-709168412 << 2 ^ 1458294478) && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-501243870 ^ -501242526)].ToString() != CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-2139199906 + 1065650309 ^ -1073550453))
					{
						arrayList.Add(managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-2117409377 ^ -2117410771)].ToString());
					}
				}
			}
			using (ManagementObjectSearcher valueSearcher = new ManagementObjectSearcher(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(426604378 ^ 426602846)))
			using (ManagementObjectCollection managementObjectCollection = valueSearcher.Get())
			foreach (string text in arrayList)
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator2 = managementObjectCollection.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						ManagementObject managementObject2 = (ManagementObject)enumerator2.Current;
						if (managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-2139199906 + 1065650309 ^ -1073551191)] != null && managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1054051855 ^ 1054050373)].ToString() == text && managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-927175749 ^ -927175085)] != null)
						{
							object obj = managementObject2[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-387716960 << 1 ^ -775433048)];
							if (obj != null && !(obj.ToString() == string.Empty) && obj.ToString()[0] != Convert.ToChar(31))
							{
								ClientState.VendorName = obj.ToString().Trim();
								return ClientState.VendorName;
							}
							// The first matching instance decides the outcome for that key: a
							// blank value or one starting with char 31 moves on to the next key.
							break;
						}
					}
				}
			}
		}
		catch
		{
			ClientState.VendorName = "";
		}
		return "";
	}
	/// <summary>
	/// Reads one property through a query, and falls back to ManagementClass instances if the query
	/// throws. Each path takes the first non-empty value.
	/// </summary>
	private static string GetProcessorId()
	{
		// kt0H26Rpio is set in the finally block, so the read happens at most once even when both
		// paths fail.
		if (ClientState.kt0H26Rpio)
		{
			return ClientState.BiosVersion;
		}
		try
		{
			string text = string.Empty;
			foreach (ManagementObject managementObject in new ManagementObjectSearcher(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(693572805 - -628029820 ^ 1321601253)).Get().OfType<ManagementObject>())
			{
				if (text == string.Empty)
				{
					try
					{
						// A null property throws here, is swallowed, and the next instance is
						// tried.
						text = managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-927175749 ^ -927174665)].ToString();
						if (text.Length == 0)
						{
							text = string.Empty;
						}
						else
						{
							break;
						}
					}
					catch
					{
					}
				}
			}
			ClientState.BiosVersion = text;
		}
		catch
		{
			try
			{
				string text3 = string.Empty;
				foreach (ManagementObject managementObject2 in new ManagementClass(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(unchecked(-233995129 - 2075242932) ^ 1985730139)).GetInstances())
				{
					if (text3 == string.Empty)
					{
						try
						{
							text3 = managementObject2.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(unchecked(-514844115 + -1745058956) ^ 2035063277)].Value.ToString();
							if (text3.Length == 0)
							{
								text3 = string.Empty;
							}
							else
							{
								break;
							}
						}
						catch
						{
						}
					}
				}
				ClientState.BiosVersion = text3;
			}
			catch
			{
			}
		}
		finally
		{
			ClientState.kt0H26Rpio = true;
		}
		if (ClientState.BiosVersion == string.Empty)
		{
			ClientState.BiosVersion = "";
		}
		return ClientState.BiosVersion;
	}
	/// <summary>
	/// Reads the first non-empty value of one property across instances. The result is cached even
	/// when it is empty.
	/// </summary>
	private static string GetProcessorName()
	{
		if (!ClientState.ProcessorNameSet)
		{
			string text = string.Empty;
			try
			{
				if (string.Empty == text)
				{
					ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementClass(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(232352619 + 583476029 ^ 815827038)).GetInstances().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject = (ManagementObject)enumerator.Current;
							if (string.Empty == text)
							{
								try
								{
									text = managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-808942442 ^ -808943234)].Value.ToString();
									if (text.Length == 0)
									{
										text = string.Empty;
									}
									else
									{
										break;
									}
								}
								catch
								{
								}
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Runs in finally, so the cache is filled and the flag set even if enumeration
				// throws.
				ClientState.ProcessorName = text;
				ClientState.ProcessorNameSet = true;
			}
		}
		if (ClientState.ProcessorName == string.Empty)
		{
			ClientState.ProcessorName = "";
		}
		return ClientState.ProcessorName;
	}
	/// <summary>
	/// Takes a value only from an instance whose boolean property is true, after removing the given
	/// substring. The result is cached in MemorySize.
	/// </summary>
	private static string GetProductUuid()
	{
		if (!ClientState.MemorySizeSet)
		{
			try
			{
				string text = string.Empty;
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementClass(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-1109272034 ^ 484544325 ^ -1593814405)).GetInstances().GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ManagementObject managementObject = (ManagementObject)enumerator.Current;
						if (!(text == string.Empty))
						{
							break;
						}
						try
						{
							// The cast throws if the property is not a boolean; the catch then
							// skips that instance.
							if (managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-24581460 ^ -24580662)] != null && (bool)managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-2117409377 ^ -2117410055)] && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1172665754 ^ 1172665062)] != null)
							{
								text = managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(435788945 ^ -1787320599 ^ -1936835324)].ToString();
								text = text.Replace(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-24581460 ^ -24580808), "");
							}
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				ClientState.MemorySize = text;
			}
			catch
			{
			}
			finally
			{
				ClientState.MemorySizeSet = true;
			}
		}
		if (ClientState.MemorySize == string.Empty)
		{
			ClientState.MemorySize = "";
		}
		return ClientState.MemorySize;
	}
	/// <summary>
	/// Tries NetworkAdapter first. Only when that returns an empty string are instances enumerated
	/// for an upper-cased value with a substring removed.
	/// </summary>
	private static string GetBiosVersion()
	{
		if (!ClientState.DiskModelSet)
		{
			try
			{
				// If this call throws, A9GHoyesyD is left unassigned, while DiskModelSet is still
				// set by the finally block.
				string text = ClientState.NetworkAdapter.moJtgAGJ1x();
				if (text.Length == 0)
				{
					text = string.Empty;
					ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementClass(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1061710590 ^ 1061711326)).GetInstances().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject = (ManagementObject)enumerator.Current;
							if (!(text == string.Empty))
							{
								break;
							}
							try
							{
								if (managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1408759938 ^ 1408761828)] != null && (bool)managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(380051906 - -1047483718 ^ 1427533934)] && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-949457128 >> 3 ^ -118682977)] != null && managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-1169498994 ^ -1169499150)].ToString().Length > 0)
								{
									text = managementObject[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-2080818464 ^ -2080817764)].ToString().ToUpper();
									text = text.Replace(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-1497209131 ^ 1250675476 ^ -330716587), "");
								}
							}
							catch
							{
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				ClientState.A9GHoyesyD = text;
			}
			catch
			{
			}
			finally
			{
				ClientState.DiskModelSet = true;
			}
		}
		if (ClientState.A9GHoyesyD == string.Empty)
		{
			ClientState.A9GHoyesyD = "";
		}
		return ClientState.A9GHoyesyD;
	}
	/// <summary>
	/// Joins the board serial and the processor id with a separator. Both parts come from their own
	/// caches, so WMI is not queried again.
	/// </summary>
	private static string GetShortFingerprint()
	{
		if (!ClientState.GpuNameSet)
		{
			try
			{
				// The separator stays in the result even when either part is empty; for example,
				// empty serial "" plus id "X" gives the separator followed by "X".
				ClientState.GpuName = ClientState.GetBaseBoardSerial() + CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(903795669 ^ 903796607) + ClientState.GetCpuId();
			}
			catch
			{
			}
			finally
			{
				ClientState.GpuNameSet = true;
			}
		}
		if (ClientState.GpuName == string.Empty)
		{
			ClientState.GpuName = "";
		}
		return ClientState.GpuName;
	}
	/// <summary>
	/// Joins board serial, processor id and disk serial with separators. A change in any single
	/// part changes the whole fingerprint.
	/// </summary>
	private static string GetFullFingerprint()
	{
		if (!ClientState.MacAddressSet)
		{
			try
			{
				ClientState.MacAddress = ClientState.GetBaseBoardSerial() + CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-476859801 + -906022409 ^ -1382883084) + ClientState.GetCpuId() + CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-12586186 ^ -1634124901 ^ 1638321159) + ClientState.GetDiskSerial();
			}
			catch
			{
			}
			finally
			{
				ClientState.MacAddressSet = true;
			}
		}
		if (ClientState.MacAddress == string.Empty)
		{
			ClientState.MacAddress = "";
		}
		return ClientState.MacAddress;
	}
	/// <summary>
	/// Caches the result of ReadBaseBoardSerial. That method never throws and returns an empty
	/// string on failure, so an empty result is cached too.
	/// </summary>
	private static string GetBaseBoardSerial()
	{
		if (!ClientState.OsCaptionSet)
		{
			ClientState.OsCaption = ClientState.ReadBaseBoardSerial();
			ClientState.OsCaptionSet = true;
		}
		return ClientState.OsCaption;
	}
	/// <summary>
	/// Returns the first non-empty value of one property across instances, or an empty string on
	/// failure.
	/// </summary>
	private static string ReadBaseBoardSerial()
	{
		try
		{
			string Text = string.Empty;
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementClass(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(381183976 ^ 381183050)).GetInstances().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ManagementObject managementObject = (ManagementObject)enumerator.Current;
					try
					{
						if (managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-446978130 ^ -446980044)] != null && managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(~1965148477 ^ -1965149864)].Value != null && Text == string.Empty)
						{
							Text = managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1625990315 ^ 1625989937)].Value.ToString();
							if (Text.Length == 0)
							{
								Text = string.Empty;
							}
							else
							{
								break;
							}
						}
					}
					catch
					{
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			if (Text == string.Empty)
			{
				Text = "";
			}
			return Text;
		}
		catch
		{
		}
		return "";
	}
	private static string GetCpuId()
	{
		if (!ClientState.UserNameSet)
		{
			ClientState.C9IHb7doug = ClientState.ReadCpuId();
			ClientState.UserNameSet = true;
		}
		return ClientState.C9IHb7doug;
	}
	/// <summary>
	/// Works like ReadBaseBoardSerial, but for a different class and property.
	/// </summary>
	private static string ReadCpuId()
	{
		try
		{
			string Text = string.Empty;
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementClass(CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-24581460 ^ -24581874)).GetInstances().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ManagementObject managementObject = (ManagementObject)enumerator.Current;
					try
					{
						if (Text == string.Empty && managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-1804187490 << 3 ^ -1548597314)] != null && managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(-86815080 ^ -86815274)].Value != null)
						{
							Text = managementObject.Properties[CodeHelpers.CryptoStringHelpers.fRZg6XjA0g(1456855342 ^ 1456855648)].Value.ToString();
							if (Text.Length == 0)
							{
								Text = string.Empty;
							}
							else
							{
								break;
							}
						}
					}
					catch
					{
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			if (Text == string.Empty)
			{
				Text = "";
			}
			return Text;
		}
		catch
		{
		}
		return "";
	}
	private static string GetDiskSerial()
	{
		if (!ClientState.DomainNameSet)
		{
			ClientState.DomainName = ClientState.b6xdjWxN6R();
			ClientState.DomainNameSet = true;
		}
		return ClientState.DomainName;
	}
}
}
