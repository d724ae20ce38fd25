/*
 * Manages the SYS_SMSSendList table as a queue of outgoing SMS messages. Insert adds a message and
 * writes its new identity into model.ID. GetObjectsList returns the messages that are due now, in
 * id order, mapping each row through FillDetailWithReader. Update records a failed attempt by
 * bumping FailCount and saving FailMessage, and Delete removes a row by ID.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
	/// <summary>
	/// 数据访问类:SYS_SMSSendList
	/// </summary>
	public class SYS_SMSSendListDAL
	{
        #region 方法

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Insert(SYS_SMSSendList model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO SYS_SMSSendList");
            strSql.Append("(SendPhoneNo,SendContent,MaxSendCount,SMSType,IsFixTime,FixTime,TaskType,TaskID,FailCount,SmsSign,TradeCode,MerchantID,OrderNo,SmsTypeID)");
            strSql.Append(" values ");
            strSql.Append("(@SendPhoneNo,@SendContent,@MaxSendCount,@SMSType,@IsFixTime,@FixTime,@TaskType,@TaskID,@FailCount,@SmsSign,@TradeCode,@MerchantID,@OrderNo,@SmsTypeID)");
            // @@IDENTITY fills the output parameter @ID within the same batch, and the value is
            // read back after execution.
            strSql.Append(" SELECT @ID = @@IDENTITY");

            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;

            cmd.Parameters.Add("@SendPhoneNo", SqlDbType.Text);
            cmd.Parameters["@SendPhoneNo"].Value = model.SendPhoneNo;

            cmd.Parameters.Add("@SendContent", SqlDbType.Text);
            cmd.Parameters["@SendContent"].Value = model.SendContent;

            cmd.Parameters.Add("@MaxSendCount", SqlDbType.Int, 4);
            cmd.Parameters["@MaxSendCount"].Value = model.MaxSendCount;

            cmd.Parameters.Add("@SMSType", SqlDbType.Int, 4);
            // The enum is cast to int so the parameter carries its number; FillDetailWithReader
            // turns that number back into LANVAREX_SMSCode.EnumSMSTradeType through byte.
            cmd.Parameters["@SMSType"].Value = (int)model.SMSType;

            cmd.Parameters.Add("@IsFixTime", SqlDbType.Int, 4);
            cmd.Parameters["@IsFixTime"].Value = model.IsFixTime;

            cmd.Parameters.Add("@FixTime", SqlDbType.DateTime);
            cmd.Parameters["@FixTime"].Value = model.FixTime;

            cmd.Parameters.Add("@TaskType", SqlDbType.Int, 4);
            cmd.Parameters["@TaskType"].Value = model.TaskType;

            cmd.Parameters.Add("@TaskID", SqlDbType.Int, 4);
            cmd.Parameters["@TaskID"].Value = model.TaskID;

            cmd.Parameters.Add("@FailCount", SqlDbType.Int, 4);
            cmd.Parameters["@FailCount"].Value = model.FailCount;

            cmd.Parameters.Add("@SmsSign", SqlDbType.VarChar, 100);
            cmd.Parameters["@SmsSign"].Value = model.SmsSign;

            cmd.Parameters.Add("@TradeCode", SqlDbType.VarChar, 100);
            cmd.Parameters["@TradeCode"].Value = model.TradeCode;

            cmd.Parameters.Add("@MerchantID", SqlDbType.VarChar, 100);
            cmd.Parameters["@MerchantID"].Value = model.MerchantID;
            cmd.Parameters.Add("@OrderNo", SqlDbType.VarChar, 100);
            cmd.Parameters["@OrderNo"].Value = model.OrderNo;

            cmd.Parameters.Add("@SmsTypeID", SqlDbType.Int, 4);
            // A null or 0 SmsTypeID is stored as 0, so this insert never writes NULL to that
            // column.
            if (model.SmsTypeID == null || model.SmsTypeID == 0)
            {
                cmd.Parameters["@SmsTypeID"].Value = 0;
            }
            else
            {
                cmd.Parameters["@SmsTypeID"].Value = model.SmsTypeID;
            }

            DataAccess da = new DataAccess();
            int r = da.ExecuteNonQuery(cmd);
            // model.ID is set from the output parameter only after the command has run; the method
            // returns the affected-row count.
            model.ID = (int)cmd.Parameters["@ID"].Value;

            return r;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(SYS_SMSSendList model)
        {
            // Only ID and FailMessage are read from the model, whatever the other fields hold.
            // Each call adds one to FailCount, treating a NULL count as 0, so the first failure
            // stores 1 and the third stores 3.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("UPDATE SYS_SMSSendList SET ");
            strSql.Append(" FailCount = isnull(FailCount,0)+1,FailMessage=@FailMessage");
            strSql.Append(" WHERE ID=@ID");

            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;

            cmd.Parameters.Add("@FailMessage", SqlDbType.VarChar);
            cmd.Parameters["@FailMessage"].Value = model.FailMessage;

            DataAccess da = new DataAccess();
            int r = da.ExecuteNonQuery(cmd);

            return r;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {
            // Returns 0 when no row has the ID.
            string strSql = "DELETE SYS_SMSSendList WHERE ID=@ID";

            SqlCommand cmd = new SqlCommand(strSql);
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = id;

            DataAccess da = new DataAccess();
            int r = da.ExecuteNonQuery(cmd);

            return r;
        }

        /// <summary>
        /// Builds one model from the reader's current row, and NULL columns keep their defaults.
        /// SMSType, IsFixTime and TaskType go through ToString and int.Parse, so they load from
        /// integer columns other than int. ID, MaxSendCount, TaskID, FailCount and SmsTypeID are
        /// unboxed directly, so those columns must be int.
        /// </summary>
        public SYS_SMSSendList FillDetailWithReader(SqlDataReader reader)
        {
            SYS_SMSSendList model = new SYS_SMSSendList();
            if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
            if (reader["SendPhoneNo"] != DBNull.Value) model.SendPhoneNo = (string)reader["SendPhoneNo"];
            if (reader["SendContent"] != DBNull.Value) model.SendContent = (string)reader["SendContent"];
            if (reader["MaxSendCount"] != DBNull.Value) model.MaxSendCount = (int)reader["MaxSendCount"];
            if (reader["SMSType"] != DBNull.Value) model.SMSType = (LANVAREX_SMSCode.EnumSMSTradeType)(byte)int.Parse(reader["SMSType"].ToString());
            if (reader["IsFixTime"] != DBNull.Value) model.IsFixTime = int.Parse(reader["IsFixTime"].ToString());
            if (reader["FixTime"] != DBNull.Value) model.FixTime = (DateTime)reader["FixTime"];
            if (reader["TaskType"] != DBNull.Value) model.TaskType = int.Parse(reader["TaskType"].ToString());
            if (reader["TaskID"] != DBNull.Value) model.TaskID = (int)reader["TaskID"];
            if (reader["FailCount"] != DBNull.Value) model.FailCount = (int)reader["FailCount"];
            if (reader["SmsSign"] != DBNull.Value) model.SmsSign = (string)reader["SmsSign"];
            if (reader["FailMessage"] != DBNull.Value) model.FailMessage = (string)reader["FailMessage"];
            if (reader["TradeCode"] != DBNull.Value) model.TradeCode = (string)reader["TradeCode"];
            // MerchantID uses ToString instead of a cast, so a numeric column loads as well as a
            // text one.
            if (reader["MerchantID"] != DBNull.Value) model.MerchantID = reader["MerchantID"].ToString();
            if (reader["OrderNo"] != DBNull.Value) model.OrderNo = (string)reader["OrderNo"];
            if (reader["SmsTypeID"] != DBNull.Value) model.SmsTypeID = (int)reader["SmsTypeID"];

            return model;
        }

        /// <summary>
        /// 获取发送短信列表
        /// </summary>
        public List<SYS_SMSSendList> GetObjectsList()
        {
            // A row is due when IsFixTime is 0, or when IsFixTime is 1 and FixTime is already
            // before the server's current time. Rows with any other IsFixTime value are never
            // returned. Ordering by id puts older entries first.
            string strSql = "SELECT * FROM SYS_SMSSendList where ( IsFixTime = 0 or (IsFixTime=1 and FixTime<getdate())) order by id";
            SqlCommand cmd = new SqlCommand(strSql);

            DataAccess da = new DataAccess();
            List<SYS_SMSSendList> list = new List<SYS_SMSSendList>();

            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                while (reader.Read())
                {
                    list.Add(FillDetailWithReader(reader));
                }

                // The list is built in full before DisConnect runs in the finally. When nothing is
                // due the result is an empty list, not null.
                return list;
            }
            finally
            {
                da.DisConnect();
            }
        }
        #endregion
    }
}
