/*
 * Reads and writes rows of the LANVAREX_Phone_MivovexBind table, which ties an account type and
 * UID to a phone number, access and refresh tokens and a js_api_ticket. Lookups build a
 * parameterized SELECT, run it through a DataAccess and turn the first row read into an entity
 * with FillDetailWithReader. Most lookups create their own DataAccess and call DisConnect in a
 * finally block. The GetModel overload that takes a DataAccess closes only its reader and leaves
 * the connection to the caller. Insert and Update also take the caller's DataAccess, so the caller
 * decides which connection they run on and when it is closed.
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
    /// LANVAREX_Phone_MivovexBind类负责完成Ichsy手机用户绑定表操作
    /// </summary>
    public class LANVAREX_Phone_MivovexBindDAL : QueryBase
    {
        public LANVAREX_Phone_MivovexBindDAL()
            : base()
        {
        }

        /// <summary>
        /// Overrides the QueryBase member to report the table this class queries; the string must
        /// match the table named in the SQL text below.
        /// </summary>
        public override string GetTableName()
        {
            return "LANVAREX_Phone_MivovexBind";
        }

        /// <summary>
        /// Returns true as soon as one row exists with the model's AccountType and UID and a
        /// PhoneNo that is not the empty string. Only those two fields of the model are read. Under
        /// SQL's comparison rules, a NULL PhoneNo also fails the != test, so such rows do not count
        /// as existing.
        /// </summary>
        public bool Exist(LANVAREX_Phone_MivovexBind model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID ");
            strSql.Append("  from LANVAREX_Phone_MivovexBind ");
            strSql.Append(" where AccountType=@AccountType and UID=@UID and PhoneNo!=''");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            // The size argument for the TinyInt parameters is ignored by SqlClient for fixed-size
            // types. The enum value on the model is sent as its underlying number.
            cmd.Parameters.Add("@AccountType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@AccountType"].Value = model.AccountType;
            cmd.Parameters.Add("@UID", SqlDbType.VarChar, 200);
            cmd.Parameters["@UID"].Value = model.UID;
            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    // Returning from inside try still runs the finally block, so the connection is
                    // disconnected before the caller gets true.
                    return true;
                }
            }
            finally
            {
                da.DisConnect();
            }
            return false;
        }

        /// <summary>
        /// Looks up a row by UID and account type only, without the phone filter that Exist uses,
        /// so a row with an empty phone number can still be returned here.
        /// </summary>
        public LANVAREX_Phone_MivovexBind GetModel(string pUID, EnumAccountType pAccountType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * ");
            strSql.Append("  from LANVAREX_Phone_MivovexBind ");
            strSql.Append(" where AccountType=@AccountType and UID=@UID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@AccountType", SqlDbType.TinyInt, 1);
            // The enum is cast to int because the parameter holds its numeric code. For example,
            // an account type whose underlying value is 3 is sent as 3 and compared with the
            // stored tinyint.
            cmd.Parameters["@AccountType"].Value = (int)pAccountType;
            cmd.Parameters.Add("@UID", SqlDbType.VarChar, 200);
            cmd.Parameters["@UID"].Value = pUID;
            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                // Only the first row is read. The query has no ORDER BY, so if several rows share
                // the UID and account type, which one is returned is not fixed.
                if (reader.Read())
                {
                    return (LANVAREX_Phone_MivovexBind)FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }

            // Null means no matching row; the connection has already been released by the finally
            // block.
            return null;
        }
        /// <summary>
        /// Same lookup as the overload above, but on a DataAccess the caller supplies. The
        /// connection is not disconnected here, so the caller can run this lookup on that
        /// DataAccess before or after an Insert or Update with it.
        /// </summary>
        public LANVAREX_Phone_MivovexBind GetModel(string pUID, EnumAccountType pAccountType,DataAccess da)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * ");
            strSql.Append("  from LANVAREX_Phone_MivovexBind ");
            strSql.Append(" where AccountType=@AccountType and UID=@UID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@AccountType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@AccountType"].Value = (int)pAccountType;
            cmd.Parameters.Add("@UID", SqlDbType.VarChar, 200);
            cmd.Parameters["@UID"].Value = pUID;
            // The reader is obtained outside the try block, so if ExecuteReader throws, there is
            // no reader to close and the exception passes straight to the caller.
            SqlDataReader reader = da.ExecuteReader(cmd);
            try
            {
                if (reader.Read())
                {
                    return (LANVAREX_Phone_MivovexBind)FillDetailWithReader(reader);
                }
            }
            finally
            {
                // The reader is closed even on the early return, so the caller's DataAccess is not
                // left holding an open reader before its next command.
                reader.Close();
            }
            return null;
        }
        /// <summary>
        /// Narrows the lookup to one phone number as well as the UID and account type. A null or
        /// empty model yields null when no row matches all three.
        /// </summary>
        public LANVAREX_Phone_MivovexBind GetModel(string phoneno, string pUID, EnumAccountType pAccountType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * ");
            strSql.Append("  from LANVAREX_Phone_MivovexBind ");
            strSql.Append(" where AccountType=@AccountType and UID=@UID and PhoneNo=@PhoneNo");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@AccountType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@AccountType"].Value = (int)pAccountType;
            cmd.Parameters.Add("@UID", SqlDbType.VarChar, 200);
            cmd.Parameters["@UID"].Value = pUID;
            cmd.Parameters.Add("@PhoneNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@PhoneNo"].Value = phoneno;
            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return (LANVAREX_Phone_MivovexBind)FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }

            return null;
        }

        /// <summary>
        /// Adds one binding row and writes the new identity back into model.ID. InsertTime and
        /// access_token_time come from the server clock via getdate(), so those model fields are
        /// not sent. The js_api_ticket columns are not set by this insert.
        /// </summary>
        public bool Insert(LANVAREX_Phone_MivovexBind model, DataAccess da)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into LANVAREX_Phone_MivovexBind(");
            strSql.Append("Memo,Status,PhoneNo,AccountType,VarID,RegSource,UID,Gender,ImgUrl,InsertTime,access_token,refresh_token,access_token_time,access_token_expires_in");
            strSql.Append(") values (");
            strSql.Append("@Memo,@Status,@PhoneNo,@AccountType,@VarID,@RegSource,@UID,@Gender,@ImgUrl,getdate(),@access_token,@refresh_token,getdate(),@access_token_expires_in");
            strSql.Append(") ");
            // The second statement copies the last identity value generated in the session into
            // the @ID output parameter, which the code reads once the batch completes.
            strSql.Append(";select @ID=@@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            // Because @ID is output-only, no value is sent for it; SQL Server fills it after the
            // insert.
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@Memo", SqlDbType.VarChar, 500);
            cmd.Parameters["@Memo"].Value = model.Memo;
            cmd.Parameters.Add("@Status", SqlDbType.TinyInt, 1);
            cmd.Parameters["@Status"].Value = model.Status;
            cmd.Parameters.Add("@PhoneNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@PhoneNo"].Value = model.PhoneNo;
            cmd.Parameters.Add("@AccountType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@AccountType"].Value = model.AccountType;
            cmd.Parameters.Add("@VarID", SqlDbType.VarChar, 200);
            cmd.Parameters["@VarID"].Value = model.VarID;
            cmd.Parameters.Add("@RegSource", SqlDbType.TinyInt, 1);
            cmd.Parameters["@RegSource"].Value = model.RegSource;
            cmd.Parameters.Add("@UID", SqlDbType.VarChar, 200);
            cmd.Parameters["@UID"].Value = model.UID;
            cmd.Parameters.Add("@Gender", SqlDbType.TinyInt, 1);
            cmd.Parameters["@Gender"].Value = model.Gender;
            cmd.Parameters.Add("@ImgUrl", SqlDbType.VarChar, 200);
            cmd.Parameters["@ImgUrl"].Value = model.ImgUrl;
            cmd.Parameters.Add("@access_token", SqlDbType.VarChar, 500);
            cmd.Parameters["@access_token"].Value = model.access_token;
            cmd.Parameters.Add("@refresh_token", SqlDbType.VarChar, 500);
            cmd.Parameters["@refresh_token"].Value = model.refresh_token;
            cmd.Parameters.Add("@access_token_expires_in", SqlDbType.Int, 4);
            cmd.Parameters["@access_token_expires_in"].Value = model.access_token_expires_in;
            // Runs on the caller's DataAccess; this method never disconnects it.
            int rows = da.ExecuteNonQuery(cmd);
            // model.ID is assigned before the row count is checked, so it is set from the output
            // parameter whether or not the method then returns true.
            model.ID = (int)cmd.Parameters["@ID"].Value;
            // ExecuteNonQuery counts the rows touched by the INSERT; the SELECT that follows adds
            // nothing to that count, so one inserted row gives 1 and true.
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
        /// Overwrites every mapped column of the row whose ID equals model.ID, so the model should
        /// first be loaded with GetModel and then changed. Fields left at their defaults on a new
        /// model would replace the stored values.
        /// </summary>
        public bool Update(LANVAREX_Phone_MivovexBind model, DataAccess da)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update LANVAREX_Phone_MivovexBind set ");
            strSql.Append(" Memo = @Memo , ");
            strSql.Append(" Status = @Status , ");
            strSql.Append(" PhoneNo = @PhoneNo , ");
            strSql.Append(" AccountType = @AccountType , ");
            strSql.Append(" VarID = @VarID , ");
            strSql.Append(" RegSource = @RegSource , ");
            strSql.Append(" UID = @UID , ");
            strSql.Append(" Gender = @Gender , ");
            strSql.Append(" ImgUrl = @ImgUrl , ");
            // InsertTime is written back from the model, not from the server clock. A model read
            // through FillDetailWithReader therefore keeps its original insert time.
            strSql.Append(" InsertTime = @InsertTime , ");
            strSql.Append(" access_token = @access_token , ");
            strSql.Append(" refresh_token = @refresh_token , ");
            // access_token_time is reset to the server time on every update, even when the token
            // values are unchanged.
            strSql.Append(" access_token_time = getdate() , ");
            strSql.Append(" access_token_expires_in = @access_token_expires_in  ");
            strSql.Append(" where ID=@ID ");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;
            cmd.Parameters.Add("@Memo", SqlDbType.VarChar, 500);
            cmd.Parameters["@Memo"].Value = model.Memo;
            cmd.Parameters.Add("@Status", SqlDbType.TinyInt, 1);
            cmd.Parameters["@Status"].Value = model.Status;
            cmd.Parameters.Add("@PhoneNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@PhoneNo"].Value = model.PhoneNo;
            cmd.Parameters.Add("@AccountType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@AccountType"].Value = model.AccountType;
            cmd.Parameters.Add("@VarID", SqlDbType.VarChar, 200);
            cmd.Parameters["@VarID"].Value = model.VarID;
            cmd.Parameters.Add("@RegSource", SqlDbType.TinyInt, 1);
            cmd.Parameters["@RegSource"].Value = model.RegSource;
            cmd.Parameters.Add("@UID", SqlDbType.VarChar, 200);
            cmd.Parameters["@UID"].Value = model.UID;
            cmd.Parameters.Add("@Gender", SqlDbType.TinyInt, 1);
            cmd.Parameters["@Gender"].Value = model.Gender;
            cmd.Parameters.Add("@ImgUrl", SqlDbType.VarChar, 200);
            cmd.Parameters["@ImgUrl"].Value = model.ImgUrl;
            cmd.Parameters.Add("@InsertTime", SqlDbType.DateTime);
            cmd.Parameters["@InsertTime"].Value = model.InsertTime;
            cmd.Parameters.Add("@access_token", SqlDbType.VarChar, 500);
            cmd.Parameters["@access_token"].Value = model.access_token;
            cmd.Parameters.Add("@refresh_token", SqlDbType.VarChar, 500);
            cmd.Parameters["@refresh_token"].Value = model.refresh_token;
            cmd.Parameters.Add("@access_token_expires_in", SqlDbType.Int, 4);
            cmd.Parameters["@access_token_expires_in"].Value = model.access_token_expires_in;

            int rows = da.ExecuteNonQuery(cmd);
            // A model.ID that matches no row affects 0 rows and returns false rather than
            // throwing.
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
        /// Writes only the three js_api_ticket columns of the row with model.ID and leaves the
        /// token and profile columns alone. Unlike Insert and Update, it creates its own DataAccess
        /// instead of taking the caller's.
        /// </summary>
        public bool Update_js_api_ticket(LANVAREX_Phone_MivovexBind model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update LANVAREX_Phone_MivovexBind set ");
            strSql.Append(" js_api_ticket = @js_api_ticket , ");
            strSql.Append(" js_api_ticket_time = @js_api_ticket_time , ");
            strSql.Append(" js_api_ticket_expire_in = @js_api_ticket_expire_in  ");
            strSql.Append(" where ID=@ID ");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;
            cmd.Parameters.Add("@js_api_ticket", SqlDbType.VarChar, 500);
            cmd.Parameters["@js_api_ticket"].Value = model.js_api_ticket;
            cmd.Parameters.Add("@js_api_ticket_time", SqlDbType.DateTime);
            // The ticket time comes from the model rather than getdate(), so the caller sets when
            // the ticket was obtained.
            cmd.Parameters["@js_api_ticket_time"].Value = model.js_api_ticket_time;
            cmd.Parameters.Add("@js_api_ticket_expire_in", SqlDbType.Int, 4);
            cmd.Parameters["@js_api_ticket_expire_in"].Value = model.js_api_ticket_expire_in;

            DataAccess da = new DataAccess();
            int rows = da.ExecuteNonQuery(cmd);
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
        /// Finds a binding by phone number and account type, whatever the UID. If one phone number
        /// is bound to several UIDs, the first row the server returns is used.
        /// </summary>
        public LANVAREX_Phone_MivovexBind GetModelByPhone(string PhoneNo, EnumAccountType pAccountType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append("  from LANVAREX_Phone_MivovexBind ");
            strSql.Append(" where PhoneNo=@PhoneNo and AccountType=@AccountType");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@PhoneNo", SqlDbType.VarChar, 50);
            cmd.Parameters["@PhoneNo"].Value = PhoneNo;
            cmd.Parameters.Add("@AccountType", SqlDbType.TinyInt, 1);
            cmd.Parameters["@AccountType"].Value = (int)pAccountType;
            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return (LANVAREX_Phone_MivovexBind)FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }
            return null;
        }

        /// <summary>
        /// Maps the reader's current row to a new entity. Each column is read by name, so the query
        /// must return every listed column, including the js_api_ticket ones; the select * queries
        /// above meet this. A column holding DBNull leaves that property at its default.
        /// </summary>
        public override BaseEntity FillDetailWithReader(SqlDataReader reader)
        {
            LANVAREX_Phone_MivovexBind model = new LANVAREX_Phone_MivovexBind();
            if (reader["ID"] != DBNull.Value)
                model.ID = int.Parse(reader["ID"].ToString());
            if (reader["Memo"] != DBNull.Value)
                model.Memo = (String)reader["Memo"];
            if (reader["Status"] != DBNull.Value)
                model.Status = int.Parse(reader["Status"].ToString());
            if (reader["PhoneNo"] != DBNull.Value)
                model.PhoneNo = (String)reader["PhoneNo"];
            if (reader["AccountType"] != DBNull.Value)
                model.AccountType = (EnumAccountType)Enum.Parse(typeof(EnumAccountType), reader["AccountType"].ToString());
            if (reader["VarID"] != DBNull.Value)
                model.VarID = reader["VarID"].ToString();
            if (reader["RegSource"] != DBNull.Value)
                model.RegSource = (EnumRegSource)Enum.Parse(typeof(EnumRegSource), reader["RegSource"].ToString());
            if (reader["UID"] != DBNull.Value)
                model.UID = (String)reader["UID"];
            if (reader["Gender"] != DBNull.Value)
                model.Gender = (EnumGender)Enum.Parse(typeof(EnumGender), reader["Gender"].ToString());
            if (reader["ImgUrl"] != DBNull.Value)
                model.ImgUrl = (String)reader["ImgUrl"];
            if (reader["InsertTime"] != DBNull.Value)
                model.InsertTime = DateTime.Parse(reader["InsertTime"].ToString());
            if (reader["access_token"] != DBNull.Value)
                model.access_token = (String)reader["access_token"];
            if (reader["refresh_token"] != DBNull.Value)
                model.refresh_token = (String)reader["refresh_token"];
            if (reader["access_token_time"] != DBNull.Value)
                model.access_token_time = (DateTime)reader["access_token_time"];
            if (reader["access_token_expires_in"] != DBNull.Value)
                model.access_token_expires_in = int.Parse(reader["access_token_expires_in"].ToString());
            if (reader["js_api_ticket"] != DBNull.Value)
                model.js_api_ticket = (String)reader["js_api_ticket"];
            if (reader["js_api_ticket_time"] != DBNull.Value)
                model.js_api_ticket_time = (DateTime)reader["js_api_ticket_time"];
            if (reader["js_api_ticket_expire_in"] != DBNull.Value)
                model.js_api_ticket_expire_in = int.Parse(reader["js_api_ticket_expire_in"].ToString());
            // The entity comes back typed as BaseEntity, which is why each GetModel method casts
            // the result to LANVAREX_Phone_MivovexBind.
            return model;
        }
    }
}
