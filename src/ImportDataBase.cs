using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;


namespace sql
{
    public static class ImportDataBase
    {
        public static CultureInfo cultureFrench = new CultureInfo("fr-FR");

        /// <summary>
        /// This Function will exec a non-query command.
        /// </summary>
        /// <param name="strCommand">Is the command string</param>
        /// <param name="sqlConn">Is the connection</param>
        public static void ExecQuery(string strCommand, SqlConnection sqlConn)
        {
            SqlCommand myCommand = new SqlCommand(strCommand, sqlConn);

            myCommand.ExecuteNonQuery();
        }
        public static void UpdateHoSoHocSinh(string strHocKy, string strNamHoc, DataTable dtHoSoHS, SqlConnection sqlConn)
        {
            for (int i = 0; i < dtHoSoHS.Rows.Count; i++)
            {
                String cmd = "";
                  // FK_TruongID and HocSinhID together identify a profile. If a row matches, it is
                  // updated; if not, it is inserted. The check and the write are two separate
                  // commands, so a row added in between by another session can still end up
                  // duplicated. strHocKy and strNamHoc are not used in this method.
                  if (GetTable(sqlConn, "SELECT HocSinhID FROM HS_HoSoHocSinh WHERE FK_TruongID = '" + EscapeSql(dtHoSoHS.Rows[i]["FK_TruongID"].ToString()) + "' AND HocSinhID = '" + EscapeSql(dtHoSoHS.Rows[i]["HocSinhID"].ToString()) + "'").Rows.Count > 0)
                  {
                      
                      cmd = "UPDATE HS_HoSoHocSinh SET ";
                     
                      for (int j = 0; j < dtHoSoHS.Columns.Count; j++)
                      {
                          // Every column of the DataTable goes into the SET list, including the
                          // two key columns. Each column name has to exist in HS_HoSoHocSinh, or
                          // the statement fails.
                          if (j == 0)
                              cmd = cmd + QuoteName(dtHoSoHS.Columns[j].ColumnName) + " = " + ConvertVS2SQLType(dtHoSoHS.Rows[i][j]);
                          else
                              cmd = cmd + ", " + QuoteName(dtHoSoHS.Columns[j].ColumnName) + " = " + ConvertVS2SQLType(dtHoSoHS.Rows[i][j]);
                      }
                      cmd = cmd + " WHERE FK_TruongID = '" + EscapeSql(dtHoSoHS.Rows[i]["FK_TruongID"].ToString()) + "' AND HocSinhID = '" + EscapeSql(dtHoSoHS.Rows[i]["HocSinhID"].ToString()) + "'";

                      ExecQuery(cmd, sqlConn);
                  }
                  else
                  {
                      cmd = "INSERT INTO HS_HoSoHocSinh (";

                      for (int j = 0; j < dtHoSoHS.Columns.Count; j++)
                      {
                          if (j == 0)
                              cmd += QuoteName(dtHoSoHS.Columns[j].ColumnName);
                          else
                              cmd = cmd + "," + QuoteName(dtHoSoHS.Columns[j].ColumnName);
                      }

                      cmd += ") VALUES (";

                      for (int j = 0; j < dtHoSoHS.Columns.Count; j++)
                      {
                          if (j == 0)
                              cmd += ConvertVS2SQLType(dtHoSoHS.Rows[i][j]);
                          else
                              cmd = cmd + "," + ConvertVS2SQLType(dtHoSoHS.Rows[i][j]);
                      }

                      cmd += ")";

                      ExecQuery(cmd, sqlConn);
                  }
            }
        }
                
        public static void InsertTableIntoDatabase(string TableName, DataSet ds, SqlConnection sqlConn)
        {
            // ds.Tables[TableName] returns null for an unknown name, and the loop below then
            // throws.
            DataTable dt = ds.Tables[TableName];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column names come from the DataTable and must match the target table, because
                // each row is inserted as its own statement. A failure partway through leaves the
                // earlier rows in place, since no transaction wraps them.
                string cmd = "INSERT INTO " + QuoteName(TableName) + "(";

                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    if (k == 0)
                        cmd += QuoteName(dt.Columns[k].ColumnName);
                    else
                        cmd = cmd + "," + QuoteName(dt.Columns[k].ColumnName);
                }

                cmd += ") VALUES (";

                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    if (k == 0)
                        cmd += ConvertVS2SQLType(dt.Rows[i][k]);
                    else
                        cmd = cmd + "," + ConvertVS2SQLType(dt.Rows[i][k]);
                }

                cmd += ")";

                ExecQuery(cmd, sqlConn);
            }// end for
        }

        /// <summary>
        /// This function convert a vs variable to a query string
        /// </summary>
        /// <param name="eValue">Object variable</param>
        /// <returns>String variable</returns>
        public static string ConvertVS2SQLType(Object eValue)
        {

            // A null eValue throws here, because GetType is called on it. DBNull and any other
            // type that is not listed fall through to the final branch and are written as NULL.
            if (eValue.GetType() == System.Type.GetType("System.String"))
            {
                // The N prefix keeps Unicode characters such as Vietnamese diacritics. Doubling
                // single quotes stops a value from ending the literal early, so O'Brien becomes
                // N'O''Brien'.
                return "N'" + ((String)eValue).Replace("'", "''") + "'";
            }

            else if (eValue.GetType() == System.Type.GetType("System.Double"))
            {
                // The invariant culture keeps the decimal point, so 2.5 stays "2.5" under any
                // current culture and SQL Server reads one value.
                return System.Convert.ToString((Double)eValue, CultureInfo.InvariantCulture);
            }

            else if (eValue.GetType() == System.Type.GetType("System.Int16"))
            {
                return System.Convert.ToString((Int16)eValue);
            }

            else if (eValue.GetType() == System.Type.GetType("System.Int32"))
            {
                return System.Convert.ToString((Int32)eValue);
            }

            else if (eValue.GetType() == System.Type.GetType("System.Int64"))
            {
                return System.Convert.ToString((Int64)eValue);
            }

            else if (eValue.GetType() == System.Type.GetType("System.Boolean"))
            {
                // This produces 'True' or 'False'. SQL Server accepts both strings when converting
                // to a bit column.
                return "'" + System.Convert.ToString((Boolean)eValue) + "'";
            }

            else if (eValue.GetType() == System.Type.GetType("System.DateTime"))
            {
                // DateTime values are shifted from local time into SE Asia Standard Time before
                // formatting, so a local 23:30 can come out as the next day's date. Only the date
                // part survives as yyyyMMdd, for example '20240105', and this form reads the same
                // whatever the server's language setting is.
                return "'" + TimeZoneInfo.ConvertTimeBySystemTimeZoneId((DateTime)eValue, "SE Asia Standard Time").ToString("yyyyMMdd") + "'";
            }

            else if (eValue.GetType() == System.Type.GetType("System.Decimal") || eValue.GetType() == System.Type.GetType("System.Single") || eValue.GetType() == System.Type.GetType("System.Byte"))
            {
                return System.Convert.ToString(eValue, CultureInfo.InvariantCulture);
            }

            else if (eValue.GetType() == System.Type.GetType("System.Guid"))
            {
                return "'" + System.Convert.ToString(eValue) + "'";
            }

            else
            {
                return "NULL";
            }

        }

        private static string EscapeSql(string value)
        {
            // A null value becomes an empty string, so it matches the key '' and not NULL.
            return value == null ? "" : value.Replace("'", "''");
        }

        private static string QuoteName(string name)
        {
            // Closing brackets are doubled so that a name like a]b stays a single identifier,
            // written as [a]]b].
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// This function will query data from database to a dataset
        /// </summary>
        /// <param name="sqlConn">Connection</param>
        /// <param name="strSelect">Select string</param>
        /// <param name="strTableName">Table name</param>
        /// <param name="ds">Dataset</param>
        public static void FillTableToDataSet(SqlConnection sqlConn, String strSelect, String strTableName, DataSet ds)
        {
            SqlDataAdapter dtAdapter = new SqlDataAdapter(strSelect, sqlConn);

            dtAdapter.Fill(ds, strTableName);
        }

        public static DataTable GetTable(SqlConnection sqlConn, String strSelect)
        {
            DataTable dt = new DataTable();

            SqlDataAdapter dtAdapter = new SqlDataAdapter(strSelect, sqlConn);

            dtAdapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// This function call store procedure 
        /// </summary>
        /// <param name="sqlConn">SQL connection</param>
        /// <param name="truongid">School ID</param>
        /// <param name="hockyid">Semester ID</param>
        /// <param name="namhocid">School year ID</param>
        public static void ClearImportedData(SqlConnection sqlConn, string truongid, string hockyid, string namhocid)
        {
            // All the SqlCommand methods here expect sqlConn to be open already. None of them
            // opens or closes it.
            SqlCommand myCommand = new SqlCommand("sp_Delete_Exist_Data", sqlConn);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add("@fk_truongid", SqlDbType.VarChar).Value = truongid;
            myCommand.Parameters.Add("@fk_hockyid", SqlDbType.VarChar).Value = hockyid;
            myCommand.Parameters.Add("@fk_namhocid", SqlDbType.VarChar).Value = namhocid;
            myCommand.ExecuteNonQuery();

        }

        /// <summary>
        /// This function check data was imported or not
        /// </summary>
        /// <param name="sqlConn">SQL connection</param>
        /// <param name="truongid">School ID</param>
        /// <param name="hockyid">Semester ID</param>
        /// <param name="namhocid">School year ID</param>
        /// <returns>Is it imported or not</returns>
        public static bool CheckImportedData(SqlConnection sqlConn, string truongid, string hockyid, string namhocid)
        {
            DataTable dt = GetTable(sqlConn, "SELECT * FROM HS_KiemTraDuLieu WHERE FK_TruongID = '" + EscapeSql(truongid) + "' AND FK_NamHocID = '" + EscapeSql(namhocid) + "' AND FK_HocKyID = '" + EscapeSql(hockyid) + "'");

            // The row contents are never read; the method only reports whether at least one row
            // matches the school, year and term.
            if (dt.Rows.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Removing FK_DanTocID, NhapThangNam, NhapNam or IsDelete throws ArgumentException if that
        /// column is missing, so the table must contain all four. The columns in optionalColumns are removed
        /// only when they are present.
        /// </summary>
        public static void Datatable(DataTable dt)
        {
            string[] optionalColumns = { "FK_LuaHocSinhID", "FK_ChucVuLopID", "FK_ChucVuDoanTheID",
                               "FK_MonHocNghePhoThongID", "FK_ChungChiNgheDaCoID",              
                               "FK_NgoaiNguID", "FK_NgoaiNguThu2ID", "FK_HocLucID",
                               "FK_HocSinhID","FK_NamHocID","FK_HocKyID",
                               "HocLuc","HanhKiem","FK_HanhKiemID","isLocked","FK_TinhTrangID",
                               "FK_NguonTuyenID"
                };
            dt.Columns.Remove("FK_DanTocID");
            dt.Columns.Remove("NhapThangNam");
            dt.Columns.Remove("NhapNam");
            dt.Columns.Remove("IsDelete");
            foreach (string name in optionalColumns)
            {
                if (dt.Columns[name] != null)
                    dt.Columns.Remove(name);
            }
        }
    }
}
