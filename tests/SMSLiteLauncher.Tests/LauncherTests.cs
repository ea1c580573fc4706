/*
 * Tests registration, the license and update checks, the expiry rules and the license cache
 * against a one-shot HttpListener bound to the configured LicenseServer address. Each test starts
 * and ends with the shared data folder removed, and parallel runs are off because all tests share
 * that folder and the listener address.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SMSLiteLauncher.Tests
{
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// Folder holding the license cache file syscache.dat; deleting it recursively leaves no
        /// cache between tests.
        /// </summary>
        private static readonly string Folder =
            Path.Combine(
                Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData),
                "SMSLite");

        public LauncherTests()
        {
            // Clearing here too removes data left by an earlier run that never reached Dispose.
            Dispose();
        }

        public void Dispose()
        {
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }

        // Answers one request at the LicenseServer setting; gives back its path and body.
        private static Task<string> Serve(string answer)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(
                ConfigurationManager.AppSettings["LicenseServer"]);
            listener.Start();
            // If no request arrives within ten seconds the listener is closed, which makes
            // GetContext throw so awaiting the task fails instead of hanging.
            Task.Delay(10000).ContinueWith(_ => listener.Close());

            return Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                string request = context.Request.Url.AbsolutePath + " "
                    + new StreamReader(context.Request.InputStream).ReadToEnd();

                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                // Closing after the single answer frees the address for the next Serve call; any
                // later request finds no listener.
                listener.Close();

                return request;
            });
        }

        [Fact]
        public void RegistrationIsPostedAndSaved()
        {
            Task<string> served = Serve("");
            using var form = new FrmRegister();
            form.Show();

            form.Controls.Find("txtCompany", true)[0].Text = "Acme";
            form.Controls.Find("txtContact", true)[0].Text = "Ali Veli";
            form.Controls.Find("txtPhone", true)[0].Text = "05551234567";
            form.Controls.Find("txtEmail", true)[0].Text = "ali@acme.example";
            ((Button)form.Controls.Find("btnContinue", true)[0]).PerformClick();

            // Pumps window messages so the async click handler can finish, waiting at most about
            // ten seconds (1000 × 10 ms) for the form to hide.
            for (int i = 0; i < 1000 && form.Visible; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // OK is the result the launcher's Load handler needs to go on past registration.
            Assert.Equal(DialogResult.OK, form.DialogResult);

            string request = served.Result;
            Assert.StartsWith("/license/register.php ", request);
            Assert.Contains("\"company\":\"Acme\",\"contact\":\"Ali Veli\",\"phone\":\"05551234567\",\"email\":\"ali@acme.example\"", request);
            Assert.Contains("\"hwid\":\"" + HardwareId.GetHWID() + "\"", request);

            ClientInfo info = ClientManager.Load();
            Assert.Equal(
                ("Acme", "Ali Veli", "05551234567", "ali@acme.example"),
                (info.Company, info.Contact, info.Phone, info.Email));
        }

        [Fact]
        public async Task LicenceRefusedByServer()
        {
            // The server refuses even though a license type is sent; the check must return false
            // and leave no cache behind.
            Task<string> served = Serve(
                "{\"success\":false,\"licenseType\":\"Full\"}");

            Assert.False(await SMS_Lİte.CheckLicenseAsync());
            Assert.Equal(
                "/license/check.php {\"hwid\":\"" + HardwareId.GetHWID() + "\"}",
                await served);
            Assert.False(LicenseManager.Exists());
        }

        [Fact]
        public async Task UpdateOfferedOnlyWhenNewer()
        {
            // Version 99.0 is above the assembly version, so the update is returned.
            Task<string> served = Serve(
                "{\"version\":\"99.0\",\"url\":\"http://127.0.0.1/setup.exe\"}");
            UpdateInfo update = await SMS_Lİte.CheckUpdateAsync();
            Assert.Equal("http://127.0.0.1/setup.exe", update?.Url);
            Assert.StartsWith("/license/update.php", await served);

            string own = typeof(SMS_Lİte).Assembly.GetName().Version.ToString();
            // The same version as this assembly is not strictly newer, so null is expected.
            served = Serve("{\"version\":\"" + own + "\",\"url\":\"x\"}");
            Assert.Null(await SMS_Lİte.CheckUpdateAsync());
            await served;

            // No listener is running now, so the request fails and the catch-all returns null.
            Assert.Null(await SMS_Lİte.CheckUpdateAsync());
        }

        [Fact]
        public void IsExpiredFollowsTypeAndDate()
        {
            // Full never expires, even with a past date; Trial expires after its date, and a date
            // that cannot be parsed counts as expired.
            Assert.False(LicenseManager.IsExpired(
                new LocalLicense { LicenseType = "Full", ExpireDate = "2000-01-01" }));
            Assert.True(LicenseManager.IsExpired(
                new LocalLicense { LicenseType = "Trial", ExpireDate = "2000-01-01" }));
            Assert.False(LicenseManager.IsExpired(
                new LocalLicense { LicenseType = "Trial", ExpireDate = "2999-01-01" }));
            Assert.True(LicenseManager.IsExpired(
                new LocalLicense { LicenseType = "Trial", ExpireDate = "yok" }));
        }

        [Fact]
        public void CacheIsEncryptedAndDamageReadsAsNone()
        {
            LicenseManager.Save(new LocalLicense
            {
                HWID = "ABC123",
                LicenseType = "Trial",
                ExpireDate = "2000-01-01"
            });

            string file = Path.Combine(Folder, "syscache.dat");
            // The HWID must not appear in the file as plain text, yet Load must read it back.
            Assert.DoesNotContain("ABC123", File.ReadAllText(file));
            Assert.Equal("ABC123", LicenseManager.Load().HWID);

            // Overwriting the file with text that is not a cache makes Load return null instead of
            // throwing.
            File.WriteAllText(file, "bozuk");
            Assert.Null(LicenseManager.Load());
        }

        [Fact]
        public async Task OfflineLicenceNeedsCacheOfThisMachine()
        {
            // With no listener the request fails with HttpRequestException, and the fallback finds
            // no cache because the constructor removed it.
            Assert.False(await SMS_Lİte.CheckLicenseAsync());

            // A cached Full license still fails when its HWID is not this machine's.
            LicenseManager.Save(
                new LocalLicense { HWID = "OTHER", LicenseType = "Full" });
            Assert.False(await SMS_Lİte.CheckLicenseAsync());
        }
    }
}
