/// <summary>
/// Reply shape for a license check: a success flag plus license type and expiry as text.
/// </summary>
public class LicenseResponse
{
    public bool Success { get; set; }
    public string LicenseType { get; set; }
    public string ExpireDate { get; set; }
}
