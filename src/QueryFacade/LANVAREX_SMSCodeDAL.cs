/*
 * Stores and looks up SMS verification codes in the LANVAREX_SMSCode table. It derives from
 * QueryBase, which combines GetTableName and FillDetailWithReader to load a row by ID. This class
 * adds the insert, status and error-count updates, the delete, and the queries by trade type and
 * mobile number. The lookups return the newest matching row by highest id, filtered by expiry, by
 * a send-time cutoff or by status. The two count methods count codes sent to a number within a
 * time range or on one calendar day. Sending and use times are stamped with the server's
 * getdate(), while the cutoffs passed in come from the caller.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
	/// <summary>
	/// 数据访问类:LANVAREX_SMSCode
	/// </summary>
    public class LANVAREX_SMSCodeDAL : QueryBase
    {

        #region QueryBase方法
        /// <summary>
        /// 表名
        /// </summary>
        /// <returns></returns>
        public override string GetTableName()
        {
	        // This is the table name that QueryBase.GetObjectByID puts into its SELECT.
	        return "LANVAREX_SMSCode";
        }
        #endregion

        #region 插入
        public int  Insert(LANVAREX_SMSCode model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO LANVAREX_SMSCode");
            strSql.Append("(TradeType,MobileNo,VerifyCode,DateTime,ExpireTime,Status,ErrorNum)");
            strSql.Append("values");
            // DateTime is stamped with the server clock and ErrorNum always starts at 0, so
            // model.DateTime and model.ErrorNum are not written.
            strSql.Append("(@TradeType,@MobileNo,@VerifyCode,getdate(),@ExpireTime,@Status,0)");
            // The same batch copies the new row's identity into the output parameter @ID.
            strSql.Append(" SELECT @ID = @@IDENTITY");

            SqlCommand cmd = new SqlCommand(strSql.ToString());

            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            
            cmd.Parameters.Add("@TradeType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@TradeType"].Value = model.TradeType;

            cmd.Parameters.Add("@MobileNo", SqlDbType.VarChar, 200);
            cmd.Parameters["@MobileNo"].Value = model.MobileNo;

            cmd.Parameters.Add("@VerifyCode", SqlDbType.VarChar, 50);
            cmd.Parameters["@VerifyCode"].Value = model.VerifyCode;
            
            cmd.Parameters.Add("@ExpireTime",SqlDbType.DateTime);
            cmd.Parameters["@ExpireTime"].Value = model.ExpireTime;
            
            cmd.Parameters.Add("@Status",SqlDbType.TinyInt , 1);
            cmd.Parameters["@Status"].Value = model.Status;

            DataAccess da = new DataAccess();

            int r = da.ExecuteNonQuery(cmd);
            model.ID = (int)cmd.Parameters["@ID"].Value;
            // Returns the affected-row count from DataAccess rather than a bool; by this point
            // model.ID has already been set from @ID.
            return r;

        }
        #endregion

        #region 更新
        /// <summary>
        /// Sets a code's status and stamps UseTime with server time. The previous status is not
        /// checked, so a second call overwrites UseTime.
        /// </summary>
        public int UpdateUsedInfo(int ID, LANVAREX_SMSCode.EnumStatus status)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("UPDATE LANVAREX_SMSCode SET ");
            strSql.Append("Status=@Status,UseTime=getdate()");
            strSql.Append(" WHERE  ID=@ID");

            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value =ID;

            cmd.Parameters.Add("@Status", SqlDbType.TinyInt, 1);
            cmd.Parameters["@Status"].Value = status;
            DataAccess da = new DataAccess();

            int r = da.ExecuteNonQuery(cmd);
            return r;
        }

        /// <summary>
        /// ErrorNum is replaced, not incremented, so the caller passes the new total, for example
        /// the stored ErrorNum plus one.
        /// </summary>
        public int UpdateErrorNum(int ID, int ErrorNum)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("UPDATE LANVAREX_SMSCode SET ");
            strSql.Append("ErrorNum=@ErrorNum");
            strSql.Append(" WHERE  ID=@ID");

            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = ID;

            cmd.Parameters.Add("@ErrorNum", SqlDbType.Int, 10);
            cmd.Parameters["@ErrorNum"].Value = ErrorNum;
            DataAccess da = new DataAccess();

            int r = da.ExecuteNonQuery(cmd);
            return r;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {
            // Returns the count from DataAccess, which is 0 when no row has that ID.
            string sql = "DELETE LANVAREX_SMSCode WHERE  ID=@ID";
            SqlCommand cmd = new SqlCommand(sql);
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = id;
            DataAccess da = new DataAccess();

            int r = da.ExecuteNonQuery(cmd);
            return r;
        }
        #endregion

        #region FillDetailWithReader(SqlDataReader reader)
        /// <summary>
        /// Overrides the QueryBase mapper, so GetObjectByID and the lookups below build models the
        /// same way. NULL columns leave properties at their defaults, so UseTime stays unset until
        /// UpdateUsedInfo runs. TradeType is unboxed as byte, so that column must be tinyint, and
        /// the reader must already be positioned on a row.
        /// </summary>
        public override BaseEntity FillDetailWithReader(SqlDataReader reader)
		{
            LANVAREX_SMSCode model =new LANVAREX_SMSCode();
			if(reader["ID"]!=DBNull.Value) model.ID=(int)reader["ID"];
			if(reader["TradeType"]!=DBNull.Value) model.TradeType=(byte)reader["TradeType"];
			if(reader["MobileNo"]!=DBNull.Value) model.MobileNo=(string)reader["MobileNo"];
			if(reader["VerifyCode"]!=DBNull.Value) model.VerifyCode=(string)reader["VerifyCode"];
			if(reader["DateTime"]!=DBNull.Value) model.DateTime=(DateTime)reader["DateTime"];
			if(reader["ExpireTime"]!=DBNull.Value) model.ExpireTime=(DateTime)reader["ExpireTime"];
			if(reader["Status"]!=DBNull.Value) model.Status=(LANVAREX_SMSCode.EnumStatus)reader["Status"];
			if(reader["UseTime"]!=DBNull.Value) model.UseTime=(DateTime)reader["UseTime"];
			if(reader["ErrorNum"]!=DBNull.Value) model.ErrorNum=(int)reader["ErrorNum"];
			return model;
		}

        #endregion

        #region 根据ID查询  GetObjectByTradeTypeAndMobile
        public LANVAREX_SMSCode GetObjectByTradeTypeAndMobile(LANVAREX_SMSCode.EnumSMSTradeType tradeType,string mobileNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT TOP 1 * FROM LANVAREX_SMSCode ");
            // Only codes whose ExpireTime is at or after the server's current time qualify. Status
            // is not checked, so a code already marked used can still be returned.
            strSql.Append(" WHERE  TradeType=@TradeType and mobileNo=@mobileNo and expiretime>=GETDATE() ");

            // Ordering by id descending with TOP 1 picks the most recently inserted code when
            // several are still valid.
            strSql.Append(" order by id desc");
            SqlCommand cmd = new SqlCommand(strSql.ToString());

            cmd.Parameters.Add("@TradeType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@TradeType"].Value = tradeType;
            cmd.Parameters.Add("@mobileNo", SqlDbType.VarChar);
            cmd.Parameters["@mobileNo"].Value = mobileNo;


            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    // The cast is needed because the override returns BaseEntity.
                    return (LANVAREX_SMSCode)FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }
            return null;
        }

        /// <summary>
        /// 间隔时间内是否已发送过有效短信
        /// </summary>
        public LANVAREX_SMSCode GetObjectByTradeTypeAndMemID(LANVAREX_SMSCode.EnumSMSTradeType tradeType, string mobileNo, DateTime lastTime)
        {
            // Returns the newest row for this trade type and number whose DateTime is at or after
            // lastTime and whose status is 0, or null. DateTime is stamped by the server, so a
            // lastTime taken from another clock shifts the window; QueryBase.GetDataBaseDate
            // returns the server's time.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT TOP 1 * FROM LANVAREX_SMSCode ");
            strSql.Append(" WHERE  TradeType=@TradeType and mobileNo=@mobileNo and datetime>=@lastTime and status=0 ");

            strSql.Append(" order by id desc");
            SqlCommand cmd = new SqlCommand(strSql.ToString());

            cmd.Parameters.Add("@TradeType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@TradeType"].Value = tradeType;

            cmd.Parameters.Add("@mobileNo", SqlDbType.VarChar, 200);
            cmd.Parameters["@mobileNo"].Value = mobileNo;

            cmd.Parameters.Add("@lastTime", SqlDbType.DateTime);
            cmd.Parameters["@lastTime"].Value = lastTime;

            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return (LANVAREX_SMSCode)FillDetailWithReader(reader);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                da.DisConnect();
            }

            return null;
        }
        /// <summary>
        /// Same lookup as the overload above, but it takes a plain int trade type and has no status
        /// filter, so codes of any status match.
        /// </summary>
        public LANVAREX_SMSCode GetObjectByTradeTypeAndMemID(int tradeType, string mobileNo, DateTime lastTime)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT TOP 1 * FROM LANVAREX_SMSCode ");
            strSql.Append(" WHERE TradeType=@TradeType and mobileNo=@mobileNo and datetime>=@lastTime ");
            strSql.Append(" order by id desc");
            SqlCommand cmd = new SqlCommand(strSql.ToString());

            cmd.Parameters.Add("@TradeType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@TradeType"].Value = tradeType;

            cmd.Parameters.Add("@mobileNo", SqlDbType.VarChar, 200);
            cmd.Parameters["@mobileNo"].Value = mobileNo;

            cmd.Parameters.Add("@lastTime", SqlDbType.DateTime);
            cmd.Parameters["@lastTime"].Value = lastTime;

            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return (LANVAREX_SMSCode)FillDetailWithReader(reader);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                da.DisConnect();
            }

            return null;
        }
        /// <summary>
        /// 获取指定手机一段时间内验证码发送总数
        /// </summary>
        public int GetTotalCountByMobileNo(string mobileNo,DateTime beginTime,DateTime endTime,int tradeType)
        {
            // Both ends of the range are inclusive, so a code stamped exactly at endTime is
            // counted. COUNT(*) always yields one row, so the scalar is an int even when nothing
            // matches, and in that case it is 0.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(*) as tCount ");
            strSql.Append("FROM LANVAREX_SMSCode ");
            strSql.Append(" WHERE  mobileNo=@mobileNo and TradeType=@TradeType and datetime>=@beginTime and DateTime<=@endTime");

            SqlCommand cmd = new SqlCommand(strSql.ToString());

            cmd.Parameters.Add("@mobileNo", SqlDbType.VarChar, 200);
            cmd.Parameters["@mobileNo"].Value = mobileNo;
            cmd.Parameters.Add("@beginTime", SqlDbType.DateTime);
            cmd.Parameters["@beginTime"].Value = beginTime;
            cmd.Parameters.Add("@endTime", SqlDbType.DateTime);
            cmd.Parameters["@endTime"].Value = endTime;
            // The int trade type travels in a VarChar parameter, so SQL Server converts it when
            // comparing with the TradeType column.
            cmd.Parameters.Add("@TradeType", SqlDbType.VarChar, 200);
            cmd.Parameters["@TradeType"].Value = tradeType;
       

            DataAccess da = new DataAccess();
            try
            {
                return (int)da.ExecuteScalar(cmd);
            }
            finally
            {
                da.DisConnect();
            }
        }

        /// <summary>
        /// Counts codes of this trade type sent to the number on the same calendar day as
        /// beginTime.
        /// </summary>
        public int GetTotalDayCountByMobileNo(string mobileNo, DateTime beginTime, int tradeType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(*) as tCount ");
            strSql.Append("FROM LANVAREX_SMSCode ");
            // Style 120 renders a datetime as yyyy-mm-dd hh:mi:ss, and varchar(10) keeps only the
            // yyyy-mm-dd part. As a result the time of day in beginTime is ignored, and both sides
            // compare as date strings.
            strSql.Append(" WHERE  mobileNo=@mobileNo and TradeType=@TradeType and convert(varchar(10),datetime,120) = convert(varchar(10),@beginTime,120)");

            SqlCommand cmd = new SqlCommand(strSql.ToString());

            cmd.Parameters.Add("@mobileNo", SqlDbType.VarChar, 200);
            cmd.Parameters["@mobileNo"].Value = mobileNo;
            cmd.Parameters.Add("@beginTime", SqlDbType.DateTime);
            cmd.Parameters["@beginTime"].Value = beginTime;
            cmd.Parameters.Add("@TradeType", SqlDbType.VarChar, 200);
            cmd.Parameters["@TradeType"].Value = tradeType;


            DataAccess da = new DataAccess();
            try
            {
                return (int)da.ExecuteScalar(cmd);
            }
            finally
            {
                da.DisConnect();
            }
        }
        #endregion 根据ID查询

    }
}
