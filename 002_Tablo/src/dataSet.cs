/*
 * Loads whole SQL Server tables into this DataSet by name and writes edits back. The constructor
 * gets one connection from configuration through Fonksiyon, which both methods share. Tablo fills
 * a table with select *, and Update rebuilds that query so a command builder can derive the write
 * statements. Both methods pass the name through GuvenliIsim first.
 */
namespace Tablo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using tabEkleLib.Utility;
    
    public class dataSet:DataSet
    {
        private Fonksiyon fonksiyon;
        private SqlConnection con;

        public dataSet()
            : base()
        {
            confikOku configOku = new confikOku();
            fonksiyon = configOku.FonksiyonKur();
            con=fonksiyon.Baglan();
        }

        public DataTable Tablo(string sqlTabloIsmi)
        {
            SqlCommand sqlCommand=new SqlCommand("select * from "+GuvenliIsim(sqlTabloIsmi),con);
            SqlDataAdapter sqlDataAdapter=new SqlDataAdapter(sqlCommand);
            // Fill names the loaded table after the argument, so Tables can find it under that
            // same name; a table loaded before is cleared first, as in Update, so a reload does
            // not append its rows again.
            Tables[sqlTabloIsmi]?.Clear();
            sqlDataAdapter.Fill(this, sqlTabloIsmi);
            return Tables[sqlTabloIsmi];
        }

        public DataTable Update(DataTable table)
        {
            string tableName = table.TableName;
            SqlCommand sqlCommand = new SqlCommand("select * from "+GuvenliIsim(tableName), con);
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
            SqlCommandBuilder sqlCommandBuilder = new SqlCommandBuilder(sqlDataAdapter);
            
            // The builder reads the select's schema to generate these statements; update and
            // delete need a primary key or unique column in the result, or these calls throw.
            sqlDataAdapter.DeleteCommand = sqlCommandBuilder.GetDeleteCommand();
            sqlDataAdapter.UpdateCommand = sqlCommandBuilder.GetUpdateCommand();
            sqlDataAdapter.InsertCommand = sqlCommandBuilder.GetInsertCommand();
            // Each added, changed or deleted row of the named table goes through the matching
            // command.
            sqlDataAdapter.Update(this, tableName);
            
            Tables[tableName].Clear();
            sqlDataAdapter.Fill(this,tableName);
            
            return Tables[tableName];
        }

        private static string GuvenliIsim(string isim)
        {
            if (string.IsNullOrEmpty(isim))
                return isim;
            SqlCommandBuilder builder = new SqlCommandBuilder();
            string[] parcalar = isim.Split('.');
            for (int i = 0; i < parcalar.Length; i++)
            {
                // Outer brackets are stripped before requoting, so "dbo.[Musteri]" becomes
                // "[dbo].[Musteri]" rather than being double-bracketed.
                string parca = parcalar[i].Trim().TrimStart('[').TrimEnd(']');
                parcalar[i] = builder.QuoteIdentifier(parca);
            }
            return string.Join(".", parcalar);
        }
    }
}
