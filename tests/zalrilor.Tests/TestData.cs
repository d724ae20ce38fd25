using System;
using System.Data.SqlClient;
using com.alrato.zalrilor.FrameWork;

namespace com.alrato.zalrilor.Tests
{
    /// <summary>
    /// 测试共用一个数据库：每个测试用自己的键
    /// </summary>
    public static class TestData
    {
        public static string Key(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// 用作状态等数字键
        /// </summary>
        public static int Number()
        {
            return Random.Shared.Next(1000, 1000000000);
        }

        /// <summary>
        /// 整秒的时间，datetime 往返后不变
        /// </summary>
        public static DateTime Time(double hoursFromNow)
        {
            DateTime t = DateTime.Now.AddHours(hoursFromNow);
            return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
        }

        /// <summary>
        /// 设置 DAL 不写入的列（由后台其他部分维护）
        /// </summary>
        public static void Execute(string sql)
        {
            new DataAccess().ExecuteNonQuery(new SqlCommand(sql));
        }
    }
}
