/*
 * One server process and one config.ini serve every test class in the "sunucu" collection. Tests
 * rebuild the table with Sifirla and read it back with Satirlar over plain SqlClient connections.
 * These connections use the connection string that the application's own config reader builds from
 * this file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Data.SqlClient;
using System.Windows.Forms;
using Xunit;

namespace tabEkleLib.Tests
{
    /// <summary>
    /// stubs/SqlServer'daki derlenmiş stand-in'i boş bir geri döngü portunda, programla gelen şemayla
    /// başlatır; confikOku'nun okuduğu yere ona işaret eden config.ini yazar; sonunda ikisini de kaldırır.
    /// </summary>
    public class SunucuFixture : IDisposable
    {
        readonly Process sunucu;
        readonly string configYolu = Path.Combine(Application.StartupPath, "config.ini");
        readonly string sema;
        public readonly string BaglantiDizesi;

        public SunucuFixture()
        {
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            // Going four levels up from tests/bin/<configuration>/<framework> reaches the
            // repository root. bin.Parent.Name is the configuration, and it picks the server build
            // to match.
            string kok = bin.Parent.Parent.Parent.Parent.FullName;
            sema = Path.Combine(kok, "001_tabEkleLib", "_RefShopTab.sql");
            string dll = Path.Combine(kok, "stubs", "SqlServer", "bin", bin.Parent.Name, "net10.0", "SqlServer.dll");
            // With port 0 the server picks a free port. Its first output line has the form
            // "dinleniyor <port>", so the second word is the port.
            sunucu = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string port = sunucu.StandardOutput.ReadLine().Split(' ')[1];
            // The file must exist before confikOku runs, because that reader builds the connection
            // string from it.
            File.WriteAllText(configYolu, $"server=localhost,{port}\nuser=sa\npassword=sa\ndatabase=SHARD\n");
            BaglantiDizesi = new tabEkleLib.Utility.confikOku().FonksiyonKur().GetConnectionString();
        }

        /// <summary>Tabloyu şemadan yeniden kurar ve verilen satırları ekler.</summary>
        public void Sifirla(params string[] satirlar)
        {
            // Dropping first lets the schema script's CREATE TABLE run again. Each string in
            // satirlar is one VALUES tuple: two strings give VALUES (a), (b).
            Sql("DROP TABLE IF EXISTS [dbo].[_RefShopTab]");
            Sql(File.ReadAllText(sema));
            if (satirlar.Length > 0)
                Sql("INSERT INTO _RefShopTab VALUES (" + string.Join("), (", satirlar) + ")");
        }

        public void Sql(string komut)
        {
            using (var conn = new SqlConnection(BaglantiDizesi))
            using (var cmd = new SqlCommand(komut, conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Tablonun satırları, sütunlar | ile ayrılmış, CodeName128 sırasıyla.</summary>
        public List<string> Satirlar()
        {
            var sonuc = new List<string>();
            using (var conn = new SqlConnection(BaglantiDizesi))
            using (var cmd = new SqlCommand("SELECT Service, Country, CodeName128, RefTabGroupCodeName, StrID128_Tab FROM _RefShopTab ORDER BY CodeName128", conn))
            {
                conn.Open();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        sonuc.Add(string.Join("|", r[0], r[1], r[2], r[3], r[4]));
            }
            return sonuc;
        }

        public void Dispose()
        {
            // Removing config.ini leaves later tests with no config. Killing the server also
            // discards its in-memory database.
            File.Delete(configYolu);
            sunucu.Kill();
            sunucu.Dispose();
        }
    }

    [CollectionDefinition("sunucu")]
    public class SunucuKoleksiyonu : ICollectionFixture<SunucuFixture> { }
}
