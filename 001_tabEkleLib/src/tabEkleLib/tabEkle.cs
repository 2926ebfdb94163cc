/*
 * A WinForms tool that manages rows in _RefShopTab: Main hosts the tabEkle form as a borderless
 * child that fills a plain window. The constructor reads the connection string once through
 * confikOku, and every handler then opens its own short-lived connection from it. Adding deletes
 * any row with the same CodeName128 and inserts a new one in a transaction, then stores an
 * optional display name in table_names.json keyed by CodeName128. Deleting removes the row and its
 * JSON entry. After either one, TablariYukle refills the delete list, and a separate button
 * exports the whole table as a tab-separated text file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.IO;
using tabEkleLib.Utility;
using Newtonsoft.Json;

namespace tabEkleLib
{
    static class Program
    {
        /// <summary>
        /// WinForms needs a single-threaded apartment for its COM-based parts such as dialogs and
        /// the clipboard.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both settings must be applied before any window is created;
            // SetCompatibleTextRenderingDefault throws if a window already exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Ana form oluştur (tam boyutlu)
            var mainForm = new Form
            {
                Text = "TAB EKLE - Dalvetix vSRO Aracı", // Form başlığı
                Width = 800,
                Height = 600,
                StartPosition = FormStartPosition.CenterScreen
            };

            // tabEkle kullanıcı kontrolü oluştur
            var tabEkleControl = new tabEkle
            {
                TopLevel = false,
                Dock = DockStyle.Fill
            };

            // Kontrolü forma ekle
            mainForm.Controls.Add(tabEkleControl);
            // A form with TopLevel false is not shown with its parent, so without this call the
            // embedded control would stay invisible.
            tabEkleControl.Show();

            // Uygulamayı çalıştır
            Application.Run(mainForm);
        }
    }

    public class tabEkle : Form
    {
        /// <summary>
        /// Stays null if reading the config fails; each handler builds its own SqlConnection from
        /// it rather than sharing one.
        /// </summary>
        string connectionString;
        /// <summary>
        /// True while TablariYukle refills cmbTabSil, so the selection handler can ignore changes
        /// caused by the reload.
        /// </summary>
        private bool isLoadingTabs = false;

        private IContainer components = null;
        private GroupBox grpTabEkle;
        private GroupBox grpTabSil;
        private ComboBox cmbAnaGrup;
        private TextBox txtTableName;
        private TextBox txtCodeName128;
        private TextBox txtStrID128;
        private Button btnEkle;
        private ComboBox cmbTabSil;
        private Button btnSil;
        private Label lblAnaGrup;
        private Label lblTableName;
        private Label lblCodeName;
        private Label lblStrID;
        private Label lblTabSil;
        private Button btnTxtOlustur;

        public tabEkle()
        {
            InitializeComponent();

            // Removes the border, control box and title so the form looks like a panel when
            // embedded.
            this.FormBorderStyle = FormBorderStyle.None;
            this.ControlBox = false;
            this.Text = "";

            if (!this.TopLevel)
            {
                this.FormBorderStyle = FormBorderStyle.None;
                this.Dock = DockStyle.Fill;
            }

            // If config.ini is missing, FonksiyonKur returns null and the next call throws. The
            // message is shown, connectionString stays null, and later database actions fail with
            // their own error messages.
            try
            {
                confikOku ayarOku = new confikOku();
                Fonksiyon fonksiyon = ayarOku.FonksiyonKur();
                this.connectionString = fonksiyon.GetConnectionString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Bağlantı alınamadı: " + ex.Message);
            }

            // Adds the five groups only if the designer left the list empty, so they are never
            // listed twice.
            if (cmbAnaGrup.Items.Count == 0)
            {
                cmbAnaGrup.Items.AddRange(new string[]
                {
            "MALL_CONSUME_GROUP1",
            "MALL_PET_GROUP1",
            "MALL_AVATAR_GROUP1",
            "MALL_PREMIUM_GROUP1",
            "MALL_ARCHEMY_GROUP1"
                });
            }

            cmbAnaGrup.SelectedIndexChanged += cmbAnaGrup_SelectedIndexChanged;
            cmbTabSil.SelectedIndexChanged += cmbTabSil_SelectedIndexChanged;

            // Fills the delete list once at startup; the add and delete handlers call it again
            // after they change the table.
            TablariYukle();
        }

        /// <summary>
        /// Proposes a CodeName128 and a StrID128 that share one random suffix. The suffix is the
        /// first 5 of the 32 lowercase hex digits of a new GUID. For example, MALL_PET_GROUP1 with
        /// suffix 3fa9c gives MALL_PET_3fa9c and UITT_STT_SILKMALL_3fa9c. Each new selection makes
        /// a new suffix and overwrites anything typed in the two boxes.
        /// </summary>
        private void cmbAnaGrup_SelectedIndexChanged(object sender, EventArgs e)
        {
            var secilenGrup = cmbAnaGrup.SelectedItem?.ToString();
            string rastgele5 = Guid.NewGuid().ToString("N").Substring(0, 5);

            if (!string.IsNullOrWhiteSpace(secilenGrup))
            {
                txtCodeName128.Text = secilenGrup.Replace("_GROUP1", "_" + rastgele5);
                txtStrID128.Text = "UITT_STT_SILKMALL_" + rastgele5;
            }
        }

        /// <summary>
        /// Only the code, StrID and group are required; the display name is optional and only
        /// decides whether the JSON file is touched.
        /// </summary>
        private void btnEkle_Click(object sender, EventArgs e)
        {
            string codeName128 = txtCodeName128.Text.Trim();
            string strID128 = txtStrID128.Text.Trim();
            // With no group chosen, SelectedItem is null, so the empty string fails the check
            // below.
            string refTabGroupCodeName = cmbAnaGrup.SelectedItem?.ToString() ?? "";
            string tableName = txtTableName.Text.Trim();

            if (string.IsNullOrWhiteSpace(codeName128) || string.IsNullOrWhiteSpace(strID128) || string.IsNullOrWhiteSpace(refTabGroupCodeName))
            {
                MessageBox.Show("Lütfen tüm alanları doldurun.", "Eksik Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Delete and insert run in one transaction; a failing insert leaves it uncommitted
                // and closing the connection rolls it back, so the old row stays.
                using (var conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    SqlTransaction islem = conn.BeginTransaction();
                    // Number of rows removed by the delete; the message later says updated when it
                    // is above zero and added otherwise.
                    int silinen = 0;

                    // 1. Var mı kontrol et ve sil
                    using (var countCmd = new SqlCommand(
                        "SELECT COUNT(*) FROM [dbo].[_RefShopTab] WHERE CodeName128 = @code", conn, islem))
                    {
                        countCmd.Parameters.AddWithValue("@code", codeName128);
                        // COUNT(*) comes back as an int, and the delete runs only when there is at
                        // least one match. The delete removes every row with that code, not just
                        // one.
                        if ((int)countCmd.ExecuteScalar() > 0)
                        {
                            // Varsa sil
                            using (var delCommand = new SqlCommand(
                                "DELETE FROM [dbo].[_RefShopTab] WHERE CodeName128 = @code", conn, islem))
                            {
                                delCommand.Parameters.AddWithValue("@code", codeName128);
                                silinen = delCommand.ExecuteNonQuery();
                            }
                        }
                    }

                    // 2. Ekle (varsa yukarıda silindi, yoksa direkt eklenecek)
                    string insertQuery = @"
                        INSERT INTO [dbo].[_RefShopTab]
                        (Service, Country, CodeName128, RefTabGroupCodeName, StrID128_Tab)
                        VALUES (1, 15, @code, @group, @strid)";

                    // Service 1 and Country 15 are fixed for every row added here; only the code,
                    // group and StrID come from the form.
                    using (SqlCommand insertCommand = new SqlCommand(insertQuery, conn, islem))
                    {
                        insertCommand.Parameters.AddWithValue("@code", codeName128);
                        insertCommand.Parameters.AddWithValue("@group", refTabGroupCodeName);
                        insertCommand.Parameters.AddWithValue("@strid", strID128);
                        insertCommand.ExecuteNonQuery();
                        // The commit comes after the insert, so a throwing insert skips it and the
                        // catch below reports the error.
                        islem.Commit();

                        // "güncellendi." marks an existing row that was replaced and "eklendi."
                        // marks a new one.
                        string mesaj = silinen > 0 ? "güncellendi." : "eklendi.";  // Eklendi veya güncellendi mesajı
                        MessageBox.Show($"✅ Tab başarıyla {mesaj}", "Başarılı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                // TableName JSON'a kaydet
                if (!string.IsNullOrWhiteSpace(tableName))
                {
                    // The JSON step runs after the commit, so a file error is reported while the
                    // database change stays in place.
                    string jsonPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "table_names.json");
                    Dictionary<string, string> tableNames = new Dictionary<string, string>();

                    if (File.Exists(jsonPath))
                    {
                        var existingJson = File.ReadAllText(jsonPath);
                        // If an existing file deserializes to null, an empty dictionary is used
                        // instead, so the indexer below still works.
                        tableNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(existingJson) ?? new Dictionary<string, string>();
                    }

                    // The indexer replaces an existing entry, so adding the same code again
                    // updates its display name.
                    tableNames[codeName128] = tableName;

                    string updatedJson = JsonConvert.SerializeObject(tableNames, Formatting.Indented);
                    File.WriteAllText(jsonPath, updatedJson);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("❌ Hata:\n" + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs on both success and failure, so the delete list always reflects the table as it
            // now is.
            TablariYukle();
        }

        /// <summary>
        /// Deletes the chosen code from the table and from the JSON file, but only after the user
        /// confirms with Yes.
        /// </summary>
        private void btnSil_Click(object sender, EventArgs e)
        {
            if (cmbTabSil.SelectedItem == null)
            {
                MessageBox.Show("Lütfen silmek için bir tab seçin.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string silinecekTab = cmbTabSil.SelectedItem.ToString();
            var dialogResult = MessageBox.Show(
                silinecekTab + " tabını silmek istediğinize emin misiniz?",
                "Onay", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult == DialogResult.Yes)
            {
                try
                {
                    using (SqlConnection conn = new SqlConnection(connectionString))
                    {
                        conn.Open();
                        string deleteQuery = "DELETE FROM [dbo].[_RefShopTab] WHERE CodeName128 = @code";
                        using (SqlCommand cmd = new SqlCommand(deleteQuery, conn))
                        {
                            cmd.Parameters.AddWithValue("@code", silinecekTab);
                            // Zero affected rows means the code was already gone, for example
                            // removed elsewhere after the list was loaded.
                            int etkilenen = cmd.ExecuteNonQuery();
                            if (etkilenen > 0)
                                MessageBox.Show("✅ Silme işlemi tamamlandı.", "Başarılı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            else
                                MessageBox.Show("❌ Silinecek tab bulunamadı.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // JSON dosyasından da sil
                    string jsonPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "table_names.json");
                    // The JSON entry is removed even when no database row was deleted. The file is
                    // rewritten only if the key was actually present.
                    if (File.Exists(jsonPath))
                    {
                        var existingJson = File.ReadAllText(jsonPath);
                        var tableNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(existingJson);
                        if (tableNames != null && tableNames.Remove(silinecekTab))
                        {
                            string updatedJson = JsonConvert.SerializeObject(tableNames, Formatting.Indented);
                            File.WriteAllText(jsonPath, updatedJson);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("❌ Hata:\n" + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Reloads only after a confirmed delete; answering No leaves the list untouched.
                TablariYukle();
            }
        }

        /// <summary>
        /// In the first pattern the underscore is unescaped, so any single character may come
        /// before GROUP1. The second pattern escapes its underscores, so CodeName128 must begin
        /// with MALL_ and contain another underscore later, as in MALL_PET_3fa9c.
        /// </summary>
        private void TablariYukle()
        {
            isLoadingTabs = true;
            // Clearing first keeps repeated reloads from piling up duplicate entries.
            cmbTabSil.Items.Clear();

            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    string query = @"
                        SELECT CodeName128 FROM _RefShopTab
                        WHERE RefTabGroupCodeName LIKE '%_GROUP1'
                          AND CodeName128 LIKE 'MALL\_%\_%' ESCAPE '\'";

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Drops repeated codes, so a code stored in several rows appears only
                        // once.
                        var onceki = new HashSet<string>();
                        while (reader.Read())
                        {
                            string deger = reader.GetString(0);
                            if (onceki.Add(deger))
                                cmbTabSil.Items.Add(deger);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Tablar yüklenirken hata oluştu:\n" + ex.Message);
            }

            // Reset after the try/catch, so the flag clears even when loading fails.
            isLoadingTabs = false;
        }

        /// <summary>
        /// Writes every row of _RefShopTab to refshoptab.txt, one line per row with the columns in
        /// SELECT order joined by tabs. For example, the row 1, 15, MALL_PET_3fa9c,
        /// MALL_PET_GROUP1, UITT_STT_SILKMALL_3fa9c becomes those five values joined by tabs.
        /// </summary>
        private void btnTxtOlustur_Click(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string query = "SELECT Service, Country, CodeName128, RefTabGroupCodeName, StrID128_Tab FROM _RefShopTab";

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        string klasorYolu = Path.Combine(Application.StartupPath, "KompleDegisecekTextDosyalari");
                        // Does nothing if the folder already exists.
                        Directory.CreateDirectory(klasorYolu);  // Klasörü oluştur

                        string txtYolu = Path.Combine(klasorYolu, "refshoptab.txt");  // Dosya yolu

                        // append is false, so each export replaces the previous file.
                        // Encoding.UTF8 writes a byte-order mark at the start.
                        using (StreamWriter writer = new StreamWriter(txtYolu, false, System.Text.Encoding.UTF8))
                        {
                            while (reader.Read())
                            {
                                List<string> satirDegerleri = new List<string>();
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    // A database NULL comes back as DBNull, whose text is empty,
                                    // so NULL columns become empty fields between the tabs.
                                    string deger = reader[i]?.ToString() ?? "";
                                    satirDegerleri.Add(deger);
                                }
                                writer.WriteLine(string.Join("\t", satirDegerleri));
                            }
                        }
                    }
                }

                MessageBox.Show("✅ TXT dosyası başarıyla oluşturuldu.", "Başarılı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("❌ TXT oluşturulurken hata:\n" + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmbTabSil_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler only checks the loading flag; choosing a tab does nothing until the
            // delete button is pressed.
            if (isLoadingTabs) return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the add group, the delete group and the export button at fixed positions. Layout
        /// is suspended while the controls are added and resumed at the end, so it is computed
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpTabEkle = new GroupBox();
            this.lblAnaGrup = new Label();
            this.cmbAnaGrup = new ComboBox();
            this.lblTableName = new Label();
            this.txtTableName = new TextBox();
            this.lblCodeName = new Label();
            this.txtCodeName128 = new TextBox();
            this.lblStrID = new Label();
            this.txtStrID128 = new TextBox();
            this.btnEkle = new Button();
            this.grpTabSil = new GroupBox();
            this.lblTabSil = new Label();
            this.cmbTabSil = new ComboBox();
            this.btnTxtOlustur = new Button();
            this.btnSil = new Button();
            this.grpTabEkle.SuspendLayout();
            this.grpTabSil.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTabEkle
            // 
            this.grpTabEkle.BackColor = Color.Transparent;
            this.grpTabEkle.Controls.Add(this.lblAnaGrup);
            this.grpTabEkle.Controls.Add(this.cmbAnaGrup);
            this.grpTabEkle.Controls.Add(this.lblTableName);
            this.grpTabEkle.Controls.Add(this.txtTableName);
            this.grpTabEkle.Controls.Add(this.lblCodeName);
            this.grpTabEkle.Controls.Add(this.txtCodeName128);
            this.grpTabEkle.Controls.Add(this.lblStrID);
            this.grpTabEkle.Controls.Add(this.txtStrID128);
            this.grpTabEkle.Controls.Add(this.btnEkle);
            this.grpTabEkle.Location = new Point(130, 58);
            this.grpTabEkle.Name = "grpTabEkle";
            this.grpTabEkle.Size = new Size(500, 270);
            this.grpTabEkle.TabIndex = 0;
            this.grpTabEkle.TabStop = false;
            this.grpTabEkle.Text = "➕ Tab Ekle";
            // 
            // lblAnaGrup
            // 
            this.lblAnaGrup.AutoSize = true;
            this.lblAnaGrup.Location = new Point(20, 30);
            this.lblAnaGrup.Name = "lblAnaGrup";
            this.lblAnaGrup.Size = new Size(67, 13);
            this.lblAnaGrup.TabIndex = 0;
            this.lblAnaGrup.Text = "Grup Seçimi:";
            // 
            // cmbAnaGrup
            // 
            this.cmbAnaGrup.Items.AddRange(new object[] {
            "MALL_CONSUME_GROUP1",
            "MALL_PET_GROUP1",
            "MALL_AVATAR_GROUP1",
            "MALL_PREMIUM_GROUP1",
            "MALL_ARCHEMY_GROUP1"});
            this.cmbAnaGrup.Location = new Point(180, 22);
            this.cmbAnaGrup.Name = "cmbAnaGrup";
            this.cmbAnaGrup.Size = new Size(200, 21);
            this.cmbAnaGrup.TabIndex = 1;
            // 
            // lblTableName
            // 
            this.lblTableName.AutoSize = true;
            this.lblTableName.Location = new Point(20, 70);
            this.lblTableName.Name = "lblTableName";
            this.lblTableName.Size = new Size(143, 13);
            this.lblTableName.TabIndex = 2;
            this.lblTableName.Text = "Görünecek Ad (TableName):";
            // 
            // txtTableName
            // 
            this.txtTableName.Location = new Point(180, 67);
            this.txtTableName.Name = "txtTableName";
            this.txtTableName.Size = new Size(200, 20);
            this.txtTableName.TabIndex = 3;
            // 
            // lblCodeName
            // 
            this.lblCodeName.AutoSize = true;
            this.lblCodeName.Location = new Point(20, 110);
            this.lblCodeName.Name = "lblCodeName";
            this.lblCodeName.Size = new Size(81, 13);
            this.lblCodeName.TabIndex = 4;
            this.lblCodeName.Text = "CodeName128:";
            // 
            // txtCodeName128
            // 
            this.txtCodeName128.Location = new Point(180, 107);
            this.txtCodeName128.Name = "txtCodeName128";
            this.txtCodeName128.Size = new Size(200, 20);
            this.txtCodeName128.TabIndex = 5;
            // 
            // lblStrID
            // 
            this.lblStrID.AutoSize = true;
            this.lblStrID.Location = new Point(20, 150);
            this.lblStrID.Name = "lblStrID";
            this.lblStrID.Size = new Size(52, 13);
            this.lblStrID.TabIndex = 6;
            this.lblStrID.Text = "StrID128:";
            // 
            // txtStrID128
            // 
            this.txtStrID128.Location = new Point(180, 147);
            this.txtStrID128.Name = "txtStrID128";
            this.txtStrID128.Size = new Size(200, 20);
            this.txtStrID128.TabIndex = 7;
            // 
            // btnEkle
            // 
            this.btnEkle.Location = new Point(180, 190);
            this.btnEkle.Name = "btnEkle";
            this.btnEkle.Size = new Size(200, 30);
            this.btnEkle.TabIndex = 8;
            this.btnEkle.Text = "➕ Tab Ekle";
            this.btnEkle.Click += new EventHandler(this.btnEkle_Click);
            // 
            // grpTabSil
            // 
            this.grpTabSil.BackColor = Color.Transparent;
            this.grpTabSil.Controls.Add(this.lblTabSil);
            this.grpTabSil.Controls.Add(this.cmbTabSil);
            this.grpTabSil.Controls.Add(this.btnSil);
            this.grpTabSil.Location = new Point(130, 338);
            this.grpTabSil.Name = "grpTabSil";
            this.grpTabSil.Size = new Size(500, 100);
            this.grpTabSil.TabIndex = 1;
            this.grpTabSil.TabStop = false;
            this.grpTabSil.Text = "🗑\uFE0F Tab Sil";
            // 
            // lblTabSil
            // 
            this.lblTabSil.AutoSize = true;
            this.lblTabSil.Location = new Point(20, 52);
            this.lblTabSil.Name = "lblTabSil";
            this.lblTabSil.Size = new Size(75, 13);
            this.lblTabSil.TabIndex = 0;
            this.lblTabSil.Text = "Silinecek Tab:";
            // 
            // cmbTabSil
            // 
            this.cmbTabSil.Location = new Point(180, 49);
            this.cmbTabSil.Name = "cmbTabSil";
            this.cmbTabSil.Size = new Size(200, 21);
            this.cmbTabSil.TabIndex = 1;
            // 
            // btnTxtOlustur
            // 
            this.btnTxtOlustur.Location = new Point(130, 444);
            this.btnTxtOlustur.Name = "btnTxtOlustur";
            this.btnTxtOlustur.Size = new Size(500, 30);
            this.btnTxtOlustur.TabIndex = 3;
            this.btnTxtOlustur.Text = "📝 TXT Oluştur";
            this.btnTxtOlustur.UseVisualStyleBackColor = true;
            this.btnTxtOlustur.Click += new EventHandler(this.btnTxtOlustur_Click);
            // 
            // btnSil
            // 
            this.btnSil.Location = new Point(390, 35);
            this.btnSil.Name = "btnSil";
            this.btnSil.Size = new Size(93, 25);
            this.btnSil.TabIndex = 2;
            this.btnSil.Text = "🗑\uFE0F Tab Sil";
            this.btnSil.Click += new EventHandler(this.btnSil_Click);
            // 
            // tabEkle
            // 
            this.BackColor = Color.FromArgb(234, 233, 255);
            this.ClientSize = new Size(791, 519);
            this.Controls.Add(this.grpTabEkle);
            this.Controls.Add(this.grpTabSil);
            this.Controls.Add(this.btnTxtOlustur);
            this.Name = "tabEkle";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "F10 TAB EKLE / SİL";
            this.grpTabEkle.ResumeLayout(false);
            this.grpTabEkle.PerformLayout();
            this.grpTabSil.ResumeLayout(false);
            this.grpTabSil.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
