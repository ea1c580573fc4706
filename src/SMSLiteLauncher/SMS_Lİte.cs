/*
 * Splash form that, on load, makes sure client registration exists, offers a newer release from
 * the license server, checks the license online or from the local cache, and then starts
 * SMSLite.exe from the launcher's folder. Every network step builds its URL from the LicenseServer
 * setting, and the form ends on every path.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SMSLiteLauncher
{
    public class SMS_Lİte : Form
    {
        /// <summary>
        /// Read once from app settings; file names such as "update.php" are appended directly, so
        /// the value must end with a slash.
        /// </summary>
        private static readonly string LicenseServer =
            ConfigurationManager.AppSettings["LicenseServer"];

        private Label lblTitle;
        private Label lblStatus;

        public SMS_Lİte()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Steps run in this order: registration, update, license, launch. Declining registration
        /// closes the form before any network call, and accepting an update starts the downloaded
        /// file and skips the license check.
        /// </summary>
        private async void SMS_Lİte_Load(object sender, EventArgs e)
        {
            if (!ClientManager.Exists())
            {
                using var register = new FrmRegister();

                if (register.ShowDialog(this) != DialogResult.OK)
                {
                    Close();
                    return;
                }
            }

            // Any exception from the checks or the launch is shown as a message and then falls
            // through to the Close below.
            try
            {
                lblStatus.Text = "Güncelleme kontrol ediliyor...";

                UpdateInfo update = await CheckUpdateAsync();

                if (update != null &&
                    MessageBox.Show(
                        $"Yeni sürüm bulundu ({update.Version}). Şimdi yüklensin mi?",
                        "SMS Lite",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    lblStatus.Text = "Güncelleme indiriliyor...";

                    Process.Start(await DownloadAsync(update.Url));
                    Close();
                    return;
                }

                lblStatus.Text = "Lisans kontrol ediliyor...";

                if (!await CheckLicenseAsync())
                {
                    MessageBox.Show(
                        "Lisans geçersiz veya süresi dolmuş.",
                        "SMS Lite",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    // Exit rather than Close ends the whole application when the license is
                    // refused.
                    Application.Exit();
                    return;
                }

                Process.Start(
                    Path.Combine(Application.StartupPath, "SMSLite.exe"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "SMS Lite",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            Close();
        }

        public static async Task<UpdateInfo> CheckUpdateAsync()
        {
            try
            {
                using var client = new HttpClient();

                UpdateInfo update =
                    await client.GetFromJsonAsync<UpdateInfo>(
                        LicenseServer + "update.php");

                Version current =
                    typeof(SMS_Lİte).Assembly.GetName().Version;

                return new Version(update.Version) > current
                    ? update
                    : null;
            }
            catch
            {
                return null;
            }
        }

        private static async Task<string> DownloadAsync(string url)
        {
            string file = Path.Combine(
                Path.GetTempPath(),
                Path.GetFileName(new Uri(url).LocalPath));

            using var client = new HttpClient();

            File.WriteAllBytes(
                file,
                await client.GetByteArrayAsync(url));

            return file;
        }

        /// <summary>
        /// Asks the server first and caches a positive answer; only an HttpRequestException, such
        /// as an unreachable server, falls back to the cached copy, and a refusal returns false
        /// without writing the cache. Either way the license must carry this machine's hardware ID
        /// and not be expired, so a server success for an expired Trial still yields false.
        /// </summary>
        public static async Task<bool> CheckLicenseAsync()
        {
            string hwid = HardwareId.GetHWID();
            LocalLicense license;

            try
            {
                using var client = new HttpClient();

                HttpResponseMessage response =
                    await client.PostAsJsonAsync(
                        LicenseServer + "check.php",
                        new { hwid });

                LicenseResponse result =
                    await response.Content
                        .ReadFromJsonAsync<LicenseResponse>();

                if (!result.Success)
                    return false;

                license = new LocalLicense
                {
                    HWID = hwid,
                    LicenseType = result.LicenseType,
                    ExpireDate = result.ExpireDate
                };

                LicenseManager.Save(license);
            }
            catch (HttpRequestException)
            {
                license = LicenseManager.Load();
            }

            return license != null
                && license.HWID == hwid
                && !LicenseManager.IsExpired(license);
        }

        private void InitializeComponent()
        {
            lblTitle = new Label();
            lblStatus = new Label();
            SuspendLayout();

            lblTitle.Dock = DockStyle.Top;
            lblTitle.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblTitle.ForeColor = Color.White;
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(380, 70);
            lblTitle.Text = "SMS Lite";
            lblTitle.TextAlign = ContentAlignment.BottomCenter;

            lblStatus.Dock = DockStyle.Fill;
            lblStatus.Font = new Font("Segoe UI", 10F);
            lblStatus.ForeColor = Color.Silver;
            lblStatus.Name = "lblStatus";
            lblStatus.Text = "Başlatılıyor...";
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;

            BackColor = Color.FromArgb(24, 24, 27);
            ClientSize = new Size(380, 160);
            Controls.Add(lblStatus);
            Controls.Add(lblTitle);
            FormBorderStyle = FormBorderStyle.None;
            Name = "SMS_Lİte";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SMS Lite";
            Load += SMS_Lİte_Load;
            ResumeLayout(false);
        }
    }
}
