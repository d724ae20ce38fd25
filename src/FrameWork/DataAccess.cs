/*
 * Runs SQL Server commands on one SqlConnection per instance, which the private Connect opens on
 * demand while reporting whether it did the opening. The reader and scalar methods leave the
 * connection open, so the caller reads the results and then calls DisConnect. ExecuteNonQuery
 * closes only a connection it opened itself, so it can run between reader calls without ending
 * that session.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace com.alrato.zalrilor.FrameWork
{
    /// <summary>
    /// SQL Server 数据访问类：一个实例持有一个连接，直到调用 DisConnect()
    /// </summary>
    public class DataAccess
    {
        private SqlConnection conn;

        /// <summary>
        /// 使用配置文件 appSettings 中的 ConnectString
        /// </summary>
        public DataAccess()
            : this(ConfigurationManager.AppSettings["ConnectString"])
        {
        }

        public DataAccess(string connectionString)
        {
            conn = new SqlConnection(connectionString);
        }

        /// <summary>
        /// 打开连接并执行查询，读取完毕后由调用方 DisConnect()
        /// </summary>
        public SqlDataReader ExecuteReader(SqlCommand cmd)
        {
            Connect();
            cmd.Connection = conn;
            // No CommandBehavior.CloseConnection is passed, so closing the returned reader leaves
            // the connection open and DisConnect is still needed.
            return cmd.ExecuteReader();
        }

        public SqlDataReader ExecuteReader(string sql, SqlParameter[] parameters)
        {
            SqlCommand cmd = new SqlCommand(sql);
            cmd.Parameters.AddRange(parameters);
            return ExecuteReader(cmd);
        }

        /// <summary>
        /// 执行增删改；连接原本未打开时，执行后即关闭
        /// </summary>
        public int ExecuteNonQuery(SqlCommand cmd)
        {
            // On a fresh instance opened is true and the connection closes after the update. If a
            // reader call had left the connection open, opened is false and the connection stays
            // open.
            bool opened = Connect();
            try
            {
                cmd.Connection = conn;
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (opened) DisConnect();
            }
        }

        public object ExecuteScalar(SqlCommand cmd)
        {
            Connect();
            cmd.Connection = conn;
            return cmd.ExecuteScalar();
        }

        public void FillDataSet(SqlCommand cmd, DataSet ds)
        {
            // No Connect here: SqlDataAdapter.Fill opens a closed connection and closes it again,
            // but leaves an open one open.
            cmd.Connection = conn;
            new SqlDataAdapter(cmd).Fill(ds);
        }

        public void FillDataSet(SqlCommand cmd, DataTable dt)
        {
            cmd.Connection = conn;
            new SqlDataAdapter(cmd).Fill(dt);
        }

        /// <summary>
        /// 关闭连接（连接回到连接池）
        /// </summary>
        public void DisConnect()
        {
            conn.Close();
        }

        /// <summary>
        /// 连接未打开时打开，返回是否由本次打开
        /// </summary>
        private bool Connect()
        {
            if (conn.State == ConnectionState.Open) return false;
            conn.Open();
            return true;
        }
    }
}
