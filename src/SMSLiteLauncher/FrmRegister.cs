/*
 * Borderless first-run registration form. It requires company, contact and phone and takes email
 * as optional. It posts these details, together with the hardware id, machine name and Windows
 * user name, to register.php on the configured license server. It then saves the details through
 * ClientManager and closes with DialogResult.OK. The constructor recolours the controls created by
 * InitializeComponent, and the Load handler clips the window to rounded corners.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Net.Http;
using System.Net.Http.Json;
using System.Windows.Forms;

namespace SMSLiteLauncher
{
    public class FrmRegister : Form
    {
        private IContainer components;
        private Label label1;
        private TextBox txtCompany;
        private Label label2;
        private Label label3;
        private TextBox txtPhone;
        private TextBox txtContact;
        private Label label4;
        private TextBox txtEmail;
        private Label lblTitle;
        private Button btnContinue;
        private Label lblInfo;
        private Label lblClose;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Styling has to come after InitializeComponent, because the controls are created there.
        /// Width and Height replace the 608×639 client size, and with no border the whole window
        /// becomes 380×520; the fill-docked table shrinks to match.
        /// </summary>
        public FrmRegister()
        {
            InitializeComponent();

            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Width = 380;
            this.Height = 520;

            this.BackColor =
                Color.FromArgb(24, 24, 27);

            lblTitle.ForeColor = Color.White;
            lblInfo.ForeColor = Color.Silver;

            txtCompany.BackColor =
                Color.FromArgb(39, 39, 42);
            txtCompany.ForeColor = Color.White;
            txtCompany.BorderStyle =
                BorderStyle.FixedSingle;

            txtContact.BackColor =
                Color.FromArgb(39, 39, 42);
            txtContact.ForeColor = Color.White;
            txtContact.BorderStyle =
                BorderStyle.FixedSingle;

            txtPhone.BackColor =
                Color.FromArgb(39, 39, 42);
            txtPhone.ForeColor = Color.White;
            txtPhone.BorderStyle =
                BorderStyle.FixedSingle;

            txtEmail.BackColor =
                Color.FromArgb(39, 39, 42);
            txtEmail.ForeColor = Color.White;
            txtEmail.BorderStyle =
                BorderStyle.FixedSingle;


            btnContinue.BackColor =
                Color.DeepSkyBlue;

            btnContinue.ForeColor =
                Color.White;

            btnContinue.FlatStyle =
                FlatStyle.Flat;

            btnContinue.FlatAppearance.BorderSize = 0;

            label1.ForeColor = Color.White;
            label2.ForeColor = Color.White;
            label3.ForeColor = Color.White;
            label4.ForeColor = Color.White;
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets a rounded-rectangle Region, so pixels outside it are neither drawn nor clickable.
        /// Each arc's 25-pixel box gives corners with a 12.5-pixel radius. At width 380 the
        /// right-hand arcs start at x 355. The arcs run clockwise from the top-left corner at 180°.
        /// </summary>
        private void FrmRegister_Load(object sender, EventArgs e)
        {
            GraphicsPath path =
    new GraphicsPath();

            int radius = 25;

            path.AddArc(0, 0, radius, radius, 180, 90);
            path.AddArc(Width - radius, 0,
                        radius, radius, 270, 90);

            path.AddArc(Width - radius,
                        Height - radius,
                        radius, radius, 0, 90);

            path.AddArc(0,
                        Height - radius,
                        radius, radius, 90, 90);

            // Joins the last arc back to the first, so the straight edges between corners are part
            // of the outline.
            path.CloseFigure();

            Region = new Region(path);
        }

        private async void btnContinue_Click(object sender, EventArgs e)
        {
            // Checks the fields in order and stops at the first one that is empty or only
            // whitespace, then moves focus there; email is never checked.
            if (string.IsNullOrWhiteSpace(txtCompany.Text))
            {
                MessageBox.Show("Şirket adı giriniz.");
                txtCompany.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(txtContact.Text))
            {
                MessageBox.Show("Yetkili kişi giriniz.");
                txtContact.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(txtPhone.Text))
            {
                MessageBox.Show("Telefon giriniz.");
                txtPhone.Focus();
                return;
            }

            // Trimmed values are what get posted and stored.
            var info = new ClientInfo
            {
                Company = txtCompany.Text.Trim(),
                Contact = txtContact.Text.Trim(),
                Phone = txtPhone.Text.Trim(),
                Email = txtEmail.Text.Trim()
            };

            try
            {
                using var client = new HttpClient();

                // The URL is the LicenseServer setting with register.php appended directly, so the
                // setting needs a trailing slash. The response is never examined, so any reply,
                // whatever its status code, continues to the save. Only thrown exceptions, such as
                // a network failure or an unusable URL, reach the catch.
                await client.PostAsJsonAsync(
                    ConfigurationManager.AppSettings["LicenseServer"]
                        + "register.php",
                    new
                    {
                        company = info.Company,
                        contact = info.Contact,
                        phone = info.Phone,
                        email = info.Email,
                        hwid = HardwareId.GetHWID(),
                        machine = Environment.MachineName,
                        windows = Environment.UserName
                    });

                // The file is written only after the request completes. A failure therefore leaves
                // ClientManager.Exists false and keeps the form open for another attempt; a disk
                // error here is also reported by the catch.
                ClientManager.Save(info);

                // A ShowDialog caller reads OK from DialogResult; Close also ends a form shown
                // without ShowDialog.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "SMS Lite",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void lblClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// The hover colour is set here, and leaving resets it to White rather than the
        /// ButtonHighlight colour that InitializeComponent gave the label.
        /// </summary>
        private void lblClose_MouseEnter(
    object sender,
    EventArgs e)
        {
            lblClose.ForeColor =
                Color.Red;
        }

        private void lblClose_MouseLeave(
            object sender,
            EventArgs e)
        {
            lblClose.ForeColor =
                Color.White;
        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// This is the handler wired to the ✕ label, and it ends the whole application, not just
        /// this form.
        /// </summary>
        private void lblClose_Click_1(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Releases the components container, if present, before the base form releases its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls in a 3-column, 14-row table. The columns are a narrow left margin,
        /// a wide content column, and a 42-pixel column that holds only the close label. At the
        /// 380-pixel width, the percent columns split the remaining 338 pixels roughly 27 to 311.
        /// Title, label/input pairs, button and note fill rows 1 through 12, leaving rows 0, 11 and
        /// 13 empty. Every control is docked to fill its cell, so its Location and Size are
        /// replaced by the table.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            txtCompany = new TextBox();
            label2 = new Label();
            label3 = new Label();
            txtPhone = new TextBox();
            txtContact = new TextBox();
            label4 = new Label();
            txtEmail = new TextBox();
            lblTitle = new Label();
            btnContinue = new Button();
            lblInfo = new Label();
            lblClose = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            label1.AutoSize = true;
            label1.Dock = DockStyle.Fill;
            label1.Font = new Font("Segoe UI", 12F);
            label1.Location = new Point(48, 75);
            label1.Name = "label1";
            label1.Size = new Size(514, 33);
            label1.TabIndex = 0;
            label1.Text = "Şirket Adı *";

            txtCompany.Dock = DockStyle.Fill;
            txtCompany.Font = new Font("Segoe UI", 12F);
            txtCompany.Location = new Point(48, 111);
            txtCompany.Name = "txtCompany";
            txtCompany.Size = new Size(514, 29);
            txtCompany.TabIndex = 1;

            label2.AutoSize = true;
            label2.Dock = DockStyle.Fill;
            label2.Font = new Font("Segoe UI", 12F);
            label2.Location = new Point(48, 164);
            label2.Name = "label2";
            label2.Size = new Size(514, 33);
            label2.TabIndex = 0;
            label2.Text = "Yetkili Kişi *";

            label3.AutoSize = true;
            label3.Dock = DockStyle.Fill;
            label3.Font = new Font("Segoe UI", 12F);
            label3.Location = new Point(48, 253);
            label3.Name = "label3";
            label3.Size = new Size(514, 33);
            label3.TabIndex = 0;
            label3.Text = "Telefon *";

            txtPhone.Dock = DockStyle.Fill;
            txtPhone.Font = new Font("Segoe UI", 12F);
            txtPhone.Location = new Point(48, 289);
            txtPhone.Name = "txtPhone";
            txtPhone.Size = new Size(514, 29);
            txtPhone.TabIndex = 1;
            txtPhone.TextChanged += textBox1_TextChanged;

            txtContact.Dock = DockStyle.Fill;
            txtContact.Font = new Font("Segoe UI", 12F);
            txtContact.Location = new Point(48, 200);
            txtContact.Name = "txtContact";
            txtContact.Size = new Size(514, 29);
            txtContact.TabIndex = 1;

            label4.AutoSize = true;
            label4.Dock = DockStyle.Fill;
            label4.Font = new Font("Segoe UI", 12F);
            label4.Location = new Point(48, 342);
            label4.Name = "label4";
            label4.Size = new Size(514, 33);
            label4.TabIndex = 0;
            label4.Text = "E-Posta";

            txtEmail.Dock = DockStyle.Fill;
            txtEmail.Font = new Font("Segoe UI", 12F);
            txtEmail.Location = new Point(48, 378);
            txtEmail.Name = "txtEmail";
            txtEmail.Size = new Size(514, 29);
            txtEmail.TabIndex = 1;
            txtEmail.TextChanged += textBox1_TextChanged;

            lblTitle.AutoSize = true;
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblTitle.Location = new Point(48, 19);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(514, 56);
            lblTitle.TabIndex = 2;
            lblTitle.Text = "SMS Lite ilk kurulum bilgileri";

            btnContinue.Dock = DockStyle.Fill;
            btnContinue.Font = new Font("Segoe UI", 14F);
            btnContinue.Location = new Point(48, 434);
            btnContinue.Name = "btnContinue";
            btnContinue.Size = new Size(514, 58);
            btnContinue.TabIndex = 3;
            btnContinue.Text = "Devam Et";
            btnContinue.UseVisualStyleBackColor = true;
            btnContinue.Click += btnContinue_Click;

            lblInfo.AutoSize = true;
            lblInfo.Dock = DockStyle.Fill;
            lblInfo.Location = new Point(48, 551);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new Size(514, 62);
            lblInfo.TabIndex = 4;
            lblInfo.Text = "Bu bilgiler yalnızca lisans ve teknik destek amacıyla kullanılacaktır.";

            lblClose.AutoSize = true;
            lblClose.Cursor = Cursors.Hand;
            lblClose.Dock = DockStyle.Fill;
            lblClose.Font = new Font("Segoe UI", 12F);
            lblClose.ForeColor = SystemColors.ButtonHighlight;
            lblClose.Location = new Point(568, 19);
            lblClose.Name = "lblClose";
            lblClose.Size = new Size(37, 56);
            lblClose.TabIndex = 0;
            lblClose.Text = "✕";
            lblClose.Click += lblClose_Click_1;
            lblClose.MouseEnter += lblClose_MouseEnter;
            lblClose.MouseLeave += lblClose_MouseLeave;

            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 8.0229225F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 91.97707F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 42F));
            tableLayoutPanel1.Controls.Add(lblTitle, 1, 1);
            tableLayoutPanel1.Controls.Add(lblClose, 2, 1);
            tableLayoutPanel1.Controls.Add(label1, 1, 2);
            tableLayoutPanel1.Controls.Add(btnContinue, 1, 10);
            tableLayoutPanel1.Controls.Add(txtCompany, 1, 3);
            tableLayoutPanel1.Controls.Add(txtEmail, 1, 9);
            tableLayoutPanel1.Controls.Add(txtContact, 1, 5);
            tableLayoutPanel1.Controls.Add(label4, 1, 8);
            tableLayoutPanel1.Controls.Add(txtPhone, 1, 7);
            tableLayoutPanel1.Controls.Add(label2, 1, 4);
            tableLayoutPanel1.Controls.Add(label3, 1, 6);
            tableLayoutPanel1.Controls.Add(lblInfo, 1, 12);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 14;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 3.095865F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 8.799267F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.279565F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 8.799272F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.279565F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 8.799272F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.279565F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 8.799272F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.279565F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 8.799272F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 10.097007F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 8.799272F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 9.797376F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 3.095865F));
            tableLayoutPanel1.Size = new Size(608, 639);
            tableLayoutPanel1.TabIndex = 5;
            tableLayoutPanel1.Paint += tableLayoutPanel1_Paint;

            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(608, 639);
            Controls.Add(tableLayoutPanel1);
            Name = "FrmRegister";
            Text = "FrmRegister";
            Load += FrmRegister_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
