/*
 * Holds one connection string: Baglan opens and returns a new connection that the caller must
 * dispose, and GetConnectionString returns the stored string unchanged.
 */
using System.Data.SqlClient;

namespace tabEkleLib.Utility
{
    public class Fonksiyon
    {
        private readonly string baglanti;

        public Fonksiyon(string connectionString)
        {
            baglanti = connectionString;
        }

        public SqlConnection Baglan()
        {
            SqlConnection conn = new SqlConnection(baglanti);
            conn.Open();
            return conn;
        }

        public string GetConnectionString()
        {
            return baglanti;
        }
    }
}
