/*
 * Manages the LANVAREX_API_SendList table, whose rows each carry an API input, target and token, a
 * phone number, a status, a send count and a SendKey. Insert adds a row and writes the new
 * identity back into model.ID. GetObjectsList picks rows in chosen statuses that have been sent
 * fewer than a given number of times, and after an attempt UpdateStatus records the new status,
 * result message and count by ID. GetModel finds a row by SendKey, GetDataSet returns rows by ID,
 * and GetDataSetByPage serves paged listings with a total count. Each read calls DisConnect in a
 * finally block, and every DataAccess here uses its default constructor.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
    /// <summary>
    /// 数据访问类:LANVAREX_API_SendList
    /// </summary>
    public class LANVAREX_API_SendListDAL : QueryBase
    {
        #region  BasicMethod
        /// <summary>
        /// 获取记录对应数据表的名称
        /// </summary>
        /// <returns></returns>
        public override string GetTableName()
        {
            // GetTableName is used only by Insert and UpdateStatus; the query methods below name
            // the table directly in their SQL.
            return "LANVAREX_API_SendList";
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Insert(LANVAREX_API_SendList model)
        {
            // ResultMessage is not written on insert; it first gets a value through UpdateStatus.
            // The caller supplies the starting Status and SendCount.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO " + GetTableName());
            strSql.Append("(CreateTime,Status,Api_Input,Api_Target,Api_Token,SendCount,SendKey,PhoneNo)");
            strSql.Append(" values ");
            strSql.Append("(@CreateTime,@Status,@Api_Input,@Api_Target,@Api_Token,@SendCount,@SendKey,@PhoneNo)");
            // The semicolon separates the identity SELECT from the INSERT within one batch, and
            // @@IDENTITY is copied into the output parameter @ID.
            strSql.Append(";select @ID = @@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@CreateTime", SqlDbType.DateTime);
            cmd.Parameters["@CreateTime"].Value = model.CreateTime;
            cmd.Parameters.Add("@Status", SqlDbType.Int, 4);
            cmd.Parameters["@Status"].Value = model.Status;
            cmd.Parameters.Add("@Api_Input", SqlDbType.VarChar, 8000);
            cmd.Parameters["@Api_Input"].Value = model.Api_Input;
            cmd.Parameters.Add("@Api_Target", SqlDbType.VarChar, 1000);
            cmd.Parameters["@Api_Target"].Value = model.Api_Target;
            cmd.Parameters.Add("@Api_Token", SqlDbType.VarChar, 1000);
            cmd.Parameters["@Api_Token"].Value = model.Api_Token;
            cmd.Parameters.Add("@SendCount", SqlDbType.Int, 4);
            cmd.Parameters["@SendCount"].Value = model.SendCount;
            cmd.Parameters.Add("@SendKey", SqlDbType.VarChar, 1000);
            cmd.Parameters["@SendKey"].Value = model.SendKey;
            cmd.Parameters.Add("@PhoneNo", SqlDbType.VarChar, 1000);
            cmd.Parameters["@PhoneNo"].Value = model.PhoneNo;
            DataAccess dal = new DataAccess();
            int rows = dal.ExecuteNonQuery(cmd);
            
            // This is read after the command has run, so the caller's model carries the key that
            // UpdateStatus later matches on. The bool result is true when at least one row was
            // inserted.
            model.ID = (int)cmd.Parameters["@ID"].Value;
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 发送信息后,只能修改状态,发送的次数等信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateStatus(LANVAREX_API_SendList model)
        {
            // Only Status, ResultMessage and SendCount change; the input, target, token, key,
            // phone number and CreateTime keep their inserted values. The SQL writes the SendCount
            // it is given rather than incrementing it, so the caller sets the new count before
            // calling.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("UPDATE " + GetTableName() + " SET ");
            strSql.Append("Status=@Status,");
            strSql.Append("ResultMessage=@ResultMessage,");
            strSql.Append("SendCount=@SendCount");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ResultMessage", SqlDbType.VarChar, 4000);
            cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
            cmd.Parameters.Add("@Status", SqlDbType.Int, 4);
            cmd.Parameters["@Status"].Value = model.Status;
            cmd.Parameters.Add("@SendCount", SqlDbType.Int, 4);
            cmd.Parameters["@SendCount"].Value = model.SendCount;
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;
            DataAccess dal = new DataAccess();
            int rows = dal.ExecuteNonQuery(cmd);
            // True when the ID matched at least one row, false when no row has that ID.
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 读取多条记录
        /// </summary>
        /// <param name="top"></param>
        /// <param name="maxfailcount"></param>
        /// <param name="statuslist"></param>
        /// <returns></returns>
        public List<LANVAREX_API_SendList> GetObjectsList(int top, int maxfailcount, LANVAREX_API_SendList.EnumSendStatus[] statuslist)
        {
            // Builds the SQL by concatenation. For example, top 50, maxfailcount 3 and two
            // statuses that convert to 1 and 4 give "status in (1,4) and SendCount<3". Rows come
            // back lowest id first, and rows that have reached 3 sends are no longer picked.
            string strtop = " top " + top;
            string strstatus = " and status in (";
            foreach (LANVAREX_API_SendList.EnumSendStatus status in statuslist)
            {
                strstatus += (int)status + ",";
            }
            string maxsendcount = " and SendCount<" + maxfailcount.ToString();
            // TrimEnd drops the comma left after the last status before the list is closed.
            strstatus = strstatus.TrimEnd(',') + ")";
            string strsql = "SELECT " + strtop + " * FROM LANVAREX_API_SendList where 1=1 " + strstatus + maxsendcount + " order by id";

            SqlCommand cmd = new SqlCommand(strsql);
            DataAccess da = new DataAccess();
            List<LANVAREX_API_SendList> objects = new List<LANVAREX_API_SendList>();
            try
            {
                // Every row is read into the list before the finally block runs DisConnect, so the
                // returned entities do not depend on the open reader.
                SqlDataReader dr = da.ExecuteReader(cmd);
                while (dr.Read())
                {
                    objects.Add((LANVAREX_API_SendList)FillDetailWithReader(dr));
                }
                return objects;
            }
            finally
            {
                da.DisConnect();
            }
        }
        /// <summary>
        /// 根据SendKey，得到一个对象实体
        /// </summary>
        public LANVAREX_API_SendList GetModel(string SendKey)
        {
            StringBuilder strSql = new StringBuilder();
            // This uses top 1 with no ORDER BY, so when several rows share a SendKey, the server
            // decides which one comes back. The method returns null when nothing matches, and the
            // finally block runs DisConnect on both paths.
            strSql.Append("select  top 1 * from LANVAREX_API_SendList ");
            strSql.Append(" where SendKey=@SendKey");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@SendKey", SqlDbType.VarChar, 1000);
            cmd.Parameters["@SendKey"].Value = SendKey;
            DataAccess dal = new DataAccess();
            try
            {
                SqlDataReader reader = dal.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return (LANVAREX_API_SendList)FillDetailWithReader(reader);
                }
            }
            finally
            {
                dal.DisConnect();
            }
            return null;
        }
        #endregion  BasicMethod
        #region  ExtensionMethod
        /// <summary>
        /// 将SqlDataReader中的字段值转为实体，抽象方法
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override BaseEntity FillDetailWithReader(SqlDataReader reader)
        {
            // Columns are copied only when they are not DBNull, otherwise the entity defaults
            // stay. Status is unboxed straight from the column into EnumSendStatus, so like ID and
            // SendCount it must come back as an int.
            LANVAREX_API_SendList model = new LANVAREX_API_SendList();
            if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
            if (reader["CreateTime"] != DBNull.Value) model.CreateTime = (DateTime)reader["CreateTime"];
            if (reader["Status"] != DBNull.Value) model.Status = (LANVAREX_API_SendList.EnumSendStatus)reader["Status"];
            if (reader["Api_Input"] != DBNull.Value) model.Api_Input = (string)reader["Api_Input"];
            if (reader["Api_Target"] != DBNull.Value) model.Api_Target = (string)reader["Api_Target"];
            if (reader["Api_Token"] != DBNull.Value) model.Api_Token = (string)reader["Api_Token"];
            if (reader["SendKey"] != DBNull.Value) model.SendKey = (string)reader["SendKey"];
            if (reader["SendCount"] != DBNull.Value) model.SendCount = (int)reader["SendCount"];
            if (reader["PhoneNo"] != DBNull.Value) model.PhoneNo = (string)reader["PhoneNo"];
            if (reader["ResultMessage"] != DBNull.Value) model.ResultMessage = (string)reader["ResultMessage"];
            return model;
        }
        #endregion ExtensionMethod

        /// <summary>
        /// 根据ID获取数据
        /// </summary>
        public DataSet GetDataSet(int ID)
        {
            // The result's first table holds the rows with that ID, or no rows when none match.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from LANVAREX_API_SendList ");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Value = ID;
            DataAccess dal = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                dal.FillDataSet(cmd, ds);
            }
            finally
            {
                dal.DisConnect();
            }
            return ds;
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="recordcount"></param>
        /// <returns></returns>
        public DataSet GetDataSetByPage(int pageIndex, int pageSize, string ordercol, string ordertype, string strCondition, string strAddField, out int recordcount)
        {
            // pageIndex counts from 0. For example, pageIndex 2 with pageSize 10 gives min 21 and
            // max 30, the row numbers of the third page.
            int min = pageIndex * pageSize + 1;
            int max = pageIndex * pageSize + pageSize;
            // recordcount stays 0 if the count value does not parse.
            recordcount = 0;

            StringBuilder strSql = new StringBuilder();
            // The first statement numbers all matching rows by ordercol and ordertype, adds a
            // rowno column, and keeps the rows between @Min and @Max. strCondition follows "WHERE
            // 1 = 1", so it must be empty or start with AND. strAddField sits before row_number,
            // so a non-empty value must end with a comma. These four strings go into the SQL text
            // as given, not as parameters.
            strSql.AppendFormat("select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM LANVAREX_API_SendList WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;", ordercol, ordertype, strCondition, strAddField);
            // The second statement counts every row matching the same condition, ignoring paging,
            // and its result becomes the DataSet's second table.
            strSql.AppendFormat("select count(0) FROM LANVAREX_API_SendList WHERE 1 = 1 {0}", strCondition);

            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Min", SqlDbType.Int);
            cmd.Parameters["@Min"].Value = min;
            cmd.Parameters.Add("@Max", SqlDbType.Int);
            cmd.Parameters["@Max"].Value = max;
            DataAccess dal = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                // After filling, Tables[0] holds the page and Tables[1] holds the single count
                // value that is parsed into recordcount.
                dal.FillDataSet(cmd, ds);
                //获取总数
                int.TryParse(ds.Tables[1].Rows[0][0].ToString(), out recordcount);
            }
            finally
            {
                dal.DisConnect();
            }
            return ds;
        }
    }
}
