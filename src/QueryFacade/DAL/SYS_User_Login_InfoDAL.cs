/*
 * Stores and looks up rows of SYS_User_Login_Info by loginname. Insert adds a row stamped with the
 * current time and writes the new identity back to model.ID. Update rewrites loginpws and Token
 * only when they are non-empty and always refreshes lastTime. GetModel reads the first row for a
 * loginname back through FillDetailWithReader, or returns null. Each method runs a parameterized
 * command through a DataAccess created with its default constructor.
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
    /// 数据访问类:SYS_User_Login_Info
    /// </summary>
    public class SYS_User_Login_InfoDAL : QueryBase
    {
        #region  BasicMethod
        /// <summary>
        /// 获取记录对应数据表的名称
        /// </summary>
        /// <returns></returns>
        public override string GetTableName()
        {
            return "SYS_User_Login_Info";
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Insert(SYS_User_Login_Info model)
        {
            StringBuilder strSql = new StringBuilder();
            // The statements here name the table directly rather than through GetTableName.
            strSql.Append("insert into SYS_User_Login_Info(");
            strSql.Append("loginname,loginpws,Token,lastTime");
            strSql.Append(") values (");
            strSql.Append("@loginname,@loginpws,@Token,@lastTime");
            strSql.Append(") ");
            strSql.Append(";select @ID=@@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            // These VarChar parameters declare no size, so the size is taken from each value.
            cmd.Parameters.Add("@loginname", SqlDbType.VarChar);
            cmd.Parameters["@loginname"].Value = model.loginname;
            cmd.Parameters.Add("@loginpws", SqlDbType.VarChar);
            cmd.Parameters["@loginpws"].Value = model.loginpws;
            cmd.Parameters.Add("@Token", SqlDbType.VarChar);
            cmd.Parameters["@Token"].Value = model.Token;
            cmd.Parameters.Add("@lastTime", SqlDbType.DateTime);
            // lastTime comes from DateTime.Now on the calling machine, so model.lastTime is not
            // used on insert.
            cmd.Parameters["@lastTime"].Value = DateTime.Now;
            DataAccess dal = new DataAccess();
            int rows = dal.ExecuteNonQuery(cmd);
            
            // This is read after execution, so model.ID holds the new row's key. The bool result
            // is true when a row was inserted.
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
        /// 更新一条数据
        /// </summary>
        public bool Update(SYS_User_Login_Info model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update SYS_User_Login_Info set ");
            // The SET clause is built from optional pieces that each end in a comma, with lastTime
            // always last so the list never ends in a comma. For example, an empty loginpws with a
            // Token set gives "Token = @Token , lastTime = @lastTime". An empty value leaves that
            // stored column as it was.
            if (model.loginpws != "")
            {
                strSql.Append(" loginpws = @loginpws , ");
            }
            if (model.Token != "")
            {
                strSql.Append(" Token = @Token , ");
            }
            strSql.Append(" lastTime = @lastTime ");
            // Every row whose loginname matches is updated, not just one.
            strSql.Append(" where loginname=@loginname ");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@loginname", SqlDbType.VarChar);
            cmd.Parameters["@loginname"].Value = model.loginname;
            // Parameters are added under the same conditions as their SET pieces, which keeps the
            // SQL text and the parameter list in step.
            if (model.loginpws != "")
            {
                cmd.Parameters.Add("@loginpws", SqlDbType.VarChar);
                cmd.Parameters["@loginpws"].Value = model.loginpws;
            }
            if (model.Token != "")
            {
                cmd.Parameters.Add("@Token", SqlDbType.VarChar);
                cmd.Parameters["@Token"].Value = model.Token;
            }
            cmd.Parameters.Add("@lastTime", SqlDbType.DateTime);
            cmd.Parameters["@lastTime"].Value = DateTime.Now;
            DataAccess dal = new DataAccess();
            int rows = dal.ExecuteNonQuery(cmd);
            // False when no row has that loginname.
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
        /// 根据登录名，得到一个对象实体
        /// </summary>
        public SYS_User_Login_Info GetModel(string loginname)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID, loginname, loginpws, Token, lastTime ");
            strSql.Append("  from SYS_User_Login_Info ");
            strSql.Append(" where loginname=@loginname");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@loginname", SqlDbType.VarChar);
            cmd.Parameters["@loginname"].Value = loginname;
            DataAccess dal = new DataAccess();
            try
            {
                SqlDataReader reader = dal.ExecuteReader(cmd);
                // Only the first row is read, and the finally block calls DisConnect whether or
                // not a row was found.
                if (reader.Read())
                {
                    return (SYS_User_Login_Info)FillDetailWithReader(reader);
                }
            }
            finally
            {
                dal.DisConnect();
            }
            return null;
        }

        #endregion  BasicMethod
        /// <summary>
        /// 将SqlDataReader中的字段值转为实体，抽象方法
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override BaseEntity FillDetailWithReader(SqlDataReader reader)
        {
            SYS_User_Login_Info model = new SYS_User_Login_Info();
            // Unlike the direct casts in the other DAL classes, ID and lastTime go through
            // ToString and Parse. They therefore accept any column type whose text parses, and
            // lastTime round-trips through the current culture's date format.
            if (reader["ID"] != DBNull.Value) model.ID = int.Parse(reader["ID"].ToString());
            if (reader["lastTime"] != DBNull.Value) model.lastTime = DateTime.Parse(reader["lastTime"].ToString());
            if (reader["loginname"] != DBNull.Value) model.loginname = (string)reader["loginname"];
            if (reader["loginpws"] != DBNull.Value) model.loginpws = (string)reader["loginpws"];
            if (reader["Token"] != DBNull.Value) model.Token = (string)reader["Token"];
            return model;
        }
    }
}
