/*
 * Reads and writes rows of the DD_Members table (ID, Mobile, LastUpdateTime, Status) on SQL Server
 * through parameterised SqlCommand objects. Each method builds its SQL text, binds the parameters,
 * creates a new DataAccess and runs the command through it. The read methods release the
 * connection in a finally block. Insert and Update take a DD_Members entity, and GetModel maps a
 * single row back through FillDetailWithReader. The DataSet methods return raw tables, and
 * GetDataSetByPage also reports the filtered total row count through an out parameter.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;
using com.alrato.zalrilor.FrameWork;
using System.Data.SqlClient;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
    /// <summary>
    /// Holds no fields, so an instance carries no state between calls.
    /// </summary>
    public class DD_MembersDAL
    {
        public DD_MembersDAL()
        {
        }

        public bool Insert(DD_Members model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DD_Members(");
            strSql.Append("Mobile,LastUpdateTime,Status)");
            strSql.Append(" values (");
            strSql.Append("@Mobile,@LastUpdateTime,@Status)");
            strSql.Append(";select @ID = @@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@Mobile", SqlDbType.VarChar, 50);
            cmd.Parameters["@Mobile"].Value = model.Mobile;
            cmd.Parameters.Add("@LastUpdateTime", SqlDbType.DateTime);
            cmd.Parameters["@LastUpdateTime"].Value = model.LastUpdateTime;
            cmd.Parameters.Add("@Status", SqlDbType.Int, 4);
            cmd.Parameters["@Status"].Value = model.Status;
            DataAccess access = new DataAccess();
            int rowsAffected = access.ExecuteNonQuery(cmd);
            // The output value exists only after ExecuteNonQuery has run the whole batch, so it
            // can't be read any earlier.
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
        /// Overwrites Mobile, LastUpdateTime and Status of the row whose ID matches model.ID.
        /// Returns false when no row has that ID, because rowsAffected is then 0.
        /// </summary>
        public bool Update(DD_Members model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DD_Members set ");
            strSql.Append("Mobile=@Mobile,");
            strSql.Append("LastUpdateTime=@LastUpdateTime,");
            strSql.Append("Status=@Status");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Mobile", SqlDbType.VarChar, 50);
            cmd.Parameters["@Mobile"].Value = model.Mobile;
            cmd.Parameters.Add("@LastUpdateTime", SqlDbType.DateTime);
            cmd.Parameters["@LastUpdateTime"].Value = model.LastUpdateTime;
            cmd.Parameters.Add("@Status", SqlDbType.Int, 4);
            cmd.Parameters["@Status"].Value = model.Status;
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
        /// Looks up one member by primary key and returns null when no row matches.
        /// </summary>
        public DD_Members GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 ID,Mobile,LastUpdateTime,Status from DD_Members ");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Value = ID;
            DataAccess access = new DataAccess();
            try
            {
                // The row is mapped inside the try, so the mapping finishes before DisConnect runs
                // in the finally block. The finally block also runs on the early return.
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
        /// Copies each column of the current reader row onto a new entity. NULL columns are
        /// skipped, so those properties keep their defaults. The reader must be positioned on a row
        /// and must expose all four column names.
        /// </summary>
        public DD_Members FillDetailWithReader(SqlDataReader reader)
        {
            DD_Members model = new DD_Members();
            if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
            if (reader["Mobile"] != DBNull.Value) model.Mobile = (string)reader["Mobile"];
            if (reader["LastUpdateTime"] != DBNull.Value) model.LastUpdateTime = (DateTime)reader["LastUpdateTime"];
            // Status is unboxed straight to the enum, which relies on the column arriving as the
            // enum's underlying integer type.
            if (reader["Status"] != DBNull.Value) model.Status = (EnumCommonStatus)reader["Status"];
            return model;
        }

        /// <summary>
        /// Runs the same lookup as GetModel but returns the result as a DataSet. An unknown ID
        /// gives a table with no rows rather than null.
        /// </summary>
        public DataSet GetDataSet(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,Mobile,LastUpdateTime,Status from DD_Members ");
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
        /// 根据条件分页查询数据
        /// </summary>
        public DataSet GetDataSetByPage(int pageIndex, int pageSize, string ordercol, string ordertype, string strCondition, string strAddField, out int recordcount)
        {
            // pageIndex counts from 0. With pageIndex 2 and pageSize 10, minRow is 21 and maxRow
            // is 30. pageIndex 0 gives rows 1 to 10, matching row_number, which numbers from 1.
            int minRow = pageIndex * pageSize + 1;
            int maxRow = pageIndex * pageSize + pageSize;
            recordcount = 0;
            StringBuilder strSql = new StringBuilder();
            // The batch returns two tables. The first is the requested page, numbered by
            // row_number over ordercol and ordertype and filtered by strCondition. The second is
            // the total count under the same condition. strCondition follows "WHERE 1 = 1", so a
            // non-empty value must begin with AND. strAddField sits before row_number, so a
            // non-empty value must end with a comma.
            strSql.AppendFormat("select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM DD_Members WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;", ordercol, ordertype, strCondition, strAddField);
            strSql.AppendFormat("select count(0) FROM DD_Members WHERE 1 = 1 {0}", strCondition);
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Min", SqlDbType.Int);

            cmd.Parameters["@Min"].Value = minRow;
            cmd.Parameters.Add("@Max", SqlDbType.Int);

            cmd.Parameters["@Max"].Value = maxRow;
            DataAccess access = new DataAccess();
            DataSet ds = new DataSet();

            try
            {
                access.FillDataSet(cmd, ds);
                // Tables[1] holds the count result. If its text does not parse as an int,
                // recordcount stays 0.
                int.TryParse(ds.Tables[1].Rows[0][0].ToString(), out recordcount);
            }
            finally
            {
                access.DisConnect();
            }

            return ds;
        }



    }
}
