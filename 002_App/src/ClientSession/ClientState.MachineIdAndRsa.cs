using System;
using System.Collections;
using System.Management ;
using System.Security.Cryptography;
using System.Text;
using App.Core;
using CodeHelpers;
namespace ClientSession {
	internal sealed partial class ClientState {
		internal partial class MachineIdProvider {

			public static void CollectIdentifiers ( ) 
			{
				if ( isCollected ) {
				return ;
				}
				isCollected = true ;
				byte[] processorHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (ClientState.GetProcessorId ())) ;
				firstKey = processorHash [3].ToString (CryptoStringHelpers.DecodeString (-499447091 ^ -499446147)) ;
				firstKey += processorHash [11].ToString (CryptoStringHelpers.DecodeString (1625990315 ^ 1625989147)) ;
				firstKey = firstKey.ToUpper ();

				byte[] fingerprintHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (ClientState.GetFullFingerprint ())) ;
				secondKey = fingerprintHash [3].ToString (CryptoStringHelpers.DecodeString (1195348005 << 3 ^ 972850584)) ;
				secondKey += fingerprintHash [11].ToString (CryptoStringHelpers.DecodeString (-2080818464 ^ -2080817584)) ;
				secondKey = secondKey.ToUpper () ;

				try {
					string macAddress = ClientState.NetworkAdapter.GetMacAddress ( ) ;
					if ( ( macAddress != null ) && ( macAddress.Length == 12 ) && ( macAddress != CryptoStringHelpers.DecodeString (-1613536074 ^ -1613536436) ) ) {
						byte[] macHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (macAddress)) ;
						string macKey = macHash [3].ToString (CryptoStringHelpers.DecodeString (unchecked (-(-213520792)) ^ 213521704)) ;
						macKey += macHash [11].ToString (CryptoStringHelpers.DecodeString (-507766480 >> 6 ^ -7932716)) ;
						macKey = macKey.ToUpper ();

						if ( ! macAddresses.Contains (macKey)) {
							macAddresses.Add (macKey) ;
						}
					}
				}
				catch {
				}

				try {
					ManagementClass adapterClass = new ManagementClass (CryptoStringHelpers.DecodeString (unchecked (-(699322367)) ^ -699320543)) ;
					ManagementObjectCollection adapters = adapterClass.GetInstances ( ) ;
					foreach ( ManagementObject adapter in adapters ) {
						try {
							if ( adapter [CryptoStringHelpers.DecodeString (-452476902 ^ -452475034)] != null ) {
								string address = adapter [CryptoStringHelpers.DecodeString (707066545 >> 1 ^ 353532452)] .ToString ( ) .ToUpper ( ) .Replace (CryptoStringHelpers.DecodeString (-93334299 ^ -93334671), "") ;
								if ( address.Length == 12 && address != CryptoStringHelpers.DecodeString (~-1230125054 ^ 1230123015) ) {
									byte[] addressHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (address)) ;
									string addressKey = addressHash [3].ToString (CryptoStringHelpers.DecodeString (unchecked (-956193592 - -27349588) ^ -928844884)) ;
									addressKey += addressHash [11].ToString (CryptoStringHelpers.DecodeString (-1067740256 ^ -1067739376)) ;
									addressKey = addressKey.ToUpper ( ) ;

									if ( ! macAddresses.Contains (addressKey)) {
										macAddresses.Add (addressKey) ;
									}
								}
							}
						}
						catch {
						}
					}
				}
				catch {
				}

				try {
					byte[] adapterNameHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (ClientState.GetAdapterName ( ))) ;
					string adapterNameKey = adapterNameHash [3].ToString (CryptoStringHelpers.DecodeString (unchecked (-1494664650 - -396268733) ^ -1098397117)) ;
					adapterNameKey += adapterNameHash [11].ToString (CryptoStringHelpers.DecodeString (-24581460 ^ -24580580)) ;
					adapterNameKey = adapterNameKey.ToUpper ( ) ;

					if ( ! hardwareKeys.Contains (adapterNameKey)) {
						hardwareKeys.Add (adapterNameKey) ;
					}

					byte[] pnpHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (ClientState.GetPnpDeviceId ( ))) ;
					string pnpKey = pnpHash [3].ToString (CryptoStringHelpers.DecodeString (unchecked (-792798840 + 108708927) ^ -684091017)) ;
					pnpKey += pnpHash [11].ToString (CryptoStringHelpers.DecodeString (1711616127 ^ 401652174 ^ 1911917825)) ;
					pnpKey = pnpKey.ToUpper ( ) ;

					if ( ! hardwareKeys.Contains (pnpKey)) {
						hardwareKeys.Add (pnpKey) ;
					}

					byte[] serialHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (ClientState.GetSystemSerial ( ))) ;
					string serialKey = serialHash [3].ToString (CryptoStringHelpers.DecodeString (-1672302650 ^ -1672303754)) ;
					serialKey += serialHash [11].ToString (CryptoStringHelpers.DecodeString (unchecked (-1306875613 + 1119685928) ^ -187190533)) ;
					serialKey = serialKey.ToUpper ( ) ;

					if ( ! hardwareKeys.Contains (serialKey)) {
						hardwareKeys.Add (serialKey) ;
					}

					try {
						ManagementObjectSearcher driveSearcher = new ManagementObjectSearcher (CryptoStringHelpers.DecodeString (~781251273 ^ -781252542)) ;
						ManagementObjectCollection results = driveSearcher.Get ( ) ;
						foreach ( ManagementObject drive in results ) {
							if ( ( drive [CryptoStringHelpers.DecodeString (-1800890809 ^ -1800891403)] != null) && ( drive [CryptoStringHelpers.DecodeString (-476859801 + -906022409 ^ -1382883042)] != null ) && ( drive [CryptoStringHelpers.DecodeString (unchecked (-1121719787 - 1440886214) ^ 1732360463)] .ToString ( ) != CryptoStringHelpers.DecodeString (60297284 >> 4 ^ 3769434)) && ( drive [CryptoStringHelpers.DecodeString (~-1603373578 ^ 1603374921)] .ToString ( ) != CryptoStringHelpers.DecodeString (-499447091 ^ -499445851)) ) {
								bool include = true ;
								if ( ( drive [CryptoStringHelpers.DecodeString (1417024463 >> 5 ^ 44283274)] != null ) && ( drive [CryptoStringHelpers.DecodeString (-1067740256 ^ -1067739468)] .ToString ( ) == CryptoStringHelpers.DecodeString (-326093486 ^ -326094700)) ) {
									include = false ;
								}

								if ( ( include ) && ( drive [CryptoStringHelpers.DecodeString (1543220320 >> 4 ^ 96452398)] != null )) {
									object driveValue = drive [CryptoStringHelpers.DecodeString (~-1230125054 ^ 1230123541)];
									if ( driveValue != null && driveValue.ToString ( ) .Trim ( ) != System.String.Empty && driveValue.ToString ( ) [0] != System.Convert.ToChar (31) ) {
										string driveKey = driveValue.ToString ( ) .Trim ( ) ;
										if ( driveKey.Length > 0 ) {
											byte[] driveHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (driveKey)) ;
											driveKey = driveHash [3].ToString (CryptoStringHelpers.DecodeString (1437670130 ^ 1437670978)) ;
											driveKey += driveHash [11].ToString (CryptoStringHelpers.DecodeString (unchecked (-714869049 + 154705819) ^ -560164142)) ;
											driveKey = driveKey.ToUpper ( ) ;

											if ( ! hardwareKeys.Contains (driveKey)) {
												hardwareKeys.Add (driveKey) ;
											}
										}
									}
								}
							}
						}

						ManagementObjectSearcher itemSearcher = new ManagementObjectSearcher (CryptoStringHelpers.DecodeString (unchecked (-1494664650 - -396268733) ^ -1098397449)) ;
						results = itemSearcher.Get ( ) ;

						foreach ( ManagementObject item in results ) {
							if ( item [CryptoStringHelpers.DecodeString (-452476902 ^ -452475406)] != null ) {
								object itemValue = item [CryptoStringHelpers.DecodeString (-459630238 ^ -459629430)] ;
								if ( itemValue != null && itemValue.ToString ( ) != System.String.Empty && itemValue.ToString ( ) [0] != System.Convert.ToChar (31) ) {
									string itemKey = itemValue.ToString ( ) .Trim ( ) .Replace (CryptoStringHelpers.DecodeString (1456855342 ^ 1456855342), "") ;

									if ( itemKey.Length > 0 ) {
										byte[] itemHash = CryptoStringHelpers.ComputeHash (System.Text.Encoding.Unicode.GetBytes (itemKey)) ;
										itemKey = itemHash [3].ToString (CryptoStringHelpers.DecodeString (1420498316 ^ 1420497212)) ;
										itemKey += itemHash [11].ToString (CryptoStringHelpers.DecodeString (-665401753 ^ -665402665)) ;
										itemKey = itemKey.ToUpper ( ) ;

										if ( ! hardwareKeys.Contains (itemKey)) {
											hardwareKeys.Add (itemKey) ;
										}
									}
								}
							}
						}
					}
					catch {
					}
				}
				catch {
				}
			}

			public static string GetMachineId ( ) 
			{
				if(CachedId.Length>0)return CachedId;
				try {
					CachedId = FormatId (ClientState.BuildInventorySummary (true, true, true, false)) ;
				}
				catch {
					CachedId = CryptoStringHelpers.DecodeString (1408759938 ^ 1408757908) ;
				}
				return CachedId ;
			}

			static MachineIdProvider ( ) 
			{
				AppBootstrap.Initialize ();
				CachedId =  "" ;
				IsPrimaryEnabled = true ;
				IsSecondaryEnabled = true ;
				IsTertiaryEnabled = true ;
				IsFallbackDisabled=false;
				firstKey =  "" ;
				secondKey =  "" ;
				macAddresses = new ArrayList () ;
				hardwareKeys = new ArrayList () ;
				isCollected = false ;
			}
		}

		internal class XmlRsa : RSA {
			private static byte[] digestInfoPrefix ;
			private int keySizeBytes ;
			private ClientState.BigNumber modulus ;
			private ClientState.BigNumber exponent ;
			private ClientState.BigNumber primeP ;
			private ClientState.BigNumber primeQ ;
			private ClientState.BigNumber exponentP ;
			private ClientState.BigNumber exponentQ ;
			private ClientState.BigNumber coefficient ;
			private ClientState.BigNumber privateExponent ;

			public XmlRsa()
			{
				AppBootstrap.Initialize ();
				keySizeBytes = 128 ;
			}

			public XmlRsa (int keySize)
			{
				AppBootstrap.Initialize ();
				keySizeBytes = keySize / 8 ;
			}

			public override void FromXmlString (string xml) 
			{
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader (new System.IO.StringReader (xml)) ;
				reader.XmlResolver = null ;
				privateExponent = null ;
				coefficient = null ;
				exponentQ = null ;
				exponentP = null ;
				primeQ = null ;
				primeP = null ;
				exponent = null ;
				modulus = null ;
				while ( true ) {
					switch (reader.MoveToContent ( )) {
						case System.Xml.XmlNodeType.Element :
						string name = reader.Name ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (unchecked (571071308 - 362108578) ^ 208964832) , ref modulus))
							continue ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (-452476902 ^ -452474810) , ref exponent))
							continue ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (-864133739 ^ -864135707) , ref primeP)) 
							continue ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (-12586186 ^ -1634124901 ^ 1638318299) , ref primeQ)) 
							continue ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (1456855342 ^ 1456853330) , ref exponentP)) 
							continue ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (unchecked (783430141 + -1077631197) ^ -294202972) , ref exponentQ)) 
							continue ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (-2117409377 ^ -2117407469) , ref coefficient)) 
							continue ;
						if ( ReadKeyElement (reader , name , CryptoStringHelpers.DecodeString (unchecked (533726549 - -2067674115) ^ -1693568520) , ref privateExponent)) 
							continue ;
						reader.ReadString ( ) ;
					break;
					case System.Xml.XmlNodeType.EndElement :
					reader.ReadEndElement ( ) ;
					break;
					case System.Xml.XmlNodeType.None :
					return ;
					default :
					throw new System.ArgumentException ();
					}
				}
			}

			public override void ImportParameters (RSAParameters parameters) 
			{
				modulus = new ClientState.BigNumber (parameters.Modulus) ;
				exponent = new ClientState.BigNumber (parameters.Exponent) ;
				primeP = parameters.P != null ? new ClientState.BigNumber (parameters.P) : null;
				primeQ = parameters.Q != null ? new ClientState.BigNumber (parameters.Q) : null;
				exponentP = parameters.DP != null ? new ClientState.BigNumber (parameters.DP) : null;
				exponentQ = parameters.DQ != null ? new ClientState.BigNumber (parameters.DQ) : null;
				coefficient = parameters.InverseQ != null ? new ClientState.BigNumber (parameters.InverseQ) : null;
				privateExponent = parameters.D != null ? new ClientState.BigNumber (parameters.D) : null;
			}

			public override RSAParameters ExportParameters (bool includePrivateParameters) 
			{
				RSAParameters parameters ;
				parameters = new RSAParameters () ;
				parameters.Modulus = modulus.GetBytes ();
				parameters.Exponent = exponent.GetBytes ();
				if ( includePrivateParameters ) {
					parameters.P = primeP.GetBytes ();
					parameters.Q = primeQ.GetBytes ();
					parameters.DP = exponentP.GetBytes ();
					parameters.DQ = exponentQ.GetBytes ();
					parameters.InverseQ = coefficient.GetBytes ();
					parameters.D = privateExponent.GetBytes ();
				}
				return parameters;
			}

			public byte[] EncryptWithPublicKey (byte[] data) 
			{
				if (data.Length != keySizeBytes)throw new System.ArgumentException (CryptoStringHelpers.DecodeString (-93334299 ^ -93332413));
				if ( ( this.modulus == null ) )throw new System.ArgumentException (CryptoStringHelpers.DecodeString (unchecked (-714869049 + 154705819) ^ -560161140));
				ClientState.BigNumber input = new ClientState.BigNumber (data) ;
				if ( input >= this.modulus )throw new System.ArgumentException(CryptoStringHelpers.DecodeString (-999210862 << 6 ^ 475016584));
				byte[] result = input.ModPow (this.exponent , this.modulus) .GetBytes () ;
				return PadToLength (result , this.keySizeBytes) ;
			}

			public byte[] DecryptWithPrivateKey (byte[] data) 
			{
				if (data.Length != keySizeBytes)throw new System.ArgumentException (CryptoStringHelpers.DecodeString (-507766480 >> 6 ^ -7931710));
				if ( privateExponent == null )throw new System.ArgumentException (CryptoStringHelpers.DecodeString (unchecked (-(927175749)) ^ -927178099));
				ClientState.BigNumber input = new ClientState.BigNumber (data) ;
				if ( input >= this.modulus )throw new System.ArgumentException (CryptoStringHelpers.DecodeString (962165250 ^ 962163466));
				byte[] result = input.ModPow (this.privateExponent , this.modulus) .GetBytes () ;
				return PadToLength (result , this.keySizeBytes) ;
			}

			public bool VerifyDigest (byte[] digest , byte[] signature) 
			{
				if ( signature.Length != this.keySizeBytes )return false;
				byte[] block = EncryptWithPublicKey (signature) ;
				if ( block [0] != 0 || block [1] != 1 )return false;

				int length = block.Length;
				for ( int i = 2 ; i < length - 1 ; i++ ) {
					byte current = block [i];
					if (current == 0) {
						i ++;
						if ( ( length - i ) != 34 )return false;
						if ( block [i + 13] != 5 )return false;
						block [i + 13] = 0;
						if ( !BytesEqual (block , i , digestInfoPrefix , 0 , 18) )return false;
						return BytesEqual (block , i + 18 , digest , 0 , 16);
					}
					if (current != 255 )return false;
				}
				return false;
			}

			public bool VerifyData (byte[] data, byte[] signature)
			{
				byte[] digest = CryptoStringHelpers.ComputeHash (data) ;
				return VerifyDigest (digest , signature) ;
			}

			private bool BytesEqual (byte[] first , int firstOffset , byte[] second , int secondOffset , int count) 
			{
				for ( int i = 0 ; i < count ; i ++ )if ( first [i + firstOffset] != second [i + secondOffset] )return false;
				return true;
			}

			private byte[] PadToLength (byte[] data , int length) 
			{
				int dataLength = data.Length;
				if ( dataLength >= length )return data;
				byte[] padded = new byte[length];
				int padding = length - dataLength;
				for ( int i = 0 ; i < padding ; i ++ ) padded [i] = 0;
				System.Array.Copy (data , 0 , padded , padding , dataLength);
				return padded;
			}

			private bool ReadKeyElement (System.Xml.XmlReader reader , string name , string elementName , ref ClientState.BigNumber value) 
			{
				if (string.Compare (name , elementName , true) != 0 )return false;
				ClientState.BigNumber number = new ClientState.BigNumber (System.Convert.FromBase64String (reader.ReadString ()));
				value = number;
				return true;
			}

			public override byte[] EncryptValue (byte[] data) 
			{
				return EncryptWithPublicKey (data);
			}

			public override byte[] DecryptValue (byte[] data) 
			{
				return DecryptWithPrivateKey (data);
			}

			public override string KeyExchangeAlgorithm 
			{
				get {
					return CryptoStringHelpers.DecodeString (unchecked (366194458 + 1707722230) ^ 2073918576);
				}
			}

			public override string SignatureAlgorithm 
			{
				get {
					return CryptoStringHelpers.DecodeString (unchecked (-(2051398292)) ^ -2051396370);
				}
			}

			public override int KeySize 
			{
				get {
					return this.keySizeBytes * 8;
				}
				set {
					throw new System.ArgumentException ();
				}
			}

			protected override void Dispose (bool disposing) 
			{
				privateExponent = null ;
				coefficient = null ;
				exponentQ = null ;
				exponentP = null ;
				primeQ = null ;
				primeP = null ;
				exponent = null ;
				modulus = null ;
			}

			static XmlRsa()
			{
				AppBootstrap.Initialize ();
				digestInfoPrefix = new byte [] {48 , 32 , 48 , 12 , 6 , 8 , 42 , 134 , 72 , 134 , 247 , 13 , 2 , 0 , 5 , 0 , 4 , 16}; 
			}
		}

		internal partial class BigNumber {

			internal uint Length ;
			internal uint [] Digits ;

			public BigNumber (ClientState.RandomSource random , uint length)
			{
				AppBootstrap.Initialize ();
				Length = 1;
				Digits=new uint [(int) length];
				Length = length;
			}

			public BigNumber (ClientState.BigNumber other) 
			{
				AppBootstrap.Initialize ();
				Length = 1;
				Digits = (uint[]) other.Digits.Clone ();
				Length = other.Length;
			}
		}
	}
}
