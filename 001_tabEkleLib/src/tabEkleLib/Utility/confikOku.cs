/*
 * Builds a Fonksiyon from key=value lines in config.ini in the startup folder. The server, user,
 * password and database values go into a SqlConnectionStringBuilder. The result carries only the
 * finished connection string, so callers never see the raw file.
 */
using System.IO;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace tabEkleLib.Utility
{
    public class confikOku
    {
        string yol = Path.Combine(Application.StartupPath, "config.ini");

        public Fonksiyon FonksiyonKur()
        {
            // A missing file gives null rather than an exception, so callers that use the result
            // straight away fail on the next member call.
            if (!File.Exists(yol))
                return null;

            string[] satirlar = File.ReadAllLines(yol);

            string server = "", user = "", sifre = "", database = "";

            // Prefixes match case-sensitively at the very start of a line. A repeated key keeps
            // its last value, and a key that never appears stays an empty string.
            foreach (string satir in satirlar)
            {
                if (satir.StartsWith("server="))
                    server = satir.Replace("server=", "").Trim();

                else if (satir.StartsWith("user="))
                    user = satir.Replace("user=", "").Trim();

                else if (satir.StartsWith("password="))
                    sifre = satir.Replace("password=", "").Trim();

                else if (satir.StartsWith("database="))
                    database = satir.Replace("database=", "").Trim();
            }

            // The builder quotes values, so a ';' or quote in a value stays inside that value.
            SqlConnectionStringBuilder baglanti = new SqlConnectionStringBuilder
            {
                DataSource = server, InitialCatalog = database, UserID = user, Password = sifre
            };
            return new Fonksiyon(baglanti.ConnectionString);
        }
    }
}
