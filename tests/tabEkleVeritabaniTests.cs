/*
 * Drives the tabEkle form end to end against the shared server. It covers adding and updating a
 * tab, the delete list's filter, confirmed deletion, the TXT export, and recovery after a server
 * error. Each test rebuilds _RefShopTab and starts without table_names.json. It then compares the
 * message boxes that Cevapla recorded, the table's rows, and the JSON map from code to tab name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;
using static tabEkleLib.Tests.FormYardimci;

namespace tabEkleLib.Tests
{
    [Collection("sunucu")]
    public class tabEkleVeritabaniTests
    {
        readonly SunucuFixture sunucu;
        readonly string jsonYolu = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "table_names.json");

        public tabEkleVeritabaniTests(SunucuFixture sunucu)
        {
            this.sunucu = sunucu;
            // xUnit creates a new instance for every test, so each test starts without the JSON
            // file.
            File.Delete(jsonYolu);
        }

        [Fact]
        public void TabEklenirAyniKodGuncellenirEksikKodYazilmaz()
        {
            sunucu.Sifirla();
            var kutular = new List<string>();
            using (var form = FormAc(kutular))
            {
                Assert.Empty(kutular);
                Bul<ComboBox>(form, "cmbAnaGrup").SelectedIndex = 1;
                Bul<TextBox>(form, "txtTableName").Text = "Evcil";
                string kod = Bul<TextBox>(form, "txtCodeName128").Text;
                string strId = Bul<TextBox>(form, "txtStrID128").Text;
                var ekle = Bul<Button>(form, "btnEkle");

                // Group index 1 gives a row with Service 1, Country 15 and MALL_PET_GROUP1. The
                // tab name is stored under the generated code in table_names.json.
                Assert.Equal(new[] { "Başarılı: ✅ Tab başarıyla eklendi." }, Cevapla(DialogResult.OK, ekle.PerformClick));
                var beklenen = new[] { $"1|15|{kod}|MALL_PET_GROUP1|{strId}" };
                Assert.Equal(beklenen, sunucu.Satirlar());
                Assert.Equal("Evcil", JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(jsonYolu))[kod]);
                Assert.Equal(new[] { kod }, SilmeListesi(form));

                // Clicking again with the same code updates the existing row instead of adding
                // one, so the table still holds a single row.
                Assert.Equal(new[] { "Başarılı: ✅ Tab başarıyla güncellendi." }, Cevapla(DialogResult.OK, ekle.PerformClick));
                Assert.Equal(beklenen, sunucu.Satirlar());

                // Sütuna sığmayan StrID ile güncelleme başarısız olur ve eski satır yerinde kalır.
                Bul<TextBox>(form, "txtStrID128").Text = new string('x', 130);
                Assert.StartsWith("Hata: ❌ Hata:\n", Assert.Single(Cevapla(DialogResult.OK, ekle.PerformClick)));
                Assert.Equal(beklenen, sunucu.Satirlar());

                // A code of only whitespace counts as missing, and the row stays as it was.
                Bul<TextBox>(form, "txtCodeName128").Text = " ";
                Assert.Equal(new[] { "Eksik Bilgi: Lütfen tüm alanları doldurun." }, Cevapla(DialogResult.OK, ekle.PerformClick));
                Assert.Equal(beklenen, sunucu.Satirlar());
            }
        }

        [Fact]
        public void SilmeListesiYalnizGrup1DekiMallKodlariniGosterir()
        {
            // Only the first row qualifies. The second code lacks the MALL_ prefix, and the third
            // row is in MALL_PET_GROUP2.
            sunucu.Sifirla("1, 15, 'MALL_PET_aaaaa', 'MALL_PET_GROUP1', 'S1'",
                "1, 15, 'OTHER_X', 'MALL_PET_GROUP1', 'S2'",
                "1, 15, 'MALL_PET_bbbbb', 'MALL_PET_GROUP2', 'S3'");
            using (var form = FormAc(new List<string>()))
                Assert.Equal(new[] { "MALL_PET_aaaaa" }, SilmeListesi(form));
        }

        [Fact]
        public void TabSilmeOnayIsterSatiriVeJsonKaydiniSiler()
        {
            sunucu.Sifirla("1, 15, 'MALL_PET_aaaaa', 'MALL_PET_GROUP1', 'S1'", "1, 15, 'MALL_PET_bbbbb', 'MALL_PET_GROUP1', 'S2'");
            File.WriteAllText(jsonYolu, "{\"MALL_PET_aaaaa\": \"A\", \"MALL_PET_bbbbb\": \"B\"}");
            using (var form = FormAc(new List<string>()))
            {
                var sil = Bul<Button>(form, "btnSil");
                // With nothing selected, the click only warns and deletes nothing.
                Assert.Equal(new[] { "Uyarı: Lütfen silmek için bir tab seçin." }, Cevapla(DialogResult.OK, sil.PerformClick));
                Assert.Equal(2, sunucu.Satirlar().Count);

                Bul<ComboBox>(form, "cmbTabSil").SelectedItem = "MALL_PET_aaaaa";
                string onay = "Onay: MALL_PET_aaaaa tabını silmek istediğinize emin misiniz?";
                // Answering No to the confirmation leaves both rows in place.
                Assert.Equal(new[] { onay }, Cevapla(DialogResult.No, sil.PerformClick));
                Assert.Equal(2, sunucu.Satirlar().Count);

                // Answering Yes brings the success box after the confirmation. It also removes the
                // row, its JSON entry and its item in the delete list.
                Assert.Equal(new[] { onay, "Başarılı: ✅ Silme işlemi tamamlandı." }, Cevapla(DialogResult.Yes, sil.PerformClick));
                Assert.Equal(new[] { "1|15|MALL_PET_bbbbb|MALL_PET_GROUP1|S2" }, sunucu.Satirlar());
                Assert.Equal(new[] { "MALL_PET_bbbbb" }, JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(jsonYolu)).Keys);
                Assert.Equal(new[] { "MALL_PET_bbbbb" }, SilmeListesi(form));
            }
        }

        [Fact]
        public void TxtDosyasiHerSatiriSekmeyleAyrilmisYazarVeEskisininUzerineYazar()
        {
            // Birden çok TDS paketine yayılan bir yanıt için yeterince satır.
            var satirlar = new List<string>();
            // Zero-padding to five digits makes CodeName128 order equal i order, which matches
            // Satirlar's ORDER BY.
            for (int i = 0; i < 150; i++)
                satirlar.Add($"1, {i}, 'MALL_CONSUME_{i:D5}', 'MALL_CONSUME_GROUP1', 'UITT_STT_SILKMALL_{i:D5}'");
            sunucu.Sifirla(satirlar.ToArray());
            string txt = Path.Combine(Application.StartupPath, "KompleDegisecekTextDosyalari", "refshoptab.txt");
            using (var form = FormAc(new List<string>()))
            {
                var olustur = Bul<Button>(form, "btnTxtOlustur");
                string basari = "Başarılı: ✅ TXT dosyası başarıyla oluşturuldu.";
                Assert.Equal(new[] { basari }, Cevapla(DialogResult.OK, olustur.PerformClick));
                // Each line of the file is one row with its columns separated by tabs, in the same
                // order as Satirlar.
                var beklenen = sunucu.Satirlar().ConvertAll(s => s.Replace('|', '\t'));
                Assert.Equal(beklenen, File.ReadAllLines(txt));

                // Country > 0 leaves only row i = 0. The second export must replace the file, not
                // append to it.
                sunucu.Sql("DELETE FROM _RefShopTab WHERE Country > 0");
                Assert.Equal(new[] { basari }, Cevapla(DialogResult.OK, olustur.PerformClick));
                Assert.Equal(new[] { "1\t0\tMALL_CONSUME_00000\tMALL_CONSUME_GROUP1\tUITT_STT_SILKMALL_00000" }, File.ReadAllLines(txt));
            }
            // Removes the export folder so later runs start without it.
            Directory.Delete(Path.GetDirectoryName(txt), true);
        }

        [Fact]
        public void SunucuHatasiKullaniciyaGosterilirFormKullanilabilirKalir()
        {
            // With the table gone, both the initial load and Add fail, and SQLite's message is
            // shown to the user unchanged.
            sunucu.Sql("DROP TABLE [dbo].[_RefShopTab]");
            var kutular = new List<string>();
            using (var form = FormAc(kutular))
            {
                Assert.StartsWith(": Tablar yüklenirken hata oluştu:\nSQLite Error 1: 'no such table: _RefShopTab'.", Assert.Single(kutular));
                Bul<ComboBox>(form, "cmbAnaGrup").SelectedIndex = 0;
                var ekle = Bul<Button>(form, "btnEkle");
                var hatalar = Cevapla(DialogResult.OK, ekle.PerformClick);
                Assert.StartsWith("Hata: ❌ Hata:\nSQLite Error 1: 'no such table: _RefShopTab'.", hatalar[0]);

                // After the table is rebuilt, the same open form can add again without being
                // reopened.
                sunucu.Sifirla();
                Assert.Equal(new[] { "Başarılı: ✅ Tab başarıyla eklendi." }, Cevapla(DialogResult.OK, ekle.PerformClick));
                Assert.Single(sunucu.Satirlar());
            }
        }
    }
}
