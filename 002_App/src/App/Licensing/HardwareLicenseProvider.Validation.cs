/*
 * Decides whether a licence, given as bytes or found as a file, may become this provider's active
 * licence. Each candidate is loaded against a reference, and its Pages bytes are compared with the
 * reference's. When the candidate is marked mirrored, it must also be tied to this machine, either
 * through its Origin string or through the current inventory report. An accepted candidate
 * replaces activeLicense, and its bytes go to the shared static licenseBytes. Machine fingerprints
 * are written to static fields of the class along the way. Both methods follow the same order of
 * checks as TryLoadLicenseFile, with the steps of PagesMatch, MatchesMachine and MatchesInventory
 * written inline.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Management;
using App.Services;

namespace App.Licensing
{
    internal partial class HardwareLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Returns true only when the in-memory licence is accepted. Every failing path clears the
        /// candidate's cached pages before returning false. Any exception thrown while loading,
        /// fingerprinting or comparing ends in false through the outer catch, so a caller can't
        /// tell a malformed licence from a mismatched one.
        /// </summary>
        private bool ValidateBytes(ClientSession.ClientState.EmbeddedResources reference, byte[] data)
        {
            try
            {
                // A new candidate is built on each call, so a rejected one can be dropped without
                // touching activeLicense. reference supplies the AutoSave value and is also passed
                // to LoadFromBytes.
                ClientSession.ClientState.EmbeddedResources candidate = new ClientSession.ClientState.EmbeddedResources();
                candidate.LoadFromBytes(data, reference.AutoSave, reference);

                bool signatureMatches = true;
                // Compares the candidate's Pages byte by byte with the same positions in
                // reference, over the candidate's length only, and without stopping at the first
                // difference. Example: a 40-byte candidate equal to the first 40 bytes of
                // reference passes. If reference holds fewer bytes than the candidate, indexing
                // past its end throws, and the outer catch returns false.
                for (int index = 0; index < candidate.Pages.GetBytes().Length; index++)
                {
                    if (candidate.Pages.GetBytes()[index] != reference.Pages.GetBytes()[index])
                        signatureMatches = false;
                }
                // A candidate shorter than 32 bytes fails even if every byte matched; an empty
                // Pages value would otherwise pass the loop after zero comparisons.
                if (candidate.Pages.GetBytes().Length < 32)
                    signatureMatches = false;
                if (!signatureMatches)
                {
                    candidate.ClearCachedPages();
                    return false;
                }

                // Only mirrored candidates are tied to this machine. A candidate that is not
                // mirrored skips every fingerprint and inventory test and goes straight to
                // acceptance at the end of the try block.
                if (candidate.IsMirrored)
                {
                    // The mismatch flag is cleared first, so it ends true only when an Origin test
                    // below fails. Inventory failures leave it false, which changes the message
                    // GetLicense reports.
                    LicenseService.SetHardwareMismatch(false);
                    // Refreshes the static fingerprint fields from the current machine for this
                    // candidate. The candidate's four flags go to every provider call except
                    // GetMachineId and GetActiveKey.
                    cpuFingerprint = ClientSession.ClientState.MachineIdProvider.GetMachineId();
                    diskFingerprint = ClientSession.ClientState.MachineIdProvider.GetDiskFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                    cpuKey = ClientSession.ClientState.MachineIdProvider.GetCpuKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                    biosFingerprint = ClientSession.ClientState.MachineIdProvider.GetBiosFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                    macKey = ClientSession.ClientState.MachineIdProvider.GetMacKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                    bootKey = ClientSession.ClientState.MachineIdProvider.GetBootKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                    fallbackKey = ClientSession.ClientState.MachineIdProvider.GetFallbackKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                    productKey = ClientSession.ClientState.MachineIdProvider.GetProductKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                    activeKey = ClientSession.ClientState.MachineIdProvider.GetActiveKey();
                    // When the active key equals one fixed string, the fallback key takes its
                    // place, so the Origin test then checks the fallback key through two fields.
                    if (activeKey == CodeHelpers.CryptoStringHelpers.DecryptString(~1558401412 ^ -1558402625))
                        activeKey = fallbackKey;
                    // Without a Layout, the Origin string is the only way to bind the licence.
                    // With a Layout, a non-empty Origin still takes precedence, and the inventory
                    // is consulted only when Origin is empty.
                    if (candidate.Layout == null)
                    {
                        // An empty Origin with no Layout leaves nothing to bind against, so it
                        // falls to the mismatch branch.
                        if (candidate.Origin.Length > 0)
                        {
                            // Accepts when MatchesOrigin succeeds, or when Origin equals any one
                            // of the nine captured fingerprint strings exactly. The == comparisons
                            // are ordinal, case-sensitive and untrimmed.
                            if (ClientSession.ClientState.MachineIdProvider.MatchesOrigin(candidate.Origin, candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded) ||
                                cpuFingerprint.ToString() == candidate.Origin.ToString() || diskFingerprint.ToString() == candidate.Origin.ToString() || cpuKey.ToString() == candidate.Origin.ToString() || biosFingerprint.ToString() == candidate.Origin.ToString() || macKey.ToString() == candidate.Origin.ToString() || bootKey.ToString() == candidate.Origin.ToString() || fallbackKey.ToString() == candidate.Origin.ToString() || productKey.ToString() == candidate.Origin.ToString() || activeKey.ToString() == candidate.Origin.ToString())
                            {
                                // Acceptance order: clear the previous active licence's cached
                                // pages, adopt the candidate, then record the accepted bytes.
                                if (activeLicense != null)
                                    activeLicense.ClearCachedPages();
                                activeLicense = candidate;
                                try
                                {
                                    licenseBytes = data;
                                }
                                catch { }
                                return true;
                            }
                            else
                            {
                                // Origin is present but matches none of the fingerprints. Setting
                                // the flag makes GetLicense report the other-hardware message
                                // instead of the generic one.
                                LicenseService.SetHardwareMismatch(true);
                                candidate.ClearCachedPages();
                                return false;
                            }
                        }
                        else
                        {
                            // A candidate with neither a Layout nor an Origin is treated as issued
                            // for other hardware.
                            LicenseService.SetHardwareMismatch(true);
                            candidate.ClearCachedPages();
                            return false;
                        }
                    }
                    else
                    {
                        // Same Origin test as the branch without a Layout.
                        if (candidate.Origin.Length > 0)
                        {
                            if (ClientSession.ClientState.MachineIdProvider.MatchesOrigin(candidate.Origin, candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded) ||
                                cpuFingerprint.ToString() == candidate.Origin.ToString() || diskFingerprint.ToString() == candidate.Origin.ToString() || cpuKey.ToString() == candidate.Origin.ToString() || biosFingerprint.ToString() == candidate.Origin.ToString() || macKey.ToString() == candidate.Origin.ToString() || bootKey.ToString() == candidate.Origin.ToString() || fallbackKey.ToString() == candidate.Origin.ToString() || productKey.ToString() == candidate.Origin.ToString() || activeKey.ToString() == candidate.Origin.ToString())
                            {
                                if (activeLicense != null)
                                    activeLicense.ClearCachedPages();
                                activeLicense = candidate;
                                try
                                {
                                    licenseBytes = data;
                                }
                                catch { }
                                return true;
                            }
                            else
                            {
                                LicenseService.SetHardwareMismatch(true);
                                candidate.ClearCachedPages();
                                return false;
                            }
                        }
                        else
                        {
                            // Binds by inventory: the live report must match the licensed Layout
                            // item by item, in the same order. Any difference rejects the licence
                            // without setting the mismatch flag.
                            ClientSession.ClientState.InventoryReport report = ClientSession.ClientState.GetInventoryReport();
                            // Item counts must agree before any names are read. Example: a report
                            // with 3 items against a Layout of 4 fails here.
                            if (report.GetItems().Count != candidate.Layout.GetItems().Count)
                            {
                                candidate.ClearCachedPages();
                                return false;
                            }
                            for (int itemIndex = 0; itemIndex < report.GetItems().Count; itemIndex++)
                            {
                                ClientSession.ClientState.InventoryItem localItem = report.GetItems().ItemAt(itemIndex);
                                ClientSession.ClientState.InventoryItem licensedItem = candidate.Layout.GetItems().ItemAt(itemIndex);
                                // Field counts and trimmed names are compared per position, so the
                                // same items in a different order fail.
                                if (localItem.GetFieldCount() != licensedItem.GetFieldCount())
                                {
                                    candidate.ClearCachedPages();
                                    return false;
                                }
                                if (localItem.Name.Trim().ToString() != licensedItem.Name.Trim().ToString())
                                {
                                    candidate.ClearCachedPages();
                                    return false;
                                }
                                for (int fieldIndex = 0; fieldIndex < localItem.GetFieldCount(); fieldIndex++)
                                {
                                    // A field is compared only when both sides are non-null, and
                                    // only after trimming. Example: "ABC " against "ABC" matches,
                                    // and null against "XYZ" is skipped rather than failing.
                                    if (localItem.GetField(fieldIndex).GetValue() != null && licensedItem.GetField(fieldIndex).GetValue() != null && localItem.GetField(fieldIndex).GetValue().Trim().ToString() != licensedItem.GetField(fieldIndex).GetValue().Trim().ToString())
                                    {
                                        candidate.ClearCachedPages();
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached by non-mirrored candidates and by mirrored ones that passed the
                // inventory comparison.
                if (activeLicense != null)
                    activeLicense.ClearCachedPages();
                activeLicense = candidate;
                try
                {
                    licenseBytes = data;
                }
                catch { }
                return true;
            }
            catch (Exception)
            {
            }
            // Reached only through the catch above, after an exception.
            return false;
        }

        /// <summary>
        /// Looks for the licence in directory and returns true when a file there is accepted. A
        /// UserName that is non-empty and lacks one fixed substring names a single file. Otherwise
        /// the directory is searched with a pattern, and the files are tried in turn.
        /// </summary>
        private bool ValidateFile(ClientSession.ClientState.EmbeddedResources reference, string directory)
        {
            // Single-file mode: the path is directory joined to UserName by a fixed separator
            // string. A missing file returns false without changing the mismatch flag.
            if (reference.UserName.Length > 0 && reference.UserName.IndexOf(CodeHelpers.CryptoStringHelpers.DecryptString(-1658150770 ^ -1658151936)) < 0)
            {
                if (File.Exists(directory + CodeHelpers.CryptoStringHelpers.DecryptString(1437670130 ^ 1437674736) + reference.UserName))
                {
                    try
                    {
                        ClientSession.ClientState.EmbeddedResources candidate = new ClientSession.ClientState.EmbeddedResources();
                        // The same joined path is used for loading here and for reading the stored
                        // bytes after acceptance.
                        candidate.LoadFromFile(directory + CodeHelpers.CryptoStringHelpers.DecryptString(~1965148477 ^ -1965162304) + reference.UserName, reference.AutoSave, reference);

                        bool signatureMatches = true;
                        for (int index = 0; index < candidate.Pages.GetBytes().Length; index++)
                        {
                            if (candidate.Pages.GetBytes()[index] != reference.Pages.GetBytes()[index])
                                signatureMatches = false;
                        }
                        if (candidate.Pages.GetBytes().Length < 32)
                            signatureMatches = false;
                        // A signature failure ends the call here, since there is no other file to
                        // try.
                        if (!signatureMatches)
                        {
                            candidate.ClearCachedPages();
                            return false;
                        }

                        if (candidate.IsMirrored)
                        {
                            // The binding rules are the same as in ValidateBytes: Origin first,
                            // then the inventory when a Layout exists and Origin is empty.
                            LicenseService.SetHardwareMismatch(false);
                            cpuFingerprint = ClientSession.ClientState.MachineIdProvider.GetMachineId();
                            diskFingerprint = ClientSession.ClientState.MachineIdProvider.GetDiskFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            cpuKey = ClientSession.ClientState.MachineIdProvider.GetCpuKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            biosFingerprint = ClientSession.ClientState.MachineIdProvider.GetBiosFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            macKey = ClientSession.ClientState.MachineIdProvider.GetMacKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            bootKey = ClientSession.ClientState.MachineIdProvider.GetBootKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            fallbackKey = ClientSession.ClientState.MachineIdProvider.GetFallbackKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            productKey = ClientSession.ClientState.MachineIdProvider.GetProductKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            activeKey = ClientSession.ClientState.MachineIdProvider.GetActiveKey();
                            if (activeKey == CodeHelpers.CryptoStringHelpers.DecryptString(-1859413313 ^ -496321594 ^ 1933649597))
                                activeKey = fallbackKey;
                            if (candidate.Layout == null)
                            {
                                if (candidate.Origin.Length > 0)
                                {
                                    if (ClientSession.ClientState.MachineIdProvider.MatchesOrigin(candidate.Origin, candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded) ||
                                        cpuFingerprint.ToString() == candidate.Origin.ToString() || diskFingerprint.ToString() == candidate.Origin.ToString() || cpuKey.ToString() == candidate.Origin.ToString() || biosFingerprint.ToString() == candidate.Origin.ToString() || macKey.ToString() == candidate.Origin.ToString() || bootKey.ToString() == candidate.Origin.ToString() || fallbackKey.ToString() == candidate.Origin.ToString() || productKey.ToString() == candidate.Origin.ToString() || activeKey.ToString() == candidate.Origin.ToString())
                                    {
                                        if (activeLicense != null)
                                            activeLicense.ClearCachedPages();
                                        activeLicense = candidate;
                                        try
                                        {
                                            // The stored bytes are re-read from the file rather
                                            // than taken from the candidate. If that read throws,
                                            // licenseBytes keeps its earlier value, but the
                                            // licence is still accepted.
                                            licenseBytes = ReadFileBytes(directory + CodeHelpers.CryptoStringHelpers.DecryptString(-326093486 ^ -326106288) + reference.UserName);
                                        }
                                        catch
                                        { }
                                        return true;
                                    }
                                    else
                                    {
                                        LicenseService.SetHardwareMismatch(true);
                                        candidate.ClearCachedPages();
                                        return false;
                                    }
                                }
                                else
                                {
                                    LicenseService.SetHardwareMismatch(true);
                                    candidate.ClearCachedPages();
                                    return false;
                                }
                            }
                            else
                            {
                                if (candidate.Origin.Length > 0)
                                {
                                    if (ClientSession.ClientState.MachineIdProvider.MatchesOrigin(candidate.Origin, candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded) ||
                                        cpuFingerprint.ToString() == candidate.Origin.ToString() || diskFingerprint.ToString() == candidate.Origin.ToString() || cpuKey.ToString() == candidate.Origin.ToString() || biosFingerprint.ToString() == candidate.Origin.ToString() || macKey.ToString() == candidate.Origin.ToString() || bootKey.ToString() == candidate.Origin.ToString() || fallbackKey.ToString() == candidate.Origin.ToString() || productKey.ToString() == candidate.Origin.ToString() || activeKey.ToString() == candidate.Origin.ToString())
                                    {
                                        if (activeLicense != null)
                                            activeLicense.ClearCachedPages();
                                        activeLicense = candidate;
                                        try
                                        {
                                            licenseBytes = ReadFileBytes(directory + CodeHelpers.CryptoStringHelpers.DecryptString(1417024463 >> 5 ^ 44271260) + reference.UserName);
                                        }
                                        catch
                                        { }
                                        return true;
                                    }
                                    else
                                    {
                                        LicenseService.SetHardwareMismatch(true);
                                        candidate.ClearCachedPages();
                                        return false;
                                    }
                                }
                                else
                                {
                                    // An inventory failure returns false with the mismatch flag
                                    // left false.
                                    ClientSession.ClientState.InventoryReport report = ClientSession.ClientState.GetInventoryReport();
                                    if (report.GetItems().Count != candidate.Layout.GetItems().Count)
                                    {
                                        candidate.ClearCachedPages();
                                        return false;
                                    }
                                    for (int itemIndex = 0; itemIndex < report.GetItems().Count; itemIndex++)
                                    {
                                        ClientSession.ClientState.InventoryItem localItem = report.GetItems().ItemAt(itemIndex);
                                        ClientSession.ClientState.InventoryItem licensedItem = candidate.Layout.GetItems().ItemAt(itemIndex);
                                        if (localItem.GetFieldCount() != licensedItem.GetFieldCount())
                                        {
                                            candidate.ClearCachedPages();
                                            return false;
                                        }
                                        if (localItem.Name.Trim().ToString() != licensedItem.Name.Trim().ToString())
                                        {
                                            candidate.ClearCachedPages();
                                            return false;
                                        }
                                        for (int fieldIndex = 0; fieldIndex < localItem.GetFieldCount(); fieldIndex++)
                                        {
                                            if (localItem.GetField(fieldIndex).GetValue() != null && licensedItem.GetField(fieldIndex).GetValue() != null && localItem.GetField(fieldIndex).GetValue().Trim().ToString() != licensedItem.GetField(fieldIndex).GetValue().Trim().ToString())
                                            {
                                                candidate.ClearCachedPages();
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Non-mirrored candidates, and mirrored ones that matched the inventory,
                        // are accepted here.
                        if (activeLicense != null)
                            activeLicense.ClearCachedPages();
                        activeLicense = candidate;
                        try
                        {
                            licenseBytes = ReadFileBytes(directory + CodeHelpers.CryptoStringHelpers.DecryptString(-753933527 ^ 1438942749 ^ -2033495242) + reference.UserName);
                        }
                        catch
                        { }
                        return true;
                    }
                    catch
                    {
                        // Any exception from loading or checking the single file rejects it.
                        return false;
                    }
                }
                return false;
            }
            else
            {
                // Search mode: a fixed default pattern is used unless UserName is non-empty, in
                // which case UserName itself becomes the Directory.GetFiles pattern.
                string pattern = CodeHelpers.CryptoStringHelpers.DecryptString(unchecked(-1306875613 + 1119685928) ^ -187200801);
                if (reference.UserName.Length > 0)
                    pattern = reference.UserName;
                // This call is outside any try, so a missing directory or an invalid pattern
                // throws out of the method instead of returning false.
                string[] files = Directory.GetFiles(directory, pattern);
                // Files are tried in the order GetFiles returns them. Only a bad signature or an
                // exception moves on to the next file. The first file whose Pages match decides
                // the result, so a hardware or inventory failure on it returns false without
                // trying the rest.
                for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
                {
                    try
                    {
                        ClientSession.ClientState.EmbeddedResources candidate = new ClientSession.ClientState.EmbeddedResources();
                        candidate.LoadFromFile(files[fileIndex], reference.AutoSave, reference);

                        bool signatureMatches = true;
                        for (int index = 0; index < candidate.Pages.GetBytes().Length; index++)
                        {
                            // reference is indexed first here, but the comparison and the 32-byte
                            // rule are the same as in the other paths.
                            if (reference.Pages.GetBytes()[index] != candidate.Pages.GetBytes()[index])
                                signatureMatches = false;
                        }
                        if (candidate.Pages.GetBytes().Length < 32)
                            signatureMatches = false;
                        if (!signatureMatches)
                        {
                            candidate.ClearCachedPages();
                            // Files that fit the pattern but whose Pages don't match are passed
                            // over, not treated as failures.
                            continue;
                        }

                        if (candidate.IsMirrored)
                        {
                            LicenseService.SetHardwareMismatch(false);
                            cpuFingerprint = ClientSession.ClientState.MachineIdProvider.GetMachineId();
                            diskFingerprint = ClientSession.ClientState.MachineIdProvider.GetDiskFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            cpuKey = ClientSession.ClientState.MachineIdProvider.GetCpuKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            biosFingerprint = ClientSession.ClientState.MachineIdProvider.GetBiosFingerprint(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            macKey = ClientSession.ClientState.MachineIdProvider.GetMacKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            bootKey = ClientSession.ClientState.MachineIdProvider.GetBootKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            fallbackKey = ClientSession.ClientState.MachineIdProvider.GetFallbackKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            productKey = ClientSession.ClientState.MachineIdProvider.GetProductKey(candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded);
                            activeKey = ClientSession.ClientState.MachineIdProvider.GetActiveKey();
                            if (activeKey == CodeHelpers.CryptoStringHelpers.DecryptString(298735609 ^ 298733629))
                                activeKey = fallbackKey;
                            if (candidate.Layout == null)
                            {
                                if (candidate.Origin.Length > 0)
                                {
                                    if (ClientSession.ClientState.MachineIdProvider.MatchesOrigin(candidate.Origin, candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded) ||
                                        cpuFingerprint.ToString() == candidate.Origin.ToString() || diskFingerprint.ToString() == candidate.Origin.ToString() || cpuKey.ToString() == candidate.Origin.ToString() || biosFingerprint.ToString() == candidate.Origin.ToString() || macKey.ToString() == candidate.Origin.ToString() || bootKey.ToString() == candidate.Origin.ToString() || fallbackKey.ToString() == candidate.Origin.ToString() || productKey.ToString() == candidate.Origin.ToString() || activeKey.ToString() == candidate.Origin.ToString())
                                    {
                                        if (activeLicense != null)
                                            activeLicense.ClearCachedPages();
                                        activeLicense = candidate;
                                        try
                                        {
                                            // licenseBytes is read from the file that was just
                                            // accepted, selected by fileIndex.
                                            licenseBytes = ReadFileBytes(files[fileIndex]);
                                        }
                                        catch
                                        { }
                                        return true;
                                    }
                                    else
                                    {
                                        // A mismatch on this file ends the search, even if later
                                        // files exist.
                                        LicenseService.SetHardwareMismatch(true);
                                        candidate.ClearCachedPages();
                                        return false;
                                    }
                                }
                                else
                                {
                                    LicenseService.SetHardwareMismatch(true);
                                    candidate.ClearCachedPages();
                                    return false;
                                }
                            }
                            else
                            {
                                if (candidate.Origin.Length > 0)
                                {
                                    if (ClientSession.ClientState.MachineIdProvider.MatchesOrigin(candidate.Origin, candidate.IsInitialized, candidate.ShowWarnings, candidate.IsTemporary, candidate.IsLoaded) ||
                                        cpuFingerprint.ToString() == candidate.Origin.ToString() || diskFingerprint.ToString() == candidate.Origin.ToString() || cpuKey.ToString() == candidate.Origin.ToString() || biosFingerprint.ToString() == candidate.Origin.ToString() || macKey.ToString() == candidate.Origin.ToString() || bootKey.ToString() == candidate.Origin.ToString() || fallbackKey.ToString() == candidate.Origin.ToString() || productKey.ToString() == candidate.Origin.ToString() || activeKey.ToString() == candidate.Origin.ToString())
                                    {
                                        if (activeLicense != null)
                                            activeLicense.ClearCachedPages();
                                        activeLicense = candidate;
                                        try
                                        {
                                            licenseBytes = ReadFileBytes(files[fileIndex]);
                                        }
                                        catch
                                        { }
                                        return true;
                                    }
                                    else
                                    {
                                        LicenseService.SetHardwareMismatch(true);
                                        candidate.ClearCachedPages();
                                        return false;
                                    }
                                }
                                else
                                {
                                    // Same inventory comparison as in ValidateBytes; a failure
                                    // here also ends the search.
                                    ClientSession.ClientState.InventoryReport report = ClientSession.ClientState.GetInventoryReport();
                                    if (report.GetItems().Count != candidate.Layout.GetItems().Count)
                                    {
                                        candidate.ClearCachedPages();
                                        return false;
                                    }
                                    for (int itemIndex = 0; itemIndex < report.GetItems().Count; itemIndex++)
                                    {
                                        ClientSession.ClientState.InventoryItem localItem = report.GetItems().ItemAt(itemIndex);
                                        ClientSession.ClientState.InventoryItem licensedItem = candidate.Layout.GetItems().ItemAt(itemIndex);
                                        if (localItem.GetFieldCount() != licensedItem.GetFieldCount())
                                        {
                                            candidate.ClearCachedPages();
                                            return false;
                                        }
                                        if (localItem.Name.Trim().ToString() != licensedItem.Name.Trim().ToString())
                                        {
                                            candidate.ClearCachedPages();
                                            return false;
                                        }
                                        for (int fieldIndex = 0; fieldIndex < localItem.GetFieldCount(); fieldIndex++)
                                        {
                                            if (localItem.GetField(fieldIndex).GetValue() != null && licensedItem.GetField(fieldIndex).GetValue() != null && localItem.GetField(fieldIndex).GetValue().Trim().ToString() != licensedItem.GetField(fieldIndex).GetValue().Trim().ToString())
                                            {
                                                candidate.ClearCachedPages();
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (activeLicense != null)
                            activeLicense.ClearCachedPages();
                        activeLicense = candidate;
                        try
                        {
                            licenseBytes = ReadFileBytes(files[fileIndex]);
                        }
                        catch
                        { }
                        return true;
                    }
                    catch
                    {
                        // An unreadable or malformed file is skipped, and the search continues
                        // with the next one.
                        continue;
                    }
                }
                // No file was accepted, which includes the case where the pattern matched no
                // files.
                return false;
            }
        }
    }
}
