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

                Assert.Equal(new[] { "Başarılı: ✅ Tab başarıyla eklendi." }, Cevapla(DialogResult.OK, ekle.PerformClick));
                var beklenen = new[] { $"1|15|{kod}|MALL_PET_GROUP1|{strId}" };
                Assert.Equal(beklenen, sunucu.Satirlar());
                Assert.Equal("Evcil", JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(jsonYolu))[kod]);
                Assert.Equal(new[] { kod }, SilmeListesi(form));

                Assert.Equal(new[] { "Başarılı: ✅ Tab başarıyla güncellendi." }, Cevapla(DialogResult.OK, ekle.PerformClick));
                Assert.Equal(beklenen, sunucu.Satirlar());

                Bul<TextBox>(form, "txtCodeName128").Text = " ";
                Assert.Equal(new[] { "Eksik Bilgi: Lütfen tüm alanları doldurun." }, Cevapla(DialogResult.OK, ekle.PerformClick));
                Assert.Equal(beklenen, sunucu.Satirlar());
            }
        }
    }
}
