/*
 * Shared helpers for tests that all use one database: unique keys, random numbers, whole-second
 * times, raw SQL, and a temporary override of an app setting. Because WithSetting changes
 * process-wide configuration, the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlClient;
using System.Reflection;
using com.alrato.zalrilor.FrameWork;
using Xunit;

// WithSetting 改的是全进程共用的配置，测试不并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace com.alrato.zalrilor.Tests
{
    /// <summary>
    /// 测试共用一个数据库：每个测试用自己的键
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// 指向无人监听的端口
        /// </summary>
        public const string SqlServerUnreachable = "Data Source=127.0.0.1,1;Initial Catalog=zalrilor;User ID=zalrilor;Password=x;Encrypt=false;Connect Timeout=2";

        public static string Key(string prefix)
        {
            // The first 10 hex characters of a new GUID go after the prefix; for example
            // Key("app") gives "app" plus 10 hex digits.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// 用作状态等数字键
        /// </summary>
        public static int Number()
        {
            // The value falls between 1000 inclusive and 1,000,000,000 exclusive.
            return Random.Shared.Next(1000, 1000000000);
        }

        /// <summary>
        /// 整秒的时间，datetime 往返后不变
        /// </summary>
        public static DateTime Time(double hoursFromNow)
        {
            DateTime t = DateTime.Now.AddHours(hoursFromNow);
            // Rebuilding from the parts drops milliseconds and ticks. The result has Unspecified
            // kind, which DateTime equality ignores.
            return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
        }

        /// <summary>
        /// 设置 DAL 不写入的列（由后台其他部分维护）
        /// </summary>
        public static void Execute(string sql)
        {
            new DataAccess().ExecuteNonQuery(new SqlCommand(sql));
        }

        /// <summary>
        /// 临时改写 appSettings 中的一项（如指向无人监听的端口），执行后还原
        /// </summary>
        public static void WithSetting(string key, string value, Action action)
        {
            NameValueCollection settings = ConfigurationManager.AppSettings;
            // AppSettings is read-only, so the private _readOnly flag is cleared by reflection for
            // the write and set again afterwards.
            FieldInfo readOnly = typeof(NameObjectCollectionBase).GetField("_readOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            // The old value is kept for restoring. If the key was absent it is null, and after
            // restoring the key remains with a null value.
            string saved = settings[key];
            readOnly.SetValue(settings, false);
            settings[key] = value;
            try
            {
                action();
            }
            finally
            {
                // This runs in finally, so the setting and the read-only flag are restored even
                // when the action throws or an assertion fails.
                settings[key] = saved;
                readOnly.SetValue(settings, true);
            }
        }
    }
}
