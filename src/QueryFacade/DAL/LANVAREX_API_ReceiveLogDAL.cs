/*
 * Writes and reads rows of the LANVAREX_API_ReceiveLog table through DataAccess, building every
 * command as a parameterized SqlCommand. A log row is written in two steps. Insert stores the
 * request-side columns and copies the new identity back into model.ID. Update later fills the
 * response-side columns by that ID, so it only reaches a row once Insert has run on the same
 * model. Delete removes rows by ID, and FillDetailWithReader turns a reader row back into an
 * entity. Unlike the other DAL classes here, each method builds its DataAccess from
 * GetConnectionString.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
    /// <summary>
    /// 数据访问类:LANVAREX_API_ReceiveLog
    /// </summary>
    public class LANVAREX_API_ReceiveLogDAL : QueryBase
    {
        #region  BasicMethod
        /// <summary>
        /// 获取记录对应数据表的名称
        /// </summary>
        /// <returns></returns>
        public override string GetTableName()
        {
            // Insert, Update and Delete all splice this name into their SQL text, so those three
            // statements follow whatever this returns.
            return "LANVAREX_API_ReceiveLog";
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Insert(LANVAREX_API_ReceiveLog model)
        {
            // Only request-side columns are inserted here. RequestSerialNo, ResponseData,
            // DecodeResponseBodyData, ResponseTime, ResultCode and ResultMessage are left for
            // Update to fill.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO " + GetTableName());
            strSql.Append("(TradeType,TradeCommand,TradeDesp,ReceiveData,DecodeReceiveBodyData,LocalIP,RemoteIP,DateTime)");
            strSql.Append(" values ");
            strSql.Append("(@TradeType,@TradeCommand,@TradeDesp,@ReceiveData,@DecodeReceiveBodyData,@LocalIP,@RemoteIP,@DateTime)");
            // The trailing SELECT runs in the same batch and copies @@IDENTITY into the output
            // parameter @ID, which is how the new row's key gets back to the caller.
            strSql.Append(" SELECT @ID = @@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            // Declared sizes: TradeCommand 20, TradeDesp 100 and both IP columns 50 characters,
            // while the two Text parameters carry the raw request and its decoded body.
            cmd.Parameters.Add("@TradeType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@TradeType"].Value = model.TradeType;
            cmd.Parameters.Add("@TradeCommand", SqlDbType.VarChar, 20);
            cmd.Parameters["@TradeCommand"].Value = model.TradeCommand;
            cmd.Parameters.Add("@TradeDesp", SqlDbType.VarChar, 100);
            cmd.Parameters["@TradeDesp"].Value = model.TradeDesp;
            cmd.Parameters.Add("@ReceiveData", SqlDbType.Text);
            cmd.Parameters["@ReceiveData"].Value = model.ReceiveData;
            cmd.Parameters.Add("@DecodeReceiveBodyData", SqlDbType.Text);
            cmd.Parameters["@DecodeReceiveBodyData"].Value = model.DecodeReceiveBodyData;
            cmd.Parameters.Add("@LocalIP", SqlDbType.VarChar, 50);
            cmd.Parameters["@LocalIP"].Value = model.LocalIP;
            cmd.Parameters.Add("@RemoteIP", SqlDbType.VarChar, 50);
            cmd.Parameters["@RemoteIP"].Value = model.RemoteIP;
            cmd.Parameters.Add("@DateTime", SqlDbType.DateTime);
            cmd.Parameters["@DateTime"].Value = model.DateTime;
            // Each call builds its own DataAccess from GetConnectionString, in the same way as
            // Update and Delete.
            DataAccess dal = new DataAccess(this.GetConnectionString());
            int rows = dal.ExecuteNonQuery(cmd);
            
            // This is read only after ExecuteNonQuery, so the output parameter has been filled.
            // The cast expects an int, and the ID set here is the key that Update and Delete later
            // match on. The return value is the affected-row count, not the ID.
            model.ID = (int)cmd.Parameters["@ID"].Value;
            return rows;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(LANVAREX_API_ReceiveLog model)
        {
            // Only the response-side columns are set, so the request columns written by Insert
            // keep their values. The row is chosen by model.ID, and the method returns the
            // affected-row count, which is 0 when no row has that ID.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("UPDATE " + GetTableName() + " SET ");
            strSql.Append("RequestSerialNo=@RequestSerialNo,ResponseData=@ResponseData,DecodeResponseBodyData=@DecodeResponseBodyData,ResponseTime=@ResponseTime,ResultCode=@ResultCode,ResultMessage=@ResultMessage");
            strSql.Append(" WHERE ID=@ID");

            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;
            cmd.Parameters.Add("@RequestSerialNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@RequestSerialNo"].Value = model.RequestSerialNo;
            cmd.Parameters.Add("@ResponseData", SqlDbType.Text);
            cmd.Parameters["@ResponseData"].Value = model.ResponseData;
            cmd.Parameters.Add("@DecodeResponseBodyData", SqlDbType.Text);
            cmd.Parameters["@DecodeResponseBodyData"].Value = model.DecodeResponseBodyData;
            cmd.Parameters.Add("@ResponseTime", SqlDbType.DateTime);
            cmd.Parameters["@ResponseTime"].Value = model.ResponseTime;
            cmd.Parameters.Add("@ResultCode", SqlDbType.VarChar, 50);
            cmd.Parameters["@ResultCode"].Value = model.ResultCode;
            cmd.Parameters.Add("@ResultMessage", SqlDbType.VarChar, 1000);
            cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
            DataAccess dal = new DataAccess(this.GetConnectionString());
            int rows = dal.ExecuteNonQuery(cmd);
            
            return rows;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {

            // Returns the number of rows removed, or 0 when no row carries that ID.
            string strSql = "DELETE " + GetTableName() + " WHERE ID=@ID";
            SqlCommand cmd = new SqlCommand(strSql);
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = id;
            DataAccess dal = new DataAccess(this.GetConnectionString());
            int rows = dal.ExecuteNonQuery(cmd);
            return rows;
        }



        #endregion  BasicMethod
        /// <summary>
        /// 将SqlDataReader中的字段值转为实体，抽象方法
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override BaseEntity FillDetailWithReader(SqlDataReader reader)
        {
            // Each column is copied only when it is not DBNull. A row whose response has not been
            // logged yet therefore leaves ResponseData, ResponseTime, ResultCode and the other
            // response fields at the entity's defaults. The direct casts need matching column
            // types: TradeType must come back as a tinyint to unbox to byte, ID as int, and both
            // time columns as datetime.
            LANVAREX_API_ReceiveLog model = new LANVAREX_API_ReceiveLog();
            if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
            if (reader["RequestSerialNo"] != DBNull.Value) model.RequestSerialNo = (string)reader["RequestSerialNo"];
            if (reader["TradeType"] != DBNull.Value) model.TradeType = (byte)reader["TradeType"];
            if (reader["TradeCommand"] != DBNull.Value) model.TradeCommand = (string)reader["TradeCommand"];
            if (reader["TradeDesp"] != DBNull.Value) model.TradeDesp = (string)reader["TradeDesp"];
            if (reader["ReceiveData"] != DBNull.Value) model.ReceiveData = (string)reader["ReceiveData"];
            if (reader["DecodeReceiveBodyData"] != DBNull.Value) model.DecodeReceiveBodyData = (string)reader["DecodeReceiveBodyData"];
            if (reader["ResponseData"] != DBNull.Value) model.ResponseData = (string)reader["ResponseData"];
            if (reader["DecodeResponseBodyData"] != DBNull.Value) model.DecodeResponseBodyData = (string)reader["DecodeResponseBodyData"];
            if (reader["LocalIP"] != DBNull.Value) model.LocalIP = (string)reader["LocalIP"];
            if (reader["RemoteIP"] != DBNull.Value) model.RemoteIP = (string)reader["RemoteIP"];
            if (reader["DateTime"] != DBNull.Value) model.DateTime = (DateTime)reader["DateTime"];
            if (reader["ResponseTime"] != DBNull.Value) model.ResponseTime = (DateTime)reader["ResponseTime"];
            if (reader["ResultCode"] != DBNull.Value) model.ResultCode = (string)reader["ResultCode"];
            if (reader["ResultMessage"] != DBNull.Value) model.ResultMessage = (string)reader["ResultMessage"];
            return model;
        }
    }
}
