/*
 * Demonstrates the data layer against real databases in three steps. It stores an SMS verification
 * code and reads it back by trade type and mobile number. It seeds two page routes on the first
 * run only, then lists the routes whose status is 1. It adds one property row straight into the
 * MySQL interface database if that row is not already there, then lists property details through
 * Net_Project_DetailDAL.
 */
using System;
using System.Configuration;
using MySql.Data.MySqlClient;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;

namespace com.alrato.zalrilor.Example
{
    /// <summary>
    /// 示例：后台业务层如何调用数据访问层（连接串见 App.config）
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // 发送注册验证码并校验
            LANVAREX_SMSCodeDAL smsDal = new LANVAREX_SMSCodeDAL();
            // Random.Next excludes its upper bound, so the code is a six-digit number from 100000
            // to 999998. ExpireTime is five minutes from now, and the DateTime property is left
            // unset here.
            LANVAREX_SMSCode code = new LANVAREX_SMSCode
            {
                TradeType = 1, MobileNo = "13800138000", VerifyCode = new Random().Next(100000, 999999).ToString(),
                ExpireTime = DateTime.Now.AddMinutes(5), Status = 0,
            };
            smsDal.Insert(code);
            // The stored TradeType is a byte but this lookup takes the enum, so the number 1 is
            // cast to match what was inserted. The result is used without a null check, so this
            // step relies on the row just inserted being found.
            LANVAREX_SMSCode found = smsDal.GetObjectByTradeTypeAndMobile((LANVAREX_SMSCode.EnumSMSTradeType)1, "13800138000");
            Console.WriteLine("SMS code {0} for {1}: {2}, sent {3:yyyy-MM-dd HH:mm:ss}, expires {4:HH:mm:ss}; sent today: {5}",
                found.ID, found.MobileNo, found.VerifyCode, found.DateTime, found.ExpireTime,
                smsDal.GetTotalDayCountByMobileNo("13800138000", DateTime.Now, 1));

            // 页面路由
            LANVAREX_Page_RouterDAL routerDal = new LANVAREX_Page_RouterDAL();
            // Seeding depends on the key "home" alone: once that key exists, neither route is
            // inserted again, so rerunning adds no duplicate routes.
            if (!routerDal.Exists("home"))
            {
                routerDal.Insert(new LANVAREX_Page_Router { RounterKey = "home", RounterName = "首页", RounterPath = "/pages/index", RounterFrom = "app", RounterRedirectPath = "/pages/login", RounterStatus = (EnumCommonStatus)1, InTime = DateTime.Now });
                routerDal.Insert(new LANVAREX_Page_Router { RounterKey = "mine", RounterName = "我的", RounterPath = "/pages/mine", RounterFrom = "menu", RounterRedirectPath = "", RounterStatus = (EnumCommonStatus)1, InTime = DateTime.Now });
            }
            // Only routes whose status is the value 1 are returned, and both seeded routes carry
            // that value.
            foreach (LANVAREX_Page_Router route in routerDal.GetRoutes((EnumCommonStatus)1))
            {
                Console.WriteLine("Route {0} ({1}): {2}", route.RounterKey, route.RounterName, route.RounterPath);
            }

            // 楼盘列表（MySQL 接口库；数据由其他系统写入，这里先放一条）
            using (MySqlConnection conn = new MySqlConnection(ConfigurationManager.AppSettings["ConnectString_API"]))
            {
                conn.Open();
                // INSERT … SELECT … FROM DUAL WHERE NOT EXISTS adds the HZ-001 row only when no
                // row with that code exists, so repeated runs leave a single copy.
                new MySqlCommand("INSERT INTO t_landed_property(city,code,title,addressFull,lat,lng) SELECT '杭州','HZ-001','西湖花园','杭州市西湖区文三路1号','30.2741','120.1551' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM t_landed_property WHERE code='HZ-001')", conn).ExecuteNonQuery();
            }
            // The using block has already closed the seeding connection, so this read goes through
            // the DAL alone.
            foreach (Net_Project_Detail project in new Net_Project_DetailDAL().GetObjectsList())
            {
                Console.WriteLine("Property {0} {1} in {2}: {3} ({4}, {5})", project.code, project.name, project.city, project.address, project.lat, project.lng);
            }
        }
    }
}
