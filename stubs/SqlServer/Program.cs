// SQL Server yerine geçen küçük bir sunucu (stand-in); gerçek SQL Server değildir. Geri döngü
// TCP'de dinler, Mono'nun System.Data.SqlClient'ının kullandığı kadar TDS konuşur ve her ifadeyi
// Microsoft.Data.Sqlite ile bellekteki bir SQLite veritabanında çalıştırır. Veritabanı yalnız bu
// çalışma boyunca yaşar. Kullanım: SqlServer [port] [şema.sql ...]; port 0 ise boş bir port seçilir.
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

// Runs each client session on its own background thread against one shared in-memory SQLite
// connection, with sessions taking turns by locking it; schema files named after the port run
// before listening starts. Unlike SQL Server, statements run as SQLite SQL, and errors carry
// SQLite's text. T-SQL that the dbo and varchar rewrite does not turn into SQLite fails with a
// SQLite message.
var db = new SqliteConnection("Data Source=:memory:");
db.Open();
foreach (string dosya in args.Skip(1))
    using (var komut = new SqliteCommand(SqliteIcin(File.ReadAllText(dosya)), db))
        komut.ExecuteNonQuery();

var dinleyici = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 1433);
dinleyici.Start();
Console.WriteLine("dinleniyor " + ((IPEndPoint)dinleyici.LocalEndpoint).Port);
while (true)
{
    var istemci = dinleyici.AcceptTcpClient();
    new Thread(() => Oturum(istemci)) { IsBackground = true }.Start();
}

// T-SQL'den dbo. şema öneki atılır ve tablo tanımındaki (n)varchar(N) sütunlarına, SQL Server gibi
// N'den uzun değeri reddeden bir CHECK eklenir; köşeli adları, @parametreleri ve LIKE … ESCAPE'i SQLite okur.
static string SqliteIcin(string sql) => Regex.Replace(Regex.Replace(sql, @"(\[dbo\]|\bdbo)\s*\.\s*", "", RegexOptions.IgnoreCase),
    @"(?<=[(,]\s*)(\[?\w+\]?)\s+n?varchar\s*\((\d+)\)", "$0 CHECK(length($1) <= $2)", RegexOptions.IgnoreCase);

void Oturum(TcpClient istemci)
{
    using var ag = istemci.GetStream();
    int paketBoyu = 4096;
    long islem = 0;
    bool fmtOnly = false, browse = false;
    try
    {
        while (true)
        {
            var (tip, veri) = Oku(ag);
            var o = new MemoryStream();
            var w = new BinaryWriter(o, Encoding.Unicode);
            if (tip == 0x12) // PRELOGIN: şifreleme desteklenmez, konuşma açık kalır
            {
                w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
                    11, 0, 0, 0, 0, 0, 2, 0, 0 });
            }
            else if (tip == 0x10) // LOGIN7: her kullanıcı ve parola kabul edilir
            {
                int istenen = BitConverter.ToInt32(veri, 8);
                string vt = Encoding.Unicode.GetString(veri, BitConverter.ToUInt16(veri, 68), BitConverter.ToUInt16(veri, 70) * 2);
                Token(w, 0xE3, t => { t.Write((byte)1); BVarchar(t, vt); BVarchar(t, "master"); });
                Token(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(Harmanlama); t.Write((byte)0); });
                Token(w, 0xAD, t => { t.Write(new byte[] { 1, 0x74, 0, 0, 4 }); BVarchar(t, "SqlServer stand-in"); t.Write(new byte[] { 11, 0, 0, 0 }); });
                Token(w, 0xE3, t => { t.Write((byte)4); BVarchar(t, istenen.ToString()); BVarchar(t, paketBoyu.ToString()); });
                Done(w, 0xFD, 0, 0, 0);
                Gonder(ag, o.ToArray(), paketBoyu);
                paketBoyu = istenen;
                continue;
            }
            else if (tip == 0x01 || tip == 0x03) // SQL batch ya da RPC (sp_executesql)
            {
                bool rpc = tip == 0x03;
                int p = BitConverter.ToInt32(veri, 0); // ALL_HEADERS atlanır
                string sql;
                var parametreler = new List<(string ad, object deger)>();
                if (!rpc)
                    sql = Encoding.Unicode.GetString(veri, p, veri.Length - p);
                else
                {
                    // Unlike SQL Server, any RPC other than sp_executesql and any parameter type
                    // other than int or nvarchar throws here, so no error token is sent. The
                    // exception lands in the session's last catch, which writes it to the console
                    // and drops the connection.
                    if (BitConverter.ToUInt16(veri, p) != 0xFFFF || BitConverter.ToUInt16(veri, p + 2) != 10)
                        throw new NotSupportedException("yalnız sp_executesql");
                    p += 6;
                    var degerler = new List<(string ad, object deger)>();
                    while (p < veri.Length)
                        degerler.Add(Parametre(veri, ref p));
                    sql = (string)degerler[0].deger;
                    parametreler.AddRange(degerler.Skip(2));
                }
                byte ic = rpc ? (byte)0xFF : (byte)0xFD; // DONEINPROC ya da DONE
                ushort son = 0;
                try
                {
                    lock (db)
                    {
                        // SET FMTONLY / NO_BROWSETABLE ifadeleri oturum bayraklarını değiştirir;
                        // aralarındaki SQL o anki bayraklarla çalışır.
                        var parcalar = Regex.Split(SqliteIcin(sql), @"\bSET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)\b\s*;?", RegexOptions.IgnoreCase);
                        for (int i = 0; i < parcalar.Length; i += 3)
                        {
                            if (parcalar[i].Trim().Trim(';').Length > 0)
                                Calistir(w, parcalar[i], parametreler, ic, fmtOnly, browse);
                            if (i + 2 < parcalar.Length)
                            {
                                bool acik = parcalar[i + 2].ToUpperInvariant() == "ON";
                                if (parcalar[i + 1].ToUpperInvariant() == "FMTONLY") fmtOnly = acik; else browse = acik;
                            }
                        }
                    }
                }
                catch (SqliteException ex)
                {
                    // Unlike SQL Server, the error number is SQLite's error code, and state and
                    // severity are always 1 and 16.
                    Token(w, 0xAA, t => { t.Write(ex.SqliteErrorCode); t.Write((byte)1); t.Write((byte)16); UsVarchar(t, ex.Message); BVarchar(t, "stand-in"); BVarchar(t, ""); t.Write(1); });
                    son = 2;
                }
                if (rpc)
                {
                    w.Write((byte)0x79); w.Write(0);
                    Done(w, 0xFE, son, 0, 0);
                }
                else
                    Done(w, 0xFD, son, 0, 0);
            }
            // İşlem isteği: başlat (5), onayla (7), geri al (8). Veritabanı tek SQLite bağlantısıdır, bu yüzden
            // açık bir işlem sırasında öteki oturumların ifadeleri de onun içinde çalışır.
            else if (tip == 0x0E)
            {
                ushort istek = BitConverter.ToUInt16(veri, BitConverter.ToInt32(veri, 0));
                var (ifade, ortam) = istek switch
                {
                    5 => ("BEGIN", (byte)8), 7 => ("COMMIT", (byte)9), 8 => ("ROLLBACK", (byte)10),
                    _ => throw new NotSupportedException("işlem isteği " + istek)
                };
                lock (db)
                    using (var komut = new SqliteCommand(ifade, db))
                        komut.ExecuteNonQuery();
                bool basla = istek == 5;
                if (basla) islem++;
                Token(w, 0xE3, t => // yeni işlem kimliği başlatmada, eskisi bitişte gider
                {
                    t.Write(ortam);
                    if (!basla) t.Write((byte)0);
                    t.Write((byte)8); t.Write(islem);
                    if (basla) t.Write((byte)0);
                });
                Done(w, 0xFD, 0, 0, 0);
            }
            else if (tip == 0x06) // ATTENTION
                Done(w, 0xFD, 0x20, 0, 0);
            else
                throw new NotSupportedException("paket tipi " + tip);
            Gonder(ag, o.ToArray(), paketBoyu);
        }
    }
    catch (Exception ex) when (ex is IOException || ex is EndOfStreamException || ex is SocketException) { }
    catch (Exception ex) { Console.Error.WriteLine(ex); }
}

// Her sonuç kümesi COLMETADATA, (FMTONLY kapalıysa) ROW'lar ve gerçek satır sayılı DONE olarak gider;
// browse modda TABNAME ve COLINFO temel tabloyu ve anahtar sütunları bildirir.
void Calistir(BinaryWriter w, string sql, List<(string ad, object deger)> parametreler, byte doneTipi, bool fmtOnly, bool browse)
{
    using var komut = new SqliteCommand(sql, db);
    foreach (var (ad, deger) in parametreler)
        komut.Parameters.AddWithValue(ad, deger ?? DBNull.Value);
    using var r = komut.ExecuteReader();
    do
    {
        int n = r.FieldCount;
        if (n == 0) continue;
        var tipler = new char[n];
        w.Write((byte)0x81); w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            string ad = r.GetDataTypeName(i).ToLowerInvariant();
            // Unlike SQL Server, which reports each column's declared type, only three kinds reach
            // the client. Type names containing "int" become a 4-byte int, or an 8-byte int if
            // they also contain "big". real, float and double become an 8-byte float. Everything
            // else becomes nvarchar of 8000 bytes with the fixed collation.
            tipler[i] = ad.Contains("int") ? (ad.Contains("big") ? 'l' : 'i')
                : ad is "real" or "float" or "double" ? 'f' : 's';
            w.Write(0); w.Write((ushort)0x09);
            if (tipler[i] == 's') { w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Harmanlama); }
            else w.Write(new byte[] { tipler[i] == 'f' ? (byte)0x6D : (byte)0x26, tipler[i] == 'i' ? (byte)4 : (byte)8 });
            BVarchar(w, r.GetName(i));
        }
        if (browse)
        {
            var sema = r.GetSchemaTable();
            var tablolar = sema.Rows.Cast<DataRow>().Select(s => s["BaseTableName"] as string)
                .Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList();
            Token(w, 0xA4, t => { foreach (var ad in tablolar) { t.Write((byte)2); UsVarchar(t, "dbo"); UsVarchar(t, ad); } });
            Token(w, 0xA5, t =>
            {
                for (int i = 0; i < n; i++)
                {
                    int tablo = tablolar.IndexOf(sema.Rows[i]["BaseTableName"] as string) + 1;
                    t.Write((byte)(i + 1)); t.Write((byte)tablo);
                    t.Write((byte)((sema.Rows[i]["IsKey"] is true ? 0x08 : 0) | (tablo == 0 ? 0x04 : 0)));
                }
            });
        }
        long satir = 0;
        while (!fmtOnly && r.Read())
        {
            satir++;
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++)
            {
                object v = r.GetValue(i);
                if (tipler[i] == 's')
                {
                    if (v is DBNull) { w.Write((ushort)0xFFFF); continue; }
                    var b = Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    w.Write((ushort)b.Length); w.Write(b);
                }
                else if (v is DBNull) w.Write((byte)0);
                else if (tipler[i] == 'i') { w.Write((byte)4); w.Write(Convert.ToInt32(v)); }
                else if (tipler[i] == 'l') { w.Write((byte)8); w.Write(Convert.ToInt64(v)); }
                else { w.Write((byte)8); w.Write(Convert.ToDouble(v)); }
            }
        }
        Done(w, doneTipi, 0x11, 0xC1, satir);
    } while (r.NextResult());
    if (r.RecordsAffected >= 0)
        Done(w, doneTipi, 0x11, 0, r.RecordsAffected);
}

// RPC parametresi: ad, durum ve TYPE_INFO'dan sonra değer; int ve nvarchar türleri okunur.
static (string, object) Parametre(byte[] v, ref int p)
{
    string ad = Encoding.Unicode.GetString(v, p + 1, v[p] * 2);
    p += 1 + v[p] * 2 + 1;
    byte tip = v[p++];
    if (tip == 0x26)
    {
        int boy = v[p + 1];
        p += 2 + boy;
        return (ad, boy == 0 ? null : BitConverter.ToInt32(v, p - 4));
    }
    if (tip != 0xE7)
        throw new NotSupportedException("parametre tipi " + tip);
    int uzunluk = BitConverter.ToUInt16(v, p + 7);
    p += 9;
    if (uzunluk == 0xFFFF) return (ad, null);
    p += uzunluk;
    return (ad, Encoding.Unicode.GetString(v, p - uzunluk, uzunluk));
}

static (byte, byte[]) Oku(NetworkStream ag)
{
    var veri = new MemoryStream();
    byte tip;
    bool son;
    do
    {
        var baslik = Tam(ag, 8);
        tip = baslik[0];
        son = (baslik[1] & 1) != 0;
        veri.Write(Tam(ag, (baslik[2] << 8 | baslik[3]) - 8));
    } while (!son);
    return (tip, veri.ToArray());
}

static byte[] Tam(NetworkStream ag, int n)
{
    var b = new byte[n];
    ag.ReadExactly(b);
    return b;
}

// Yanıt, girişte anlaşılan boyu aşmayan paketlere bölünür.
static void Gonder(NetworkStream ag, byte[] veri, int paketBoyu)
{
    int p = 0;
    byte no = 1;
    do
    {
        int boy = Math.Min(paketBoyu - 8, veri.Length - p);
        bool son = p + boy == veri.Length;
        ag.Write(new byte[] { 4, (byte)(son ? 1 : 0), (byte)((boy + 8) >> 8), (byte)(boy + 8), 0, 0, no++, 0 });
        ag.Write(veri, p, boy);
        p += boy;
    } while (p < veri.Length);
}

static void Token(BinaryWriter w, byte tip, Action<BinaryWriter> govde)
{
    var o = new MemoryStream();
    govde(new BinaryWriter(o, Encoding.Unicode));
    w.Write(tip); w.Write((ushort)o.Length); w.Write(o.ToArray());
}

static void Done(BinaryWriter w, byte tip, ushort durum, ushort komut, long sayi)
{
    w.Write(tip); w.Write(durum); w.Write(komut); w.Write(sayi);
}

static void BVarchar(BinaryWriter w, string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

static void UsVarchar(BinaryWriter w, string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

partial class Program
{
    // SQL_Latin1_General_CP1_CI_AS
    static readonly byte[] Harmanlama = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
}
