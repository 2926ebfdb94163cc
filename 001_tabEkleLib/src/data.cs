using System;
using System.IO;
using System.Windows.Forms;
using tabEkleLib.Utility;
using System.Data.SqlClient;

/// <summary>
/// Owns one open connection taken from the config; if setup fails the error is shown and then
/// thrown on, so no instance is left with a null connection.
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
            throw;
        }
    }

    public SqlConnection GetConnection()
    {
        // Hands out a fresh, unopened connection built from the config's string (the opened
        // connection's string no longer holds the password), so callers own and dispose their
        // own connection.
        return new SqlConnection(fonksiyon.GetConnectionString());
    }

    public void Dispose()
    {
        if (conn != null && conn.State == System.Data.ConnectionState.Open)
        {
            conn.Close();
        }
        // Closing first is redundant with Dispose but harmless.
        conn?.Dispose();
    }
}
