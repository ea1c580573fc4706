/// <summary>
/// License record cached by LicenseManager: hardware id, license type and expiry text.
/// </summary>
public class LocalLicense
{
    public string HWID { get; set; }
    public string LicenseType { get; set; }
    public string ExpireDate { get; set; }
}
