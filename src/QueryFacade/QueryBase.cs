/*
 * Abstract base for table data-access classes. A subclass supplies the table name and a
 * row-to-entity mapper, and GetObjectByID combines them to load one row by ID. The connection
 * string comes from the ConnectString app setting unless a subclass overrides GetConnectionString.
 * The static GetDataBaseDate reads the database server's current time.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.FrameWork;

namespace com.alrato.zalrilor.QueryFacade
{
    /// <summary>
    /// DAL层基类
    /// </summary>
    public abstract class QueryBase
    {
        public abstract string GetTableName();//返回表名


        public virtual string GetConnectionString()
        {
            return ConfigurationManager.AppSettings["ConnectString"];
        }
        /// <summary>
        /// 根据ID取出对象
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public virtual BaseEntity GetObjectByID(int ID)
        {
            // ID is an int, so its text is always numeric, and the table name comes from the
            // subclass's GetTableName.
            string strSql = "select top 1 * from " + GetTableName() + " where ID=" + ID.ToString();

            SqlCommand cmd = new SqlCommand(strSql);

            DataAccess da = new DataAccess(GetConnectionString());
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return FillDetailWithReader(reader);
                }
                reader.Close();
            }
            finally
            {
                da.DisConnect();
            }
            return null;
        }

        public static DateTime GetDataBaseDate()
        {
            // Local time is the fallback if the query yields no row.
            DateTime t = DateTime.Now;
            string sql = "SELECT getdate()";
            DataAccess da = new DataAccess();
            using (SqlDataReader reader = da.ExecuteReader(sql, new SqlParameter[0]))
            {
                if (reader.Read())
                {
                    t = (DateTime)reader[0];
                }
            }

            da.DisConnect();

            return t;
        }

        /// <summary>
        /// 根据SqlDataReader填充实体
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public abstract BaseEntity FillDetailWithReader(SqlDataReader reader);
    }
}
