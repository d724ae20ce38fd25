/*
 * Tests LANVAREX_Page_RouterDAL, which stores page routes by RounterKey. Routes are inserted,
 * checked with Exists, updated, and read back by key, by RounterFrom, by ID and as the list for
 * one status. The last test points the connection setting at an unreachable server and expects the
 * SqlException to reach the caller.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_Page_RouterDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            LANVAREX_Page_RouterDAL dal = new LANVAREX_Page_RouterDAL();
            string key = TestData.Key("home"), from = TestData.Key("from");
            // For a non-negative number this keeps the status between 50 and 249; for example,
            // 1234 gives 1234 % 200 + 50 = 84.
            int status = TestData.Number() % 200 + 50;
            // The 5000-character path checks that long paths are stored in full.
            LANVAREX_Page_Router a = new LANVAREX_Page_Router
            {
                RounterKey = key, RounterName = "首页", RounterPath = "/pages/" + new string('a', 5000), RounterFrom = from,
                RounterRedirectPath = "/login", RounterStatus = (EnumCommonStatus)status, InTime = TestData.Time(0),
            };
            LANVAREX_Page_Router b = new LANVAREX_Page_Router
            {
                RounterKey = TestData.Key("about"), RounterName = "关于", RounterPath = "/about", RounterFrom = "", RounterRedirectPath = "",
                RounterStatus = (EnumCommonStatus)status, InTime = TestData.Time(0),
            };
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));
            Assert.True(dal.Exists(key));

            a.RounterName = "我的首页";
            a.RounterRedirectPath = "/home";
            Assert.True(dal.Update(a));

            LANVAREX_Page_Router got = dal.GetModel(key);
            // The updated name and redirect come back together with the fields that were left
            // unchanged.
            Assert.Equal(new object[] { a.ID, "我的首页", a.RounterPath, from, "/home", (EnumCommonStatus)status, a.InTime },
                new object[] { got.ID, got.RounterName, got.RounterPath, got.RounterFrom, got.RounterRedirectPath, got.RounterStatus, got.InTime });
            Assert.Equal(a.ID, dal.GetModelFrom(from).ID);
            Assert.Equal(b.RounterKey, ((LANVAREX_Page_Router)dal.GetObjectByID(b.ID)).RounterKey);

            List<LANVAREX_Page_Router> routes = dal.GetRoutes((EnumCommonStatus)status);
            // Among this test's two routes, b's key is expected to come before a's.
            Assert.Equal(new[] { b.RounterKey, key }, routes.FindAll(r => r.RounterKey == key || r.RounterKey == b.RounterKey).ConvertAll(r => r.RounterKey).ToArray());
            // GetRoutes returns only routes with the requested status.
            Assert.True(routes.TrueForAll(r => r.RounterStatus == (EnumCommonStatus)status));
        }

        [Fact]
        public void Exists_FalseForAnUnknownKey()
        {
            Assert.False(new LANVAREX_Page_RouterDAL().Exists(TestData.Key("none")));
        }

        [Fact]
        public void Exists_DatabaseUnreachableThrows()
        {
            // The DAL is built and called inside the callback, while ConnectString points at the
            // unreachable server.
            TestData.WithSetting("ConnectString", TestData.SqlServerUnreachable,
                () => Assert.Throws<SqlException>(() => new LANVAREX_Page_RouterDAL().Exists("home")));
        }
    }
}
