/*
 * Checks the property-list reader against MySQL, writing the rows directly because only a read
 * method of the layer is used here. It also checks that a connection failure comes out as a
 * MySqlException rather than an empty list.
 */
using System.Collections.Generic;
using System.Configuration;
using MySql.Data.MySqlClient;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class Net_Project_DetailDALTest
    {
        [Fact]
        public void GetObjectsList_ReturnsPropertiesInIdOrder()
        {
            // The reader uses the connection string under this app setting, and the test inserts
            // through that same database.
            using (MySqlConnection conn = new MySqlConnection(ConfigurationManager.AppSettings["ConnectString_API"]))
            {
                conn.Open();
                // Both rows go in one statement. PD-002 comes first so the expected order follows
                // insertion id rather than code. Column title maps to name and addressFull to
                // address.
                new MySqlCommand("INSERT INTO t_landed_property(city,code,title,addressFull,lat,lng) VALUES "
                    + "('上海','PD-002','浦东花园','上海市浦东新区世纪大道1号','31.2304','121.4737'),"
                    + "('北京','PD-001','朝阳公寓','北京市朝阳区建国路8号','39.9042','116.4074')", conn).ExecuteNonQuery();
            }

            List<Net_Project_Detail> list = new Net_Project_DetailDAL().GetObjectsList();

            // Other rows may already be in the table, so the test finds its first row by code.
            int first = list.FindIndex(p => p.code == "PD-002");
            Assert.True(first >= 0);
            // The next row is taken to be the second one inserted, which relies on ids from the
            // single insert being adjacent in the list.
            Net_Project_Detail a = list[first], b = list[first + 1];
            Assert.Equal(new[] { "上海", "PD-002", "浦东花园", "上海市浦东新区世纪大道1号", "31.2304", "121.4737" },
                new[] { a.city, a.code, a.name, a.address, a.lat, a.lng });
            Assert.Equal(new[] { "北京", "PD-001", "朝阳公寓", "北京市朝阳区建国路8号", "39.9042", "116.4074" },
                new[] { b.city, b.code, b.name, b.address, b.lat, b.lng });
        }

        [Fact]
        public void GetObjectsList_DatabaseUnreachableThrows()
        {
            // Port 1 with a 2-second connect timeout makes the connection fail quickly.
            // WithSetting puts the original string back afterwards.
            TestData.WithSetting("ConnectString_API", "Server=127.0.0.1;Port=1;Database=zalrilor_api;Uid=zalrilor;Pwd=x;SslMode=Disabled;Connection Timeout=2",
                () => Assert.Throws<MySqlException>(() => new Net_Project_DetailDAL().GetObjectsList()));
        }
    }
}
