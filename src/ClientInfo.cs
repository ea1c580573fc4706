/// <summary>
/// Registration details entered on FrmRegister and written to disk as JSON by ClientManager.
/// </summary>
public class ClientInfo
{
    public string Company { get; set; }
    public string Contact { get; set; }
    public string Phone { get; set; }
    public string Email { get; set; }
}
