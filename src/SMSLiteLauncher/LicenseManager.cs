/*
 * Caches the local license in syscache.dat, in the same SMSLite folder as client.dat, as JSON
 * encrypted through CryptoHelper. It also decides whether a cached license has lapsed. Save
 * overwrites any earlier file. Load returns null both when the file is missing and when it cannot
 * be read, decrypted or parsed, so those cases look the same to callers.
 */
using System;
using System.IO;
using System.Text.Json;

namespace SMSLiteLauncher
{
    public static class LicenseManager
    {
        private static readonly string CacheFolder =
            Path.Combine(
                Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData),
                "SMSLite");

        private static readonly string CacheFile =
            Path.Combine(CacheFolder, "syscache.dat");

        public static bool Exists()
        {
            return File.Exists(CacheFile);
        }

        public static void Save(LocalLicense license)
        {
            Directory.CreateDirectory(CacheFolder);

            string json =
                JsonSerializer.Serialize(license);

            string encrypted =
                CryptoHelper.Encrypt(json);

            File.WriteAllText(CacheFile, encrypted);
        }

        public static LocalLicense Load()
        {
            if (!File.Exists(CacheFile))
                return null;

            try
            {
                string encrypted =
                    File.ReadAllText(CacheFile);

                string json =
                    CryptoHelper.Decrypt(encrypted);

                return JsonSerializer
                    .Deserialize<LocalLicense>(json);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The type must equal "Full" exactly, case-sensitive, to never expire. Otherwise a missing
        /// or unparsable ExpireDate counts as expired. Parsing uses the current culture, so the
        /// accepted date formats depend on the machine. A date with no time part parses as
        /// midnight, and the license then lapses right after that midnight rather than at the end
        /// of the day. A null license throws.
        /// </summary>
        public static bool IsExpired(
            LocalLicense license)
        {
            if (license.LicenseType == "Full")
                return false;

            if (!DateTime.TryParse(
                license.ExpireDate,
                out DateTime expireDate))
            {
                return true;
            }

            // Compares against local time, matching TryParse's unzoned result.
            return DateTime.Now > expireDate;
        }
    }
}
