/*
 * Stores and reads daily step records in DD_Members_StepLog. Each record holds a mobile number, a
 * step count, CCERS and CarbonCurrency amounts and an account date. Writes bind entity fields as
 * parameters and let the server stamp CreateTime with getdate(). Reads either map rows through
 * FillDetailWithReader or return DataSets. Two report queries left-join the log onto the rows of
 * fn_GetDays, so every day that function yields appears, with 0 where the given mobile number has
 * no record. Each method creates its own DataAccess, and the reading methods release it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;
using com.alrato.zalrilor.FrameWork;
using System.Data.SqlClient;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
    public class DD_Members_StepLogDAL
    {
        public DD_Members_StepLogDAL()
        {
        }

        public bool Insert(DD_Members_StepLog model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DD_Members_StepLog(");
            strSql.Append("PhoneCode,MobileNo,StepCount,CCERS,CarbonCurrency,AccountDate,CreateTime)");
            strSql.Append(" values (");
            strSql.Append("@PhoneCode,@MobileNo,@StepCount,@CCERS,@CarbonCurrency,@AccountDate,getdate())");
            strSql.Append(";select @ID = @@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@PhoneCode", SqlDbType.VarChar, 500);
            cmd.Parameters["@PhoneCode"].Value = model.PhoneCode;
            cmd.Parameters.Add("@MobileNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@MobileNo"].Value = model.MobileNo;
            cmd.Parameters.Add("@StepCount", SqlDbType.Int, 4);
            cmd.Parameters["@StepCount"].Value = model.StepCount;
            cmd.Parameters.Add("@CCERS", SqlDbType.Decimal, 9);
            cmd.Parameters["@CCERS"].Value = model.CCERS;
            cmd.Parameters.Add("@CarbonCurrency", SqlDbType.Decimal, 9);
            cmd.Parameters["@CarbonCurrency"].Value = model.CarbonCurrency;
            // AccountDate is bound as SqlDbType.Date, so any time-of-day part of model.AccountDate
            // is dropped.
            cmd.Parameters.Add("@AccountDate", SqlDbType.Date);
            cmd.Parameters["@AccountDate"].Value = model.AccountDate;
            DataAccess access = new DataAccess();
            int rowsAffected = access.ExecuteNonQuery(cmd);
            model.ID = (int)cmd.Parameters["@ID"].Value;

            if (rowsAffected > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rewrites every data column of the row with model.ID and also resets CreateTime to the
        /// current server time. After an update, CreateTime therefore reflects the last write
        /// rather than the original insert. Returns false when no row has that ID.
        /// </summary>
        public bool Update(DD_Members_StepLog model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DD_Members_StepLog set ");
            strSql.Append("PhoneCode=@PhoneCode,");
            strSql.Append("MobileNo=@MobileNo,");
            strSql.Append("StepCount=@StepCount,");
            strSql.Append("CCERS=@CCERS,");
            strSql.Append("CarbonCurrency=@CarbonCurrency,");
            strSql.Append("AccountDate=@AccountDate,");
            strSql.Append("CreateTime=getdate()");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@PhoneCode", SqlDbType.VarChar, 500);
            cmd.Parameters["@PhoneCode"].Value = model.PhoneCode;
            cmd.Parameters.Add("@MobileNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@MobileNo"].Value = model.MobileNo;
            cmd.Parameters.Add("@StepCount", SqlDbType.Int, 4);
            cmd.Parameters["@StepCount"].Value = model.StepCount;
            cmd.Parameters.Add("@CCERS", SqlDbType.Decimal, 9);
            cmd.Parameters["@CCERS"].Value = model.CCERS;
            cmd.Parameters.Add("@CarbonCurrency", SqlDbType.Decimal, 9);
            cmd.Parameters["@CarbonCurrency"].Value = model.CarbonCurrency;
            cmd.Parameters.Add("@AccountDate", SqlDbType.Date);
            cmd.Parameters["@AccountDate"].Value = model.AccountDate;
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;
            DataAccess access = new DataAccess();
            int rowsAffected = access.ExecuteNonQuery(cmd);
            if (rowsAffected > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Finds the record for one mobile number on one account date and returns null when none
        /// exists. TOP 1 has no ORDER BY, so if several rows share the same mobile and date only
        /// one is returned, and which one is not fixed.
        /// </summary>
        public DD_Members_StepLog GetModel(string mobileNo, string accountDate)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 * from DD_Members_StepLog ");
            strSql.Append(" where AccountDate=@AccountDate");
            strSql.Append(" and MobileNo=@MobileNo");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@MobileNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@MobileNo"].Value = mobileNo;
            cmd.Parameters.Add("@AccountDate", SqlDbType.Date);
            // accountDate arrives as a string and is converted to the Date parameter type when the
            // command runs. It must therefore be text that this conversion accepts as a date.
            cmd.Parameters["@AccountDate"].Value = accountDate;
            DataAccess access = new DataAccess();
            try
            {
                SqlDataReader reader = access.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return FillDetailWithReader(reader);
                }
            }
            finally
            {
                access.DisConnect();
            }

            return null;
        }

        /// <summary>
        /// Loads every log row, highest ID first. An empty table gives an empty list, never null.
        /// </summary>
        public List<DD_Members_StepLog> GetList()
        {
            List<DD_Members_StepLog> list = new List<DD_Members_StepLog>();
            string strSql = "SELECT * FROM DD_Members_StepLog order by id desc";
            SqlCommand cmd = new SqlCommand(strSql);
            DataAccess access = new DataAccess();
            try
            {
                SqlDataReader reader = access.ExecuteReader(cmd);
                while (reader.Read())
                {
                    // Each row is mapped while the reader is still open, before DisConnect runs in
                    // the finally block.
                    list.Add(FillDetailWithReader(reader));
                }
            }
            finally
            {
                access.DisConnect();
            }
            return list;

        }
        /// <summary>
        /// Maps the current reader row to an entity and leaves properties at their defaults for
        /// NULL columns. The query must return all eight columns under these names, as the SELECT *
        /// queries in this class do.
        /// </summary>
        public DD_Members_StepLog FillDetailWithReader(SqlDataReader reader)
        {
            DD_Members_StepLog model = new DD_Members_StepLog();
            if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
            if (reader["PhoneCode"] != DBNull.Value) model.PhoneCode = (string)reader["PhoneCode"];
            if (reader["MobileNo"] != DBNull.Value) model.MobileNo = (string)reader["MobileNo"];
            if (reader["StepCount"] != DBNull.Value) model.StepCount = (int)reader["StepCount"];
            if (reader["CCERS"] != DBNull.Value) model.CCERS = (decimal)reader["CCERS"];
            if (reader["CarbonCurrency"] != DBNull.Value) model.CarbonCurrency = (decimal)reader["CarbonCurrency"];
            if (reader["AccountDate"] != DBNull.Value) model.AccountDate = (DateTime)reader["AccountDate"];
            if (reader["CreateTime"] != DBNull.Value) model.CreateTime = (DateTime)reader["CreateTime"];
            return model;
        }

        /// <summary>
        /// Returns the record with the given ID as a DataSet. An unknown ID gives an empty table
        /// rather than null.
        /// </summary>
        public DataSet GetDataSet(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,PhoneCode,MobileNo,StepCount,CCERS,CarbonCurrency,AccountDate,CreateTime from DD_Members_StepLog ");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Value = ID;
            DataAccess access = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                access.FillDataSet(cmd, ds);
            }
            finally
            {
                access.DisConnect();
            }

            return ds;
        }

        /// <summary>
        /// Returns two result sets for one mobile number. The first has a row per fn_GetDays day,
        /// between one month before now and now, with that day's CarbonCurrency or 0. The second is
        /// the sum of CarbonCurrency over all of that number's records, which is returned through
        /// recordcount.
        /// </summary>
        public DataSet GetCarbonCurrencyByPage(string mobileNo, out decimal recordcount)
        {
            recordcount = 0;
            StringBuilder strSql = new StringBuilder();
            // The MobileNo filter sits in the ON clause rather than in a WHERE. Days without a
            // matching log row therefore keep their row with a NULL CarbonCurrency, which isnull
            // turns into 0. Moving the filter to WHERE would drop those days.
            strSql.AppendFormat(@"select days,isnull(CarbonCurrency,0) carbon from fn_GetDays(dateadd(MONTH,-1,GETDATE()),getdate()) d left join DD_Members_StepLog s on d.days=s.AccountDate and s.MobileNo=@MobileNo;");
            strSql.AppendFormat("select sum(CarbonCurrency) FROM DD_Members_StepLog WHERE MobileNo = @MobileNo");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@MobileNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@MobileNo"].Value = mobileNo;
            DataAccess access = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                access.FillDataSet(cmd, ds);
                // When the number has no records, SUM returns NULL and its text does not parse, so
                // recordcount stays 0.
                decimal.TryParse(ds.Tables[1].Rows[0][0].ToString(), out recordcount);
            }
            finally
            {
                access.DisConnect();
            }

            return ds;
        }
        /// <summary>
        /// Uses the same left join as the monthly query but also returns StepCount, again as 0 for
        /// days with no record. Both bounds passed to fn_GetDays are the current time, because
        /// adding 0 months leaves GETDATE() unchanged.
        /// </summary>
        public DataTable GetCarbonCurrencyToday(string mobileNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat(@"select days,isnull(CarbonCurrency,0) carbon,isnull(StepCount,0) step from fn_GetDays(dateadd(MONTH,0,GETDATE()),getdate()) d left join DD_Members_StepLog s on d.days=s.AccountDate and s.MobileNo=@MobileNo;");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@MobileNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@MobileNo"].Value = mobileNo;
            DataAccess access = new DataAccess();
            DataTable dt = new DataTable();
            try
            {
                // The single result set is loaded into a DataTable rather than a DataSet, so
                // callers get its rows directly.
                access.FillDataSet(cmd, dt);
            }
            finally
            {
                access.DisConnect();
            }

            return dt;
        }



    }
}
