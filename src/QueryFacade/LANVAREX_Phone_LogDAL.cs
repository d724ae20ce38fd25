/*
 * Maps rows of the LANVAREX_Phone_Log table to and from LANVAREX_Phone_Log entities using
 * parameterized SQL commands run through DataAccess. Insert writes every column except ID and
 * reads the new identity back into the model. Update rewrites those same columns for the row
 * matching model.ID. GetModel reads one row by ID and passes the reader to FillDetailWithReader to
 * build the entity. Each method creates its own DataAccess, so calls share no state, and the three
 * enum properties round-trip as integers stored in TinyInt columns.
 */
using System;
using System.Data;
using com.alrato.zalrilor.FrameWork;
using System.Data.SqlClient;
using com.alrato.zalrilor.EntityFacade;
using System.Text;

namespace com.alrato.zalrilor.QueryFacade
{
	/// <summary>
	/// LANVAREX_Phone_Log类负责完成手机商户交易日志表操作
	/// </summary>
	public class LANVAREX_Phone_LogDAL : QueryBase
	{	
		public LANVAREX_Phone_LogDAL() : base()
		{}

        /// <summary>
        /// Supplies the table name to QueryBase through this override; it matches the literal table
        /// name hard-coded in each SQL statement below.
        /// </summary>
        public override string GetTableName()
        {
            return "LANVAREX_Phone_Log";
        }
		public bool Insert(LANVAREX_Phone_Log model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into LANVAREX_Phone_Log(");
			strSql.Append("InsertTime,Status,ResultMessage,MerchantID,PhoneNo,ClientType,TradeMerchantID,LogType,RequestSerialNo,Memo,IP,SessionID");
			strSql.Append(") values (");
			strSql.Append("@InsertTime,@Status,@ResultMessage,@MerchantID,@PhoneNo,@ClientType,@TradeMerchantID,@LogType,@RequestSerialNo,@Memo,@IP,@SessionID");
			strSql.Append(") ");
			// A second statement in the same batch assigns the generated identity to @ID, so the
			// new key comes back through the output parameter without a separate query.
			strSql.Append(";select @ID=@@IDENTITY");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			// @ID is declared as an output parameter and given no input value; it is only read
			// after the command has run.
			cmd.Parameters.Add("@ID",SqlDbType.Int,4);
			cmd.Parameters["@ID"].Direction =ParameterDirection.Output;
			cmd.Parameters.Add("@InsertTime",SqlDbType.DateTime);
			cmd.Parameters["@InsertTime"].Value = model.InsertTime;
			cmd.Parameters.Add("@Status",SqlDbType.TinyInt,1);
			// The enum is cast to int so the TinyInt column stores its numeric value, which must
			// fit the 0 to 255 range; FillDetailWithReader parses that number back into the enum.
			cmd.Parameters["@Status"].Value = (int)model.Status;
			cmd.Parameters.Add("@ResultMessage",SqlDbType.NVarChar,200);
			cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
			cmd.Parameters.Add("@MerchantID",SqlDbType.VarChar,20);
			cmd.Parameters["@MerchantID"].Value = model.MerchantID;
			cmd.Parameters.Add("@PhoneNo",SqlDbType.VarChar,50);
			cmd.Parameters["@PhoneNo"].Value = model.PhoneNo;
			cmd.Parameters.Add("@ClientType",SqlDbType.TinyInt,1);
			cmd.Parameters["@ClientType"].Value = (int)model.ClientType;
			cmd.Parameters.Add("@TradeMerchantID",SqlDbType.VarChar,50);
			cmd.Parameters["@TradeMerchantID"].Value = model.TradeMerchantID;
			cmd.Parameters.Add("@LogType",SqlDbType.TinyInt,1);
			cmd.Parameters["@LogType"].Value = (int)model.LogType;
			cmd.Parameters.Add("@RequestSerialNo",SqlDbType.VarChar,50);
			cmd.Parameters["@RequestSerialNo"].Value = model.RequestSerialNo;
			cmd.Parameters.Add("@Memo",SqlDbType.NVarChar,200);
			cmd.Parameters["@Memo"].Value = model.Memo;
			cmd.Parameters.Add("@IP",SqlDbType.VarChar,20);
			cmd.Parameters["@IP"].Value = model.IP;
			cmd.Parameters.Add("@SessionID",SqlDbType.VarChar,50);
			cmd.Parameters["@SessionID"].Value = model.SessionID;
			DataAccess da=new DataAccess();
			int rows = da.ExecuteNonQuery(cmd);
			// Copies the generated key onto the caller's model, so after Insert returns, model.ID
			// identifies the new row and can be passed to Update or GetModel.
			model.ID = (int)cmd.Parameters["@ID"].Value;
			// rows counts the rows affected by the batch; one successful insert gives 1 and a true
			// result.
			if(rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool Update(LANVAREX_Phone_Log model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update LANVAREX_Phone_Log set ");
			strSql.Append(" InsertTime = @InsertTime , ");
			strSql.Append(" Status = @Status , ");
			strSql.Append(" ResultMessage = @ResultMessage , ");
			strSql.Append(" MerchantID = @MerchantID , ");
			strSql.Append(" PhoneNo = @PhoneNo , ");
			strSql.Append(" ClientType = @ClientType , ");
			strSql.Append(" TradeMerchantID = @TradeMerchantID , ");
			strSql.Append(" LogType = @LogType , ");
			strSql.Append(" RequestSerialNo = @RequestSerialNo , ");
			strSql.Append(" Memo = @Memo , ");
			strSql.Append(" IP = @IP , ");
			strSql.Append(" SessionID = @SessionID  ");
			// Only the row whose ID equals model.ID is changed, and ID is not in the SET list, so
			// the key itself is never rewritten.
			strSql.Append(" where ID=@ID ");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			cmd.Parameters.Add("@ID",SqlDbType.Int,4);
			cmd.Parameters["@ID"].Value = model.ID;
			cmd.Parameters.Add("@InsertTime",SqlDbType.DateTime);
			cmd.Parameters["@InsertTime"].Value = model.InsertTime;
			cmd.Parameters.Add("@Status",SqlDbType.TinyInt,1);
			cmd.Parameters["@Status"].Value = (int)model.Status;
			cmd.Parameters.Add("@ResultMessage",SqlDbType.NVarChar,200);
			cmd.Parameters["@ResultMessage"].Value = model.ResultMessage;
			cmd.Parameters.Add("@MerchantID",SqlDbType.VarChar,20);
			cmd.Parameters["@MerchantID"].Value = model.MerchantID;
			cmd.Parameters.Add("@PhoneNo",SqlDbType.VarChar,50);
			cmd.Parameters["@PhoneNo"].Value = model.PhoneNo;
			cmd.Parameters.Add("@ClientType",SqlDbType.TinyInt,1);
			cmd.Parameters["@ClientType"].Value = (int)model.ClientType;
			cmd.Parameters.Add("@TradeMerchantID",SqlDbType.VarChar,50);
			cmd.Parameters["@TradeMerchantID"].Value = model.TradeMerchantID;
			cmd.Parameters.Add("@LogType",SqlDbType.TinyInt,1);
			cmd.Parameters["@LogType"].Value = (int)model.LogType;
			cmd.Parameters.Add("@RequestSerialNo",SqlDbType.VarChar,50);
			cmd.Parameters["@RequestSerialNo"].Value = model.RequestSerialNo;
			cmd.Parameters.Add("@Memo",SqlDbType.NVarChar,200);
			cmd.Parameters["@Memo"].Value = model.Memo;
			cmd.Parameters.Add("@IP",SqlDbType.VarChar,20);
			cmd.Parameters["@IP"].Value = model.IP;
			cmd.Parameters.Add("@SessionID",SqlDbType.VarChar,50);
			cmd.Parameters["@SessionID"].Value = model.SessionID;
			DataAccess da=new DataAccess();
			int rows=da.ExecuteNonQuery(cmd);
			// A false result means no row had model.ID, for example an entity that was never
			// inserted.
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
		/// 得到一个对象实体
		/// </summary>
		public LANVAREX_Phone_Log GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ID, InsertTime, Status, ResultMessage, MerchantID, PhoneNo, ClientType, TradeMerchantID, LogType, RequestSerialNo, Memo, IP, SessionID  ");
			strSql.Append("  from LANVAREX_Phone_Log ");
			strSql.Append(" where ID=@ID");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			cmd.Parameters.Add("@ID",SqlDbType.Int);
			cmd.Parameters["@ID"].Value = ID;
			DataAccess da=new DataAccess();
			try
			{
				SqlDataReader reader=da.ExecuteReader(cmd);
				// ID is the filter, so at most the first matching row is read; an unmatched ID
				// skips straight to the finally block.
				if (reader.Read())
				{
					// Returning inside try still runs the finally block, so DisConnect is called
					// before the caller receives the entity.
					return (LANVAREX_Phone_Log)FillDetailWithReader(reader);
				}
			}
			finally
			{
				// Runs on every path, including when ExecuteReader throws, so DataAccess's
				// connection is released in each case.
				da.DisConnect();
			}

			// Reached only when no row has the given ID; callers must be ready for null.
			return null;
		}
        /// <summary>
        /// Builds an entity from the reader's current row and must be called only after Read
        /// returned true. Each column is copied only when it is not DBNull, so a NULL column leaves
        /// that property at the value a new entity starts with.
        /// </summary>
        public override BaseEntity FillDetailWithReader(SqlDataReader reader)
        {
            LANVAREX_Phone_Log model = new LANVAREX_Phone_Log();
            if (reader["ID"] != DBNull.Value)
                model.ID = int.Parse(reader["ID"].ToString());
            if (reader["InsertTime"] != DBNull.Value)
                model.InsertTime = DateTime.Parse(reader["InsertTime"].ToString());
            if (reader["Status"] != DBNull.Value)
                model.Status = (EnumLogStatus)Enum.Parse(typeof(EnumLogStatus), reader["Status"].ToString());
            if (reader["ResultMessage"] != DBNull.Value)
                model.ResultMessage = (String)reader["ResultMessage"];
            if (reader["MerchantID"] != DBNull.Value)
                model.MerchantID = (String)reader["MerchantID"];
            if (reader["PhoneNo"] != DBNull.Value)
                model.PhoneNo = (String)reader["PhoneNo"];
            if (reader["ClientType"] != DBNull.Value)
                model.ClientType = (EnumClientType)Enum.Parse(typeof(EnumClientType), reader["ClientType"].ToString());
            if (reader["TradeMerchantID"] != DBNull.Value)
                model.TradeMerchantID = (String)reader["TradeMerchantID"];
            if (reader["LogType"] != DBNull.Value)
                model.LogType = (EnumLogType)Enum.Parse(typeof(EnumLogType), reader["LogType"].ToString());
            if (reader["RequestSerialNo"] != DBNull.Value)
                model.RequestSerialNo = (String)reader["RequestSerialNo"];
            if (reader["Memo"] != DBNull.Value)
                model.Memo = (String)reader["Memo"];
            if (reader["IP"] != DBNull.Value)
                model.IP = (String)reader["IP"];
            if (reader["SessionID"] != DBNull.Value)
                model.SessionID = (String)reader["SessionID"];
            return model;
        }

	}
}
