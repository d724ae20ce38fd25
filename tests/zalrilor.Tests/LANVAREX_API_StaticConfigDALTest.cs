/*
 * Checks LANVAREX_API_StaticConfigDAL. Two configs share a test-specific Api_Target, and raw SQL
 * sets the columns the DAL does not write. The test uses Update for the input and UpdateResult for
 * the result, then reads back by ID, through the active list and by page.
 */
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_API_StaticConfigDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            LANVAREX_API_StaticConfigDAL dal = new LANVAREX_API_StaticConfigDAL();
            string target = TestData.Key("http://localhost/");
            LANVAREX_API_StaticConfig a = new LANVAREX_API_StaticConfig { Api_Input = "{}", Api_Target = target, ResultMessage = "", ResultCode = "", SendTime = TestData.Time(-1) };
            LANVAREX_API_StaticConfig b = new LANVAREX_API_StaticConfig { Api_Input = "{}", Api_Target = target, ResultMessage = "", ResultCode = "", SendTime = TestData.Time(-1) };
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));
            // Api_Name 与 Status 不由 DAL 写入
            TestData.Execute("update LANVAREX_API_StaticConfig set Api_Name='天气', Status=1 where ID=" + a.ID);
            // Status 1 on a and 0 on b let the two rows be told apart in GetObjectsList below.
            TestData.Execute("update LANVAREX_API_StaticConfig set Status=0 where ID=" + b.ID);

            a.Api_Input = "{\"city\":\"上海\"}";
            Assert.True(dal.Update(a));
            // A 5000-character message checks that long results are kept whole.
            a.ResultMessage = new string('晴', 5000);
            a.ResultCode = "200";
            Assert.True(dal.UpdateResult(a));

            LANVAREX_API_StaticConfig got = dal.GetModel(a.ID);
            Assert.Equal(new[] { "天气", "{\"city\":\"上海\"}", target, a.ResultMessage, "200" }, new[] { got.Api_Name, got.Api_Input, got.Api_Target, got.ResultMessage, got.ResultCode });
            Assert.Equal((EnumCommonStatus)1, got.Status);
            // The stored SendTime ends up later than the earlier time the model was inserted with,
            // so one of the two updates moves it forward.
            Assert.True(got.SendTime > a.SendTime);

            // GetObjectsList returns a, with status 1, but not b, with status 0.
            Assert.Contains(dal.GetObjectsList(), x => x.ID == a.ID);
            Assert.DoesNotContain(dal.GetObjectsList(), x => x.ID == b.ID);

            Assert.Equal("200", dal.GetDataSet(a.ID).Tables[0].Rows[0]["ResultCode"]);
            int count;
            DataSet page = dal.GetDataSetByPage(0, 10, "ID", "desc", " and Api_Target='" + target + "'", "", out count);
            Assert.Equal(2, count);
            // Ordered by ID descending, b comes first, and count covers both rows with this
            // target.
            Assert.Equal(b.ID, page.Tables[0].Rows[0]["ID"]);
        }
    }
}
