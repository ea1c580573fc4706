/*
 * Persists the registration details as unencrypted JSON in client.dat, inside an SMSLite folder
 * under the machine-wide common application data folder, so every user of the machine sees one
 * file. Save creates the folder if needed and overwrites any earlier file. Load returns null when
 * the file is absent.
 */
using System;
using System.IO;
using System.Text.Json;

namespace SMSLiteLauncher
{
    public static class ClientManager
    {
        private static readonly string FilePath =
           Path.Combine(Environment.GetFolderPath(
               Environment.SpecialFolder.CommonApplicationData),
               "SMSLite",
               "client.dat");

        /// <summary>
        /// Checks only that the file exists; its content may still be unreadable.
        /// </summary>
        public static bool Exists()
        {
            return File.Exists(FilePath);
        }

        public static void Save(ClientInfo info)
        {
            string dir = Path.GetDirectoryName(FilePath);

            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }

            string json = JsonSerializer.Serialize(info);

            File.WriteAllText(FilePath, json);
        }

        public static ClientInfo Load()
        {
            if (!File.Exists(FilePath))
            {
                return null;
            }

            string json = File.ReadAllText(FilePath);

            // Malformed JSON makes the deserializer throw, and nothing here catches it, unlike
            // LicenseManager.Load; a file holding the JSON literal null yields null.
            return JsonSerializer.Deserialize<ClientInfo>(json);
        }
    }
}
