/*
 * Keeps records in LANVAREX_API_StaticConfig. Each row holds an API input, a target, a result
 * message and code, a send time and a status. Insert and Update write the data fields from an
 * entity, while UpdateResult writes only the outcome fields and stamps SendTime from the server
 * clock. Single rows and the status=1 list are mapped through FillDetailWithReader, which also
 * reads Api_Name and Status, columns that none of the write methods here set. The DataSet methods
 * return raw tables, and GetDataSetByPage pages with row_number and reports the filtered total
 * through an out parameter.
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
    public class LANVAREX_API_StaticConfigDAL
    {
        public LANVAREX_API_StaticConfigDAL()
        {
        }

        public bool Insert(LANVAREX_API_StaticConfig model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into LANVAREX_API_StaticConfig(");
            strSql.Append("Api_Input,Api_Target,ResultMessage,ResultCode,SendTime)");
            strSql.Append(" values (");
            strSql.Append("@Api_Input,@Api_Target,@ResultMessage,@ResultCode,@SendTime)");
            strSql.Append(";select @ID = @@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@Api_Input", SqlDbType.VarChar, 8000);
            cmd.Parameters["@Api_Input"].Value = model.Api_Input;
            cmd.Parameters.Add("@Api_Target", SqlDbType.VarChar, 1000);
            cmd.Parameters["@Api_Target"].Value = model.Api_Target;
            // ResultMessage is bound as the Text type with no size given, unlike the sized VarChar
            // fields around it.
            cmd.Parameters.Add("@ResultMessage", SqlDbType.Text);
            cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
            cmd.Parameters.Add("@ResultCode", SqlDbType.VarChar, 4000);
            cmd.Parameters["@ResultCode"].Value = model.ResultCode;
            cmd.Parameters.Add("@SendTime", SqlDbType.DateTime);
            cmd.Parameters["@SendTime"].Value = model.SendTime;
            DataAccess access = new DataAccess();
            int rowsAffected = access.ExecuteNonQuery(cmd);
            // The output parameter has a value only after ExecuteNonQuery has run both statements
            // of the batch.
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
        /// Overwrites the five data columns of the row with model.ID and returns false when no row
        /// has that ID. Api_Name and Status are left as they are.
        /// </summary>
        public bool Update(LANVAREX_API_StaticConfig model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update LANVAREX_API_StaticConfig set ");
            strSql.Append("Api_Input=@Api_Input,");
            strSql.Append("Api_Target=@Api_Target,");
            strSql.Append("ResultMessage=@ResultMessage,");
            strSql.Append("ResultCode=@ResultCode,");
            strSql.Append("SendTime=@SendTime");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Api_Input", SqlDbType.VarChar, 8000);
            cmd.Parameters["@Api_Input"].Value = model.Api_Input;
            cmd.Parameters.Add("@Api_Target", SqlDbType.VarChar, 1000);
            cmd.Parameters["@Api_Target"].Value = model.Api_Target;
            cmd.Parameters.Add("@ResultMessage", SqlDbType.Text);
            cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
            cmd.Parameters.Add("@ResultCode", SqlDbType.VarChar, 4000);
            cmd.Parameters["@ResultCode"].Value = model.ResultCode;
            cmd.Parameters.Add("@SendTime", SqlDbType.DateTime);
            cmd.Parameters["@SendTime"].Value = model.SendTime;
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
        /// Fetches one row by key, including Api_Name and Status, or returns null when no row
        /// matches. The row is mapped inside the try, so the mapping is done before the finally
        /// block calls DisConnect.
        /// </summary>
        public LANVAREX_API_StaticConfig GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 ID,Api_Name,Api_Input,Api_Target,ResultMessage,ResultCode,SendTime,Status from LANVAREX_API_StaticConfig ");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Value = ID;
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
        /// Maps the current reader row onto a new entity and skips NULL columns, which keep the
        /// entity's defaults. The query must return all eight named columns; the status=1 list gets
        /// them through SELECT *.
        /// </summary>
        public LANVAREX_API_StaticConfig FillDetailWithReader(SqlDataReader reader)
        {
            LANVAREX_API_StaticConfig model = new LANVAREX_API_StaticConfig();
            if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
            if (reader["Api_Name"] != DBNull.Value) model.Api_Name = (string)reader["Api_Name"];
            if (reader["Api_Input"] != DBNull.Value) model.Api_Input = (string)reader["Api_Input"];
            if (reader["Api_Target"] != DBNull.Value) model.Api_Target = (string)reader["Api_Target"];
            if (reader["ResultMessage"] != DBNull.Value) model.ResultMessage = (string)reader["ResultMessage"];
            if (reader["ResultCode"] != DBNull.Value) model.ResultCode = (string)reader["ResultCode"];
            if (reader["SendTime"] != DBNull.Value) model.SendTime = (DateTime)reader["SendTime"];
            // Status is parsed from the text of the column value rather than unboxed. The
            // conversion therefore succeeds for any integer column type whose text is a plain
            // number.
            if (reader["Status"] != DBNull.Value) model.Status = (EnumCommonStatus)int.Parse(reader["Status"].ToString());
            return model;
        }

        /// <summary>
        /// Returns the row with the given ID as a DataSet. Unlike GetModel it leaves out Api_Name
        /// and Status, so the table has six columns, and an unknown ID gives an empty table.
        /// </summary>
        public DataSet GetDataSet(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,Api_Input,Api_Target,ResultMessage,ResultCode,SendTime from LANVAREX_API_StaticConfig ");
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
        /// Records the outcome of a call on the row with model.ID. ResultMessage and ResultCode
        /// come from the entity, and SendTime becomes the current server time. Input, target, name
        /// and status stay unchanged. Returns false when the ID is not found.
        /// </summary>
        public bool UpdateResult(LANVAREX_API_StaticConfig model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("UPDATE LANVAREX_API_StaticConfig SET ");
            strSql.Append("ResultMessage=@ResultMessage,");
            strSql.Append("SendTime=getdate(),");
            strSql.Append("ResultCode=@ResultCode");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ResultMessage", SqlDbType.Text);
            cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
            cmd.Parameters.Add("@ResultCode", SqlDbType.VarChar, 4000);
            cmd.Parameters["@ResultCode"].Value = model.ResultCode;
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
        /// Returns every row with status 1 in ascending ID order, each mapped through
        /// FillDetailWithReader. An empty result gives an empty list.
        /// </summary>
        public List<LANVAREX_API_StaticConfig> GetObjectsList()
        {
            string strSql = "SELECT * FROM LANVAREX_API_StaticConfig where status=1 order by id";

            SqlCommand cmd = new SqlCommand(strSql);

            DataAccess access = new DataAccess();
            List<LANVAREX_API_StaticConfig> objList = new List<LANVAREX_API_StaticConfig>();

            try
            {
                SqlDataReader reader = access.ExecuteReader(cmd);
                while (reader.Read())
                {
                    objList.Add(FillDetailWithReader(reader));
                }

                // Returning from inside the try still passes through the finally block, so the
                // connection is released after the list is built.
                return objList;
            }
            finally
            {
                access.DisConnect();
            }
        }

        /// <summary>
        /// 根据条件分页查询数据
        /// </summary>
        public DataSet GetDataSetByPage(int pageIndex, int pageSize, string ordercol, string ordertype, string strCondition, string strAddField, out int recordcount)
        {
            // pageIndex counts from 0. With pageIndex 0 and pageSize 20 the window is rows 1 to
            // 20, and pageIndex 3 gives rows 61 to 80.
            int minRow = pageIndex * pageSize + 1;
            int maxRow = pageIndex * pageSize + pageSize;
            recordcount = 0;
            StringBuilder strSql = new StringBuilder();
            // Builds two statements in one batch. The first numbers the filtered rows with
            // row_number in ordercol and ordertype order and keeps the window between @Min and
            // @Max. The second counts rows under the same strCondition, so the total ignores
            // paging. strCondition follows "WHERE 1 = 1", so a non-empty value needs a leading
            // AND. strAddField comes before row_number, so a non-empty value must end with a
            // comma.
            strSql.AppendFormat("select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM LANVAREX_API_StaticConfig WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;", ordercol, ordertype, strCondition, strAddField);
            strSql.AppendFormat("select count(0) FROM LANVAREX_API_StaticConfig WHERE 1 = 1 {0}", strCondition);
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
                // The total is the first cell of the second table. If its text does not parse as
                // an int, recordcount stays 0.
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
