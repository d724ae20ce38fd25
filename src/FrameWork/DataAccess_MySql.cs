/*
 * Reads MySQL data on one MySqlConnection per instance. ExecuteReader opens the connection only if
 * it is not already open and returns the reader with the connection still open, and DisConnect
 * closes it once the caller has read the results.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace com.alrato.zalrilor.FrameWork
{
    /// <summary>
    /// MySQL 数据访问类：一个实例持有一个连接，直到调用 DisConnect()
    /// </summary>
    public class DataAccess_MySql
    {
        private MySqlConnection conn;

        public DataAccess_MySql(string connectionString)
        {
            conn = new MySqlConnection(connectionString);
        }

        public MySqlDataReader ExecuteReader(MySqlCommand cmd)
        {
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.Connection = conn;
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// 关闭连接（连接回到连接池）
        /// </summary>
        public void DisConnect()
        {
            conn.Close();
        }
    }
}
