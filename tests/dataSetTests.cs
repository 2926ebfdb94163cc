/*
 * Checks Tablo.dataSet against the shared server. It loads a table by plain or bracketed dbo name,
 * saves added, changed and deleted rows with Update, and refuses to save a table that has no key.
 */
using System;
using System.Data;
using System.Linq;
using Tablo;
using Xunit;

namespace tabEkleLib.Tests
{
    [Collection("sunucu")]
    public class dataSetTests
    {
        readonly SunucuFixture sunucu;

        public dataSetTests(SunucuFixture sunucu)
        {
            this.sunucu = sunucu;
        }

        [Theory]
        [InlineData("_RefShopTab")]
        [InlineData("[dbo].[_RefShopTab]")]
        public void TabloSatirlariVerilenAdlaYukler(string ad)
        {
            sunucu.Sifirla("1, 15, 'MALL_PET_aaaaa', 'MALL_PET_GROUP1', 'S1'");
            using (var ds = new dataSet())
            {
                // İkinci çağrı tabloyu yeniden yükler; satırlar iki kez görünmez.
                ds.Tablo(ad);
                DataTable tablo = ds.Tablo(ad);
                // The table is registered in ds.Tables under exactly the name passed, brackets
                // included.
                Assert.Same(tablo, ds.Tables[ad]);
                Assert.Equal(new object[] { 1, 15, "MALL_PET_aaaaa", "MALL_PET_GROUP1", "S1" }, Assert.Single(tablo.Rows.Cast<DataRow>()).ItemArray);
            }
        }

        [Fact]
        public void UpdateEklenenDegisenVeSilinenSatirlariKaydeder()
        {
            sunucu.Sifirla("1, 15, 'MALL_PET_aaaaa', 'MALL_PET_GROUP1', 'S1'", "1, 15, 'MALL_PET_bbbbb', 'MALL_PET_GROUP1', 'S2'");
            using (var ds = new dataSet())
            {
                DataTable tablo = ds.Tablo("dbo._RefShopTab");
                tablo.Rows.Add(2, 16, "MALL_PET_ccccc", "MALL_PET_GROUP1", "S3");
                tablo.Rows[0]["StrID128_Tab"] = "S1-yeni";
                // Delete only marks the row. Update is what sends the DELETE, together with the
                // INSERT and UPDATE for the other two rows.
                tablo.Rows[1].Delete();

                DataTable yeni = ds.Update(tablo);
                var beklenen = new[] { "1|15|MALL_PET_aaaaa|MALL_PET_GROUP1|S1-yeni", "2|16|MALL_PET_ccccc|MALL_PET_GROUP1|S3" };
                Assert.Equal(beklenen, yeni.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
                Assert.Equal(beklenen, sunucu.Satirlar());
            }
        }

        [Fact]
        public void AnahtarsizTablodaUpdateKomutOlusturucununHatasiylaDurur()
        {
            sunucu.Sql("DROP TABLE IF EXISTS Anahtarsiz; CREATE TABLE Anahtarsiz (Ad varchar(10))");
            using (var ds = new dataSet())
            {
                DataTable tablo = ds.Tablo("Anahtarsiz");
                tablo.Rows.Add("x");
                // Anahtarsiz has no primary key, so the column info the server returns marks no
                // key column. The message checked is the one SqlCommandBuilder gives when the
                // select has no key column information.
                var hata = Assert.Throws<InvalidOperationException>(() => ds.Update(tablo));
                Assert.Contains("key column information", hata.Message);
            }
        }
    }
}
