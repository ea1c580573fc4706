/// <summary>
/// Plain pair of a version string and a URL, both settable text.
/// </summary>
public class UpdateInfo
{
    public string Version { get; set; }
    public string Url { get; set; }
}
