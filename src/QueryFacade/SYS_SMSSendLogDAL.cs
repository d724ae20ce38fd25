/*
 * Reads and writes rows of the SYS_SMSSendLog table through the DataAccess helper, with one
 * SqlCommand per method built from appended SQL text and typed parameters. Insert writes the
 * request columns and hands the new identity back on the model. Update later fills in the response
 * columns of that row by ID. GetModel, GetDataSet and GetDataSetByPage read rows back, and
 * GetModel maps its single row through FillDetailWithReader.
 */
using System;
using System.Data;
using com.alrato.zalrilor.FrameWork;
using System.Data.SqlClient;
using System.Text;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
    public class SYS_SMSSendLogDAL
    {
        public SYS_SMSSendLogDAL() { }

        /// <summary>
        /// Adds a log row from the request fields and writes the new identity into model.ID.
        /// Returns true when at least one row was inserted.
        /// </summary>
        public bool Insert(SYS_SMSSendLog model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into SYS_SMSSendLog(");
            strSql.Append("RequestSerialNo,TradeType,Data,LocalIP,DateTime)");
            strSql.Append(" values (");
            strSql.Append("@RequestSerialNo,@TradeType,@Data,@LocalIP,@DateTime)");
            // Runs in the same batch as the insert, so @@IDENTITY is the value generated by that
            // insert, and it is returned through the output parameter @ID.
            strSql.Append(";select @ID = @@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@RequestSerialNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@RequestSerialNo"].Value = model.RequestSerialNo;
            cmd.Parameters.Add("@TradeType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@TradeType"].Value = model.TradeType;
            cmd.Parameters.Add("@Data", SqlDbType.Text);
            cmd.Parameters["@Data"].Value = model.Data;
            cmd.Parameters.Add("@LocalIP", SqlDbType.VarChar, 20);
            cmd.Parameters["@LocalIP"].Value = model.LocalIP;
            cmd.Parameters.Add("@DateTime", SqlDbType.DateTime);
            cmd.Parameters["@DateTime"].Value = model.DateTime;


            DataAccess da = new DataAccess();
            int rowsAffected = da.ExecuteNonQuery(cmd);
            // Output parameter values are only filled in after the command has run, so this read
            // has to come after ExecuteNonQuery.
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
        /// Writes only the response columns (ResponseData, ReturnTime, ResultCode, ResultMessage)
        /// of the row whose ID is model.ID. The request columns are left unchanged. Returns false
        /// when no row has that ID.
        /// </summary>
        public bool Update(SYS_SMSSendLog model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update SYS_SMSSendLog set ");
            strSql.Append("ResponseData=@ResponseData,");
            strSql.Append("ReturnTime=@ReturnTime,");
            strSql.Append("ResultCode=@ResultCode,");
            strSql.Append("ResultMessage=@ResultMessage");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ResponseData", SqlDbType.Text);
            cmd.Parameters["@ResponseData"].Value = model.ResponseData;
            cmd.Parameters.Add("@ReturnTime", SqlDbType.DateTime);
            cmd.Parameters["@ReturnTime"].Value = model.ReturnTime;
            cmd.Parameters.Add("@ResultCode", SqlDbType.VarChar, 50);
            cmd.Parameters["@ResultCode"].Value = model.ResultCode;
            cmd.Parameters.Add("@ResultMessage", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;

            DataAccess da = new DataAccess();
            int rowsAffected = da.ExecuteNonQuery(cmd);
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
        /// Returns the row with this ID as a model, or null when no row matches. The finally block
        /// calls DisConnect on both the early return and the fall-through.
        /// </summary>
        public SYS_SMSSendLog GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 ID,RequestSerialNo,TradeType,Data,ResponseData,LocalIP,DateTime,ReturnTime,ResultCode,ResultMessage from SYS_SMSSendLog ");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Value = ID;

            DataAccess da = new DataAccess();
            SqlDataReader reader;
            try
            {
                reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }
            return null;
        }

        /// <summary>
        /// Expects the reader to be positioned on a row that contains every column named below. A
        /// column holding NULL is skipped, so that property keeps the default value given by the
        /// new model.
        /// </summary>
        public SYS_SMSSendLog FillDetailWithReader(SqlDataReader reader)
        {
            SYS_SMSSendLog model = new SYS_SMSSendLog();
		     
			if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
			if (reader["RequestSerialNo"] != DBNull.Value) model.RequestSerialNo = (string)reader["RequestSerialNo"];
			// TradeType is a tinyint column and is read back as a byte, so a direct (int) unboxing
			// cast would throw. Going through ToString and int.Parse avoids that.
			if (reader["TradeType"] != DBNull.Value) model.TradeType = int.Parse(reader["TradeType"].ToString());
			if (reader["Data"] != DBNull.Value) model.Data = (string)reader["Data"];
			if (reader["ResponseData"] != DBNull.Value) model.ResponseData = (string)reader["ResponseData"];
			if (reader["LocalIP"] != DBNull.Value) model.LocalIP = (string)reader["LocalIP"];
			if (reader["DateTime"] != DBNull.Value) model.DateTime = (DateTime)reader["DateTime"];
			if (reader["ReturnTime"] != DBNull.Value) model.ReturnTime = (DateTime)reader["ReturnTime"];
			if (reader["ResultCode"] != DBNull.Value) model.ResultCode = (string)reader["ResultCode"];
			if (reader["ResultMessage"] != DBNull.Value) model.ResultMessage = (string)reader["ResultMessage"];

            return model;
        }

        /// <summary>
        /// Always returns a DataSet, never null. When no row has this ID, its table is empty.
        /// </summary>
        public DataSet GetDataSet(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,RequestSerialNo,TradeType,Data,ResponseData,LocalIP,DateTime,ReturnTime,ResultCode,ResultMessage from SYS_SMSSendLog ");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Value = ID;

            DataAccess da = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                da.FillDataSet(cmd, ds);
            }
            finally
            {
                da.DisConnect();
            }
            return ds;
        }

        public DataSet GetDataSetByPage(int pageIndex, int pageSize, string ordercol, string ordertype, string strCondition, string strAddField, out int recordcount)
        {
            int pageMin = (pageIndex * pageSize) + 1;
            int pageMax = (pageIndex * pageSize) + pageSize;
            recordcount = 0;

            StringBuilder strSql = new StringBuilder();
            // strCondition is appended after "WHERE 1 = 1", so it must be empty or begin with "
            // and ...". strAddField goes before row_number, so if it is not empty it must end with
            // a comma. ordercol and ordertype are pasted in as SQL text. The result also carries
            // the extra rowno column.
            strSql.AppendFormat("select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM SYS_SMSSendLog WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;", ordercol, ordertype, strCondition, strAddField);
            // Uses the same condition as the page query, so the total describes the filtered set
            // and not the whole table.
            strSql.AppendFormat("select count(0) FROM SYS_SMSSendLog WHERE 1 = 1 {0}", strCondition);
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Min", SqlDbType.Int);
            cmd.Parameters["@Min"].Value = pageMin;
            cmd.Parameters.Add("@Max", SqlDbType.Int);
            cmd.Parameters["@Max"].Value = pageMax;

            DataAccess da = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                da.FillDataSet(cmd, ds);
                // Table 0 holds the page rows and table 1 holds the single count value from the
                // second statement. recordcount stays 0 if that value does not parse.
                int.TryParse(ds.Tables[1].Rows[0][0].ToString(), out recordcount);
            }
            finally
            {
                da.DisConnect();
            }
            return ds;
        }
    }
}
