using System;
using System.IO;
using System.Windows.Forms;
using tabEkleLib.Utility;
using System.Data.SqlClient;

/// <summary>
/// Owns one open connection taken from the config; if setup fails the error is only shown and the
/// field stays null, so later calls on it throw.
/// </summary>
internal class data : IDisposable
{
    Fonksiyon fonksiyon;
    SqlConnection conn;
    string dizin = Path.GetDirectoryName(Application.ExecutablePath) + "\\config.ini";

    public data()
    {
        try
        {
            confikOku ayarOku = new confikOku();
            fonksiyon = ayarOku.FonksiyonKur();
            conn = fonksiyon.Baglan();  // Fonksiyon nesnesinden SqlConnection'ı alıyoruz
        }
        catch (Exception)
        {
            MessageBox.Show("Hata: Bağlantı kurulamadı.");
        }
    }

    public SqlConnection GetConnection()
    {
        // Hands out a fresh, unopened connection built from the same string, so callers own and
        // dispose their own connection.
        return new SqlConnection(conn.ConnectionString);
    }

    public void Dispose()
    {
        if (conn != null && conn.State == System.Data.ConnectionState.Open)
        {
            conn.Close();
        }
        // Closing first is redundant with Dispose but harmless; the null check covers a failed
        // constructor.
        conn?.Dispose();
    }
}
