using System;
using System.Data;

namespace Tablo.Ornek
{
    /// <summary>
    /// dataSet örneği: _RefShopTab'ı yükler, bir satır ekler, ilk satırı değiştirir, (varsa) son eski
    /// satırı siler, Update ile kaydeder ve yeniden yüklenen satırları yazar. Bağlantı exe'nin
    /// yanındaki config.ini'den okunur.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            using (var ds = new dataSet())
            {
                DataTable tablo = ds.Tablo("dbo._RefShopTab");
                int eskiSayi = tablo.Rows.Count;
                string ek = Guid.NewGuid().ToString("N").Substring(0, 5);
                tablo.Rows.Add(1, 15, "MALL_PET_" + ek, "MALL_PET_GROUP1", "UITT_STT_SILKMALL_" + ek);
                if (eskiSayi > 0)
                    tablo.Rows[0]["StrID128_Tab"] = "UITT_STT_SILKMALL_degisti";
                if (eskiSayi > 1)
                    tablo.Rows[eskiSayi - 1].Delete();

                foreach (DataRow satir in ds.Update(tablo).Rows)
                    Console.WriteLine(string.Join("\t", satir.ItemArray));
            }
        }
    }
}
