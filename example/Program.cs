// Runs an import as a caller of sql.ImportDataBase would, on sample data, and prints each result.
using System;
using System.Data;
using System.Data.SqlClient;
using sql;

using SqlConnection conn = new SqlConnection("Server=localhost;Database=importdb;User Id=importdb;Password=importdb");
// Every ImportDataBase call below takes this connection, so it must be open first.
conn.Open();
// Both tables are emptied, so the first check reports on an empty log.
ImportDataBase.ExecQuery("DELETE FROM HS_HoSoHocSinh", conn);
ImportDataBase.ExecQuery("DELETE FROM HS_KiemTraDuLieu", conn);
Console.WriteLine("Imported before: " + ImportDataBase.CheckImportedData(conn, "T01", "HK1", "2024-2025"));

DataSet ds = new DataSet();
// The DataTable is named after its target table, and InsertTableIntoDatabase is given that same
// name.
DataTable kiemTra = ds.Tables.Add("HS_KiemTraDuLieu");
kiemTra.Columns.Add("FK_TruongID");
kiemTra.Columns.Add("FK_NamHocID");
kiemTra.Columns.Add("FK_HocKyID");
// Values follow the column order of school, year, term. CheckImportedData takes school, term, year
// instead.
kiemTra.Rows.Add("T01", "2024-2025", "HK1");
ImportDataBase.InsertTableIntoDatabase("HS_KiemTraDuLieu", ds, conn);

DataTable hocSinh = new DataTable();
foreach (string name in new[] { "FK_TruongID", "HocSinhID", "HoTen", "FK_DanTocID", "NhapThangNam", "NhapNam", "IsDelete", "HocLuc", "FK_HocKyID" })
    hocSinh.Columns.Add(name);
hocSinh.Columns.Add("NgaySinh", typeof(DateTime));
hocSinh.Rows.Add("T01", "HS001", "Nguyễn Văn An", "01", "09/2024", "2024", "0", "Giỏi", "HK1", new DateTime(2010, 3, 15));
hocSinh.Rows.Add("T01", "HS002", "Lê Thị Bình", "01", "09/2024", "2024", "0", "Khá", "HK1", new DateTime(2010, 7, 2));
// Datatable removes FK_DanTocID, NhapThangNam, NhapNam, IsDelete and HocLuc in place, so the
// update sees only the remaining columns.
ImportDataBase.Datatable(hocSinh);
ImportDataBase.UpdateHoSoHocSinh("HK1", "2024-2025", hocSinh, conn);
hocSinh.Rows[1]["HoTen"] = "Lê Thị Bích";
// The same rows are sent again after one name changes. Existing school and student pairs are
// updated rather than added twice, so HS002 prints as "Lê Thị Bích".
ImportDataBase.UpdateHoSoHocSinh("HK1", "2024-2025", hocSinh, conn);

foreach (DataRow row in ImportDataBase.GetTable(conn, "SELECT * FROM HS_HoSoHocSinh ORDER BY HocSinhID").Rows)
    Console.WriteLine($"{row["FK_TruongID"]} {row["HocSinhID"]} {row["HoTen"]} {row["NgaySinh"]:yyyy-MM-dd}");

Console.WriteLine("Imported after: " + ImportDataBase.CheckImportedData(conn, "T01", "HK1", "2024-2025"));
// Only the T01, HK1, 2024-2025 entry in the import log is removed, so the last check prints False.
ImportDataBase.ClearImportedData(conn, "T01", "HK1", "2024-2025");
Console.WriteLine("Imported after clear: " + ImportDataBase.CheckImportedData(conn, "T01", "HK1", "2024-2025"));
