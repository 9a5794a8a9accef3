/*
 * Two xUnit classes test ImportDataBase: ConversionTests checks the helpers that need no database,
 * and DatabaseTests runs each call against a live connection. xUnit builds a new DatabaseTests for
 * every test, so the constructor opens the connection and empties both tables before each one, and
 * Dispose closes it after. Imported seeds HS_KiemTraDuLieu through InsertTableIntoDatabase, and
 * ImportedRows reads that table back as sorted "school/year/term" strings, so most tests seed
 * rows, act, then compare strings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using sql;
using Xunit;

public class ConversionTests
{
    [Fact]
    public void ConvertVS2SQLType_WritesEachTypeAsLiteral()
    {
        // Strings become N-prefixed literals with each single quote doubled, so O'Brien stays
        // inside one literal.
        Assert.Equal("N'Nguyễn O''Brien'", ImportDataBase.ConvertVS2SQLType("Nguyễn O'Brien"));
        Assert.Equal("7", ImportDataBase.ConvertVS2SQLType((short)7));
        Assert.Equal("-8", ImportDataBase.ConvertVS2SQLType(-8));
        Assert.Equal("9000000000", ImportDataBase.ConvertVS2SQLType(9000000000L));
        // A bool is written as the quoted word 'True', not as 1.
        Assert.Equal("'True'", ImportDataBase.ConvertVS2SQLType(true));
        Assert.Equal("255", ImportDataBase.ConvertVS2SQLType((byte)255));
        // A Guid is expected in lower case, as Guid.ToString writes it, inside quotes.
        Assert.Equal("'6f9619ff-8b86-d011-b42d-00c04fc964ff'", ImportDataBase.ConvertVS2SQLType(new Guid("6F9619FF-8B86-D011-B42D-00C04FC964FF")));
        // The expected literal keeps only the date as yyyyMMdd and carries the next day: 20:00 UTC
        // on the 4th becomes 20240105.
        Assert.Equal("'20240105'", ImportDataBase.ConvertVS2SQLType(new DateTime(2024, 1, 4, 20, 0, 0, DateTimeKind.Utc)));
        // DBNull becomes the bare NULL keyword with no quotes.
        Assert.Equal("NULL", ImportDataBase.ConvertVS2SQLType(DBNull.Value));
    }

    [Fact]
    public void ConvertVS2SQLType_KeepsDecimalPointUnderCommaCulture()
    {
        // CurrentCulture belongs to the running thread, so the finally block restores it even when
        // an assert fails, and later tests do not run under vi-VN.
        CultureInfo saved = CultureInfo.CurrentCulture;
        try
        {
            // vi-VN uses a comma as its decimal separator, so these asserts show that numbers
            // still get a point (2.5, not 2,5) as SQL needs.
            CultureInfo.CurrentCulture = new CultureInfo("vi-VN");
            Assert.Equal("2.5", ImportDataBase.ConvertVS2SQLType(2.5));
            Assert.Equal("8.75", ImportDataBase.ConvertVS2SQLType(8.75m));
            Assert.Equal("1.25", ImportDataBase.ConvertVS2SQLType(1.25f));
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }
    }

    [Fact]
    public void Datatable_StripsNamedColumnsAndKeepsTheRest()
    {
        DataTable dt = Columns("FK_TruongID", "FK_DanTocID", "NhapThangNam", "NhapNam", "IsDelete", "HocLuc", "HoTen");

        // Datatable changes the passed table in place and returns nothing to check.
        ImportDataBase.Datatable(dt);

        Assert.Equal(new[] { "FK_TruongID", "HoTen" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        // IsDelete and HocLuc are absent here, and removing a missing column name from a
        // DataColumnCollection throws ArgumentException.
        Assert.Throws<ArgumentException>(() => ImportDataBase.Datatable(Columns("FK_DanTocID", "NhapThangNam", "NhapNam")));
    }

    private static DataTable Columns(params string[] names)
    {
        DataTable dt = new DataTable();
        foreach (string name in names)
            dt.Columns.Add(name);
        return dt;
    }
}

public class DatabaseTests : IDisposable
{
    private readonly SqlConnection conn = new SqlConnection("Server=localhost;Database=importdb;User Id=importdb;Password=importdb");

    public DatabaseTests()
    {
        conn.Open();
        // All tests share one database, so clearing both tables keeps one test's rows out of the
        // next test's results.
        ImportDataBase.ExecQuery("DELETE FROM HS_HoSoHocSinh", conn);
        ImportDataBase.ExecQuery("DELETE FROM HS_KiemTraDuLieu", conn);
    }

    public void Dispose() { conn.Dispose(); }

    private void Imported(params string[][] rows)
    {
        DataSet ds = new DataSet();
        DataTable dt = ds.Tables.Add("HS_KiemTraDuLieu");
        dt.Columns.Add("FK_TruongID");
        dt.Columns.Add("FK_NamHocID");
        dt.Columns.Add("FK_HocKyID");
        // Each string[] is one row in column order: school, year, term.
        foreach (string[] row in rows)
            dt.Rows.Add(row);
        ImportDataBase.InsertTableIntoDatabase("HS_KiemTraDuLieu", ds, conn);
    }

    private string[] ImportedRows()
    {
        // The ORDER BY fixes the row order, so the result can be compared to an expected array.
        return ImportDataBase.GetTable(conn, "SELECT FK_TruongID, FK_NamHocID, FK_HocKyID FROM HS_KiemTraDuLieu ORDER BY FK_TruongID, FK_HocKyID")
            .Rows.Cast<DataRow>().Select(r => r[0] + "/" + r[1] + "/" + r[2]).ToArray();
    }

    [Fact]
    public void InsertTableIntoDatabase_InsertsEveryRow()
    {
        Imported(new[] { "T1", "2024", "HK1" }, new[] { "T2", "2024", "HK2" });

        Assert.Equal(new[] { "T1/2024/HK1", "T2/2024/HK2" }, ImportedRows());
    }

    [Fact]
    public void ExecQuery_RunsTheCommand()
    {
        Imported(new[] { "T1", "2024", "HK1" }, new[] { "T2", "2024", "HK2" });

        ImportDataBase.ExecQuery("DELETE FROM HS_KiemTraDuLieu", conn);

        Assert.Empty(ImportedRows());
    }

    [Fact]
    public void UpdateHoSoHocSinh_InsertsNewProfilesAndUpdatesExistingOnes()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("FK_TruongID");
        dt.Columns.Add("HocSinhID");
        dt.Columns.Add("HoTen");
        dt.Columns.Add("NgaySinh", typeof(DateTime));
        dt.Rows.Add("T1", "HS1", "Lê Văn A", new DateTime(2010, 5, 1, 0, 0, 0, DateTimeKind.Utc));
        dt.Rows.Add("T1", "HS2", "Trần Thị B", new DateTime(2011, 6, 2, 0, 0, 0, DateTimeKind.Utc));
        // The first call inserts both students because HS_HoSoHocSinh is empty.
        ImportDataBase.UpdateHoSoHocSinh("HK1", "2024", dt, conn);

        dt.Rows[1]["HoTen"] = "Trần Thị C";
        // HS1 under school T2 must become a third row, so a profile matches on school and student
        // together. Its DBNull date is stored as NULL and comes back empty.
        dt.Rows.Add("T2", "HS1", "Phạm D", DBNull.Value);
        ImportDataBase.UpdateHoSoHocSinh("HK1", "2024", dt, conn);

        DataTable saved = ImportDataBase.GetTable(conn, "SELECT FK_TruongID, HocSinhID, HoTen, NgaySinh FROM HS_HoSoHocSinh ORDER BY FK_TruongID, HocSinhID");
        Assert.Equal(new[] { "T1/HS1/Lê Văn A/2010-05-01", "T1/HS2/Trần Thị C/2011-06-02", "T2/HS1/Phạm D/" },
            saved.Rows.Cast<DataRow>().Select(r => r[0] + "/" + r[1] + "/" + r[2] + "/" + (r[3] is DateTime d ? d.ToString("yyyy-MM-dd") : "")));
    }

    [Fact]
    public void GetTableAndFillTableToDataSet_ReadTheRows()
    {
        // The rows are seeded out of order, so the sorted result shows that the query's ORDER BY
        // was applied.
        Imported(new[] { "T2", "2024", "HK2" }, new[] { "T1", "2024", "HK1" });
        DataSet ds = new DataSet();

        // FillTableToDataSet puts the rows into a DataSet table named "Truong".
        ImportDataBase.FillTableToDataSet(conn, "SELECT FK_TruongID FROM HS_KiemTraDuLieu ORDER BY FK_TruongID", "Truong", ds);

        Assert.Equal(new object[] { "T1", "T2" }, ds.Tables["Truong"].Rows.Cast<DataRow>().Select(r => r[0]));
        // Reading must leave the log rows unchanged.
        Assert.Equal(new[] { "T1/2024/HK1", "T2/2024/HK2" }, ImportedRows());
    }

    [Fact]
    public void ClearImportedData_DeletesOnlyThatSchoolTermAndYear()
    {
        Imported(new[] { "T1", "2024", "HK1" }, new[] { "T1", "2024", "HK2" }, new[] { "T2", "2024", "HK1" });

        // The arguments go school, term, year, while the log columns go school, year, term.
        ImportDataBase.ClearImportedData(conn, "T1", "HK1", "2024");

        Assert.Equal(new[] { "T1/2024/HK2", "T2/2024/HK1" }, ImportedRows());
    }

    [Fact]
    public void CheckImportedData_TellsWhetherThatTermWasImported()
    {
        Imported(new[] { "T1", "2024", "HK1" });

        Assert.True(ImportDataBase.CheckImportedData(conn, "T1", "HK1", "2024"));
        Assert.False(ImportDataBase.CheckImportedData(conn, "T1", "HK2", "2024"));
        // Swapping term and year gives false, so the order of the arguments matters.
        Assert.False(ImportDataBase.CheckImportedData(conn, "T1", "2024", "HK1"));
    }
}
