/*
 * Derives a short machine identifier by reading the Windows MachineGuid registry value, hashing it
 * with SHA-256 and keeping only the start of the hex digest.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

public static class HardwareId
{
    public static string GetHWID()
    {
        string machineGuid = "";

        using (RegistryKey key =
            Registry.LocalMachine.OpenSubKey(
                @"SOFTWARE\Microsoft\Cryptography"))
        {
            // A missing key or value falls back to an empty string, so the method still returns 16
            // characters instead of throwing.
            machineGuid =
                key?.GetValue("MachineGuid")?.ToString() ?? "";
        }

        using SHA256 sha = SHA256.Create();
        byte[] hash = sha.ComputeHash(
            Encoding.UTF8.GetBytes(machineGuid));

        // The 32-byte hash prints as 64 upper-case hex digits joined by dashes; dropping the
        // dashes and taking 16 keeps the first 8 bytes.
        return BitConverter.ToString(hash).Replace("-", "").Substring(0, 16);
    }
}
