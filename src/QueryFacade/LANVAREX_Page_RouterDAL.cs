/*
 * Reads and writes rows of the LANVAREX_Page_Router table through parameterized SqlCommand
 * objects, each run on a new DataAccess instance. Lookups by key, by RounterFrom or by status pass
 * every row through the FillDetailWithReader override, which maps columns onto a
 * LANVAREX_Page_Router entity. A column that is added to the table therefore has to be mapped
 * there and added to the explicit column lists. The read methods call DisConnect in a finally
 * block after the reader is consumed. Insert and Update run a non-query and report success as a
 * row count above zero.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.EntityFacade;
using System.Collections.Generic;

namespace com.alrato.zalrilor.QueryFacade
{
    /// <summary>
    /// 数据访问类:LANVAREX_Page_Router
    /// </summary>
    public class LANVAREX_Page_RouterDAL : QueryBase
    {
        /// <summary>
        /// 获取表名
        /// </summary>
        /// <returns></returns>
        public override string GetTableName()
        {
            // The table name is also written literally into every SQL string in this class, so
            // this value and those strings must change together.
            return "LANVAREX_Page_Router";
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string RounterKey)
        {
            // Counts the matching rows rather than fetching them; the alias icount is the column
            // read back below.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) as icount  ");
            strSql.Append("  from LANVAREX_Page_Router ");
            strSql.Append(" where ");
            strSql.Append(" RounterKey = @RounterKey  ");
            SqlCommand command = new SqlCommand(strSql.ToString());
            // The length 450 is the same one used for RounterKey in GetModel, Insert and Update.
            command.Parameters.Add("@RounterKey", SqlDbType.NVarChar, 450);
            command.Parameters["@RounterKey"].Value = RounterKey;
            DataAccess dataAccess = new DataAccess();
            try
            {
                // A count with no GROUP BY returns exactly one row, so Read normally succeeds and
                // the outer else is only a fallback.
                SqlDataReader reader = dataAccess.ExecuteReader(command);
                if (reader.Read())
                {
                    // The count arrives as an object and is turned into text, then parsed; for
                    // example a count of 2 becomes "2", then 2, and the method returns true.
                    if (int.Parse(reader["icount"].ToString()) > 0)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, and the finally below still runs
                // before the exception leaves the method.
                throw;
            }
            finally
            {
                // Runs on every exit path, including the returns inside the try, so the connection
                // is released whether the query succeeds or throws.
                dataAccess.DisConnect();
            }
        }


        /// <summary>
        /// 获取路由配置
        /// </summary>
        public List<LANVAREX_Page_Router> GetRoutes(EnumCommonStatus RounterStatus)
        {
            // Starts empty, so a status with no matching rows yields an empty list rather than
            // null.
            List<LANVAREX_Page_Router> routerList = new List<LANVAREX_Page_Router>();
            StringBuilder strSql = new StringBuilder();
            // The list has to cover every column FillDetailWithReader reads, because indexing a
            // missing column name on a SqlDataReader throws.
            strSql.Append("select ID, RounterKey, RounterName,RounterPath, RounterFrom, RounterRedirectPath, RounterStatus, InTime  ");
            strSql.Append("  from LANVAREX_Page_Router ");
            strSql.Append("  where RounterStatus=@RounterStatus ");
            // Ordering by key gives callers the routes in a stable sequence.
            strSql.Append("  order by RounterKey ");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@RounterStatus", SqlDbType.TinyInt);
            // The enum is cast to its integer so it matches the TinyInt column;
            // FillDetailWithReader turns that integer back into the enum.
            command.Parameters["@RounterStatus"].Value = (int)RounterStatus;
            DataAccess dataAccess = new DataAccess();
            try
            {
                SqlDataReader reader = dataAccess.ExecuteReader(command);
                while (reader.Read())
                {
                    // The override is declared to return BaseEntity, so each row is cast back to
                    // the concrete router type.
                    routerList.Add((LANVAREX_Page_Router)FillDetailWithReader(reader));
                }
            }
            finally
            {
                dataAccess.DisConnect();
            }
            // Returned after the finally has disconnected; the list holds fully built entities, so
            // callers never touch the reader.
            return routerList;

        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Insert(LANVAREX_Page_Router model)
        {
            // Builds a two-statement batch: the insert, then copying the new identity value into
            // the @ID output parameter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into LANVAREX_Page_Router(");
            strSql.Append("RounterKey,RounterName,RounterPath,RounterFrom,RounterRedirectPath,RounterStatus,InTime");
            strSql.Append(") values (");
            strSql.Append("@RounterKey,@RounterName,@RounterPath,@RounterFrom,@RounterRedirectPath,@RounterStatus,@InTime");
            strSql.Append(") ");
            strSql.Append(";select @ID=@@IDENTITY");
            SqlCommand command = new SqlCommand(strSql.ToString());
            // Output-only parameter with no value set; it receives a value only once
            // ExecuteNonQuery has run the batch.
            command.Parameters.Add("@ID", SqlDbType.Int, 4);
            command.Parameters["@ID"].Direction = ParameterDirection.Output;
            command.Parameters.Add("@RounterName", SqlDbType.NVarChar, 50);
            command.Parameters["@RounterName"].Value = model.RounterName;
            command.Parameters.Add("@RounterKey", SqlDbType.NVarChar, 450);
            command.Parameters["@RounterKey"].Value = model.RounterKey;
            // Size -1 declares the path parameters as NVarChar(max).
            command.Parameters.Add("@RounterPath", SqlDbType.NVarChar, -1);
            command.Parameters["@RounterPath"].Value = model.RounterPath;
            command.Parameters.Add("@RounterFrom", SqlDbType.NVarChar, 50);
            command.Parameters["@RounterFrom"].Value = model.RounterFrom;
            command.Parameters.Add("@RounterRedirectPath", SqlDbType.NVarChar, -1);
            command.Parameters["@RounterRedirectPath"].Value = model.RounterRedirectPath;
            command.Parameters.Add("@RounterStatus", SqlDbType.TinyInt, 1);
            command.Parameters["@RounterStatus"].Value = model.RounterStatus;
            command.Parameters.Add("@InTime", SqlDbType.DateTime);
            command.Parameters["@InTime"].Value = model.InTime;
            DataAccess dataAccess = new DataAccess();
            int result = dataAccess.ExecuteNonQuery(command);

            // Must follow ExecuteNonQuery; it writes the identity onto the caller's model as a
            // side effect, and the unboxing cast throws if @ID came back as DBNull.
            model.ID = (int)command.Parameters["@ID"].Value;

            // ExecuteNonQuery reports the number of rows affected, so an insert that touched no
            // row returns false.
            if (result > 0)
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
        public bool Update(LANVAREX_Page_Router model)
        {
            // RounterKey is both the match condition and one of the SET values from the same
            // parameter, so this method cannot change a row's key, and ID is left untouched.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update LANVAREX_Page_Router set ");
            strSql.Append(" RounterName = @RounterName , ");
            strSql.Append(" RounterKey = @RounterKey , ");
            strSql.Append(" RounterPath = @RounterPath , ");
            strSql.Append(" RounterFrom = @RounterFrom , ");
            strSql.Append(" RounterRedirectPath = @RounterRedirectPath , ");
            strSql.Append(" RounterStatus = @RounterStatus , ");
            strSql.Append(" InTime = @InTime  ");
            // When no row has this key, zero rows are affected and the method returns false
            // instead of inserting.
            strSql.Append(" where RounterKey=@RounterKey  ");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@RounterName", SqlDbType.NVarChar, 50);
            command.Parameters["@RounterName"].Value = model.RounterName;
            command.Parameters.Add("@RounterKey", SqlDbType.NVarChar, 450);
            command.Parameters["@RounterKey"].Value = model.RounterKey;
            command.Parameters.Add("@RounterPath", SqlDbType.NVarChar, -1);
            command.Parameters["@RounterPath"].Value = model.RounterPath;
            command.Parameters.Add("@RounterFrom", SqlDbType.NVarChar, 50);
            command.Parameters["@RounterFrom"].Value = model.RounterFrom;
            command.Parameters.Add("@RounterRedirectPath", SqlDbType.NVarChar, -1);
            command.Parameters["@RounterRedirectPath"].Value = model.RounterRedirectPath;
            command.Parameters.Add("@RounterStatus", SqlDbType.TinyInt, 1);
            command.Parameters["@RounterStatus"].Value = model.RounterStatus;
            command.Parameters.Add("@InTime", SqlDbType.DateTime);
            command.Parameters["@InTime"].Value = model.InTime;
            DataAccess dataAccess = new DataAccess();
            int result = dataAccess.ExecuteNonQuery(command);
            // Also returns true when several rows share the key, since every one of them is
            // updated.
            if (result > 0)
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
        public LANVAREX_Page_Router GetModel(string RounterKey)
        {

            // Selects the same columns as GetRoutes so that FillDetailWithReader finds every
            // column it reads.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID, RounterKey,RounterName, RounterPath, RounterFrom, RounterRedirectPath, RounterStatus, InTime  ");
            strSql.Append("  from LANVAREX_Page_Router ");
            strSql.Append(" where RounterKey=@RounterKey ");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@RounterKey", SqlDbType.NVarChar, 450);
            command.Parameters["@RounterKey"].Value = RounterKey;
            DataAccess dataAccess = new DataAccess();
            try
            {
                SqlDataReader reader = dataAccess.ExecuteReader(command);
                // Only the first row is mapped; an unknown key skips this block and falls through
                // to null once the finally has run.
                if (reader.Read())
                {
                    return (LANVAREX_Page_Router)FillDetailWithReader(reader);
                }
            }
            finally
            {
                dataAccess.DisConnect();

            }

            // Null means no row exists for the key.
            return null;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <returns></returns>
        public LANVAREX_Page_Router GetModelFrom(string RounterFrom)
        {

            // select * returns every column of the table, including all the ones
            // FillDetailWithReader reads.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select *  ");
            strSql.Append("  from LANVAREX_Page_Router ");
            strSql.Append(" where RounterFrom=@RounterFrom ");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@RounterFrom", SqlDbType.NVarChar, 450);
            command.Parameters["@RounterFrom"].Value = RounterFrom;
            DataAccess dataAccess = new DataAccess();
            try
            {
                SqlDataReader reader = dataAccess.ExecuteReader(command);
                // When several rows share the RounterFrom value, only the first returned is used,
                // and with no ORDER BY which row comes first is not fixed.
                if (reader.Read())
                {
                    return (LANVAREX_Page_Router)FillDetailWithReader(reader);
                }
            }
            finally
            {
                dataAccess.DisConnect();

            }

            // Null when no row matches the RounterFrom value.
            return null;
        }
        /// <summary>
        /// 重载方法，填充对象
        /// </summary>
        public override BaseEntity FillDetailWithReader(SqlDataReader reader)
        {
            // Each column is checked against DBNull first, so a NULL column leaves that property
            // at the entity's default.
            LANVAREX_Page_Router model = new LANVAREX_Page_Router();
            if (reader["ID"] != DBNull.Value)
                model.ID = int.Parse(reader["ID"].ToString());
            if (reader["RounterKey"] != DBNull.Value)
                model.RounterKey = reader["RounterKey"].ToString().Trim();
            if (reader["RounterName"] != DBNull.Value)
                model.RounterName = reader["RounterName"].ToString().Trim();
            if (reader["RounterPath"] != DBNull.Value)
                model.RounterPath = reader["RounterPath"].ToString().Trim();
            if (reader["RounterFrom"] != DBNull.Value)
                model.RounterFrom = reader["RounterFrom"].ToString().Trim();
            if (reader["RounterRedirectPath"] != DBNull.Value)
                model.RounterRedirectPath = reader["RounterRedirectPath"].ToString().Trim();
            if (reader["RounterStatus"] != DBNull.Value)
                model.RounterStatus = (EnumCommonStatus)int.Parse(reader["RounterStatus"].ToString());
            if (reader["InTime"] != DBNull.Value)
                model.InTime = DateTime.Parse(reader["InTime"].ToString());
            return model;
        }
    }
}
