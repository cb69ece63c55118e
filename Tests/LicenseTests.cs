using System;
using System.ComponentModel;
using System.IO;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using AlvaTia;
using App.Services;
using ClientSession;
using Xunit;

namespace Tests
{
    public class LicenseTests
    {
        private static readonly RSACryptoServiceProvider TestKey = new RSACryptoServiceProvider(1024);

        private static ClientState.XmlRsa PublicHalf(RSACryptoServiceProvider rsa)
        {
            ClientState.XmlRsa key = new ClientState.XmlRsa();
            key.ImportParameters(rsa.ExportParameters(false));
            return key;
        }

        private static byte[] SignedLicence(string body)
        {
            byte[] signature = TestKey.SignData(Encoding.UTF8.GetBytes(body), "MD5");
            return Encoding.UTF8.GetBytes(body + Convert.ToBase64String(signature) + "\n");
        }

        [Fact]
        public void LicenseHelperRefusesWithoutALicence()
        {
            TypeInitializationException e = Assert.Throws<TypeInitializationException>(() => LicenseHelper.GetHardwareId());

            Assert.IsType<LicenseException>(e.InnerException);
        }

        [Fact]
        public void HardwareIdIsTheMachineId()
        {
            Assert.Equal(ClientState.MachineIdProvider.GetMachineId(), LicenseService.GetHardwareId(true, true, true, false));
        }

        [Fact]
        public void WithoutALicenceInForceThereIsNothingToInvalidateOrReactivate()
        {
            string saved = LicenseService.InvalidationRecordPath;
            string record = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            LicenseService.InvalidationRecordPath = record;
            try
            {
                Assert.Equal("", LicenseService.GetLicenseHardwareId());
                Assert.Equal("", LicenseService.License_HardwareID);
                Assert.Equal("", LicenseService.INO1Owc5Hf());
                Assert.False(File.Exists(record));

                File.WriteAllText(record, "ABC123\n");
                string otherKeysCode = Convert.ToBase64String(TestKey.SignData(Encoding.UTF8.GetBytes("ABC123"), "MD5"));
                Assert.False(LicenseService.y7G18Lmvp0(otherKeysCode));
                Assert.False(LicenseService.y7G18Lmvp0("not base64!"));
                Assert.Equal("ABC123\n", File.ReadAllText(record));
            }
            finally
            {
                LicenseService.InvalidationRecordPath = saved;
                File.Delete(record);
            }
        }

        [Fact]
        public void VerifyDataChecksAnMd5Signature()
        {
            byte[] data = Encoding.UTF8.GetBytes("invalidation key");
            byte[] signature = TestKey.SignData(data, "MD5");
            ClientState.XmlRsa key = PublicHalf(TestKey);

            Assert.True(key.VerifyData(data, signature));
            data[0] ^= 1;
            Assert.False(key.VerifyData(data, signature));
        }

        [Fact]
        public void BigNumberModPowAgreesWithBigInteger()
        {
            byte[] baseBytes = { 0, 0, 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0, 0x11 };
            byte[] exponentBytes = { 0x01, 0x00, 0x01 };
            byte[] modulusBytes = { 0xC3, 0x5A, 0x77, 0x01, 0x9F, 0x42, 0x10, 0x0B, 0xEE };
            Func<byte[], BigInteger> toBig = b => new BigInteger(ReverseWithSign(b));

            byte[] result = new ClientState.BigNumber(baseBytes).ModPow(new ClientState.BigNumber(exponentBytes), new ClientState.BigNumber(modulusBytes)).GetBytes();

            BigInteger expected = BigInteger.ModPow(toBig(baseBytes), toBig(exponentBytes), toBig(modulusBytes));
            Assert.Equal(expected, toBig(result));
            Assert.NotEqual(0, result[0]);
            Assert.True(new ClientState.BigNumber(modulusBytes) >= new ClientState.BigNumber(baseBytes));
            Assert.False(new ClientState.BigNumber(modulusBytes) <= new ClientState.BigNumber(baseBytes));
        }

        private static byte[] ReverseWithSign(byte[] bigEndian)
        {
            byte[] littleEndian = new byte[bigEndian.Length + 1];
            for (int i = 0; i < bigEndian.Length; i++)
                littleEndian[i] = bigEndian[bigEndian.Length - 1 - i];
            return littleEndian;
        }

        [Fact]
        public void LicenceDocumentLoadsOnlySignedWellFormedText()
        {
            string modulus = Convert.ToBase64String(TestKey.ExportParameters(false).Modulus);
            string body = "UserName=Ann\nPages=" + modulus + "\nMirrored=true\nOrigin=1234-5678\nBoard=true\nCpu=false\nDisk=true\nMac=false\nDevice=Board|*|X1\n";
            ClientState.XmlRsa key = PublicHalf(TestKey);
            ClientState.EmbeddedResources licence = new ClientState.EmbeddedResources();

            licence.LoadFromBytes(SignedLicence(body), key, licence);

            Assert.Equal("1234-5678", licence.Origin);
            Assert.True(licence.IsMirrored && licence.IsInitialized && !licence.ShowWarnings && licence.IsTemporary && !licence.IsLoaded);
            Assert.Equal(TestKey.ExportParameters(false).Modulus, licence.Pages.GetBytes());
            ClientState.InventoryItem device = licence.Layout.GetItems().GetItem(0);
            Assert.Equal("Board", device.Name);
            Assert.Null(device.GetEntry(0).GetValue());
            Assert.Equal("X1", device.GetEntry(1).GetValue());

            byte[] tampered = SignedLicence(body);
            tampered[body.IndexOf("1234")] = (byte)'9';
            Assert.Throws<FormatException>(() => new ClientState.EmbeddedResources().LoadFromBytes(tampered, key, licence));
            Assert.Throws<FormatException>(() => new ClientState.EmbeddedResources().LoadFromBytes(SignedLicence("Origin 1234\n"), key, licence));
            Assert.Throws<FormatException>(() => new ClientState.EmbeddedResources().LoadFromBytes(SignedLicence("Origin=1234\n"), key, licence));
        }
    }
}
