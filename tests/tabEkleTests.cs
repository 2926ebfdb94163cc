/*
 * Form tests that need no server. config.ini is deleted first, so the connection fails, yet the
 * form must still open, and choosing a group must still generate codes.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static tabEkleLib.Tests.FormYardimci;

namespace tabEkleLib.Tests
{
    public class tabEkleTests
    {
        [Fact]
        public void GrupSecimiYeniKodVeStrIdUretir()
        {
            File.Delete(Path.Combine(Application.StartupPath, "config.ini"));
            using (var form = FormAc(new List<string>()))
            {
                var grup = Bul<ComboBox>(form, "cmbAnaGrup");
                var kod = Bul<TextBox>(form, "txtCodeName128");
                var strId = Bul<TextBox>(form, "txtStrID128");

                grup.SelectedIndex = 1;
                Assert.Matches("^MALL_PET_[0-9a-f]{5}$", kod.Text);
                // Substring(9) drops the nine characters of "MALL_PET_", so the StrID ends with
                // the code's five hex digits.
                Assert.Equal("UITT_STT_SILKMALL_" + kod.Text.Substring(9), strId.Text);

                string ilk = kod.Text;
                grup.SelectedIndex = 0;
                // Switching to another group and back must generate a new random suffix.
                grup.SelectedIndex = 1;
                Assert.NotEqual(ilk, kod.Text);
            }
        }

        [Fact]
        public void ConfigYoksaHataGosterirVeFormBosListeyleAcilir()
        {
            File.Delete(Path.Combine(Application.StartupPath, "config.ini"));
            var kutular = new List<string>();
            using (var form = FormAc(kutular))
            {
                Assert.Equal(2, kutular.Count);
                // These message boxes have an empty title, which is why each entry starts with ":
                // ".
                Assert.StartsWith(": Bağlantı alınamadı: ", kutular[0]);
                Assert.StartsWith(": Tablar yüklenirken hata oluştu:", kutular[1]);
                Assert.True(form.Visible);
                Assert.Empty(SilmeListesi(form));
            }
        }
    }
}
