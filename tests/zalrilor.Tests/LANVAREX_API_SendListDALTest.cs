/*
 * Tests LANVAREX_API_SendListDAL, a list of outgoing API calls. Rows are added through a helper
 * with a chosen status and send count, UpdateStatus records a send attempt, and GetObjectsList
 * picks out the pending rows. Statuses come from TestData.Number so that the pending queries match
 * only this test's rows.
 */
using System.Collections.Generic;
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_API_SendListDALTest
    {
        /// <summary>
        /// Each row gets its own SendKey, which GetModel uses as the lookup key.
        /// </summary>
        private static LANVAREX_API_SendList Insert(string phone, int status, int sendCount)
        {
            LANVAREX_API_SendList model = new LANVAREX_API_SendList
            {
                CreateTime = TestData.Time(0), Status = (LANVAREX_API_SendList.EnumSendStatus)status, Api_Input = "{\"phone\":\"" + phone + "\"}",
                Api_Target = "http://localhost/api", Api_Token = "token", SendCount = sendCount, SendKey = TestData.Key("key"), PhoneNo = phone,
            };
            Assert.True(new LANVAREX_API_SendListDAL().Insert(model));
            return model;
        }

        /// <summary>
        /// Casts plain numbers to the nested status enum that GetObjectsList takes.
        /// </summary>
        private static LANVAREX_API_SendList.EnumSendStatus[] Statuses(params int[] values)
        {
            return System.Array.ConvertAll(values, v => (LANVAREX_API_SendList.EnumSendStatus)v);
        }

        [Fact]
        public void InsertUpdateAndRead()
        {
            LANVAREX_API_SendListDAL dal = new LANVAREX_API_SendListDAL();
            string phone = TestData.Key("1");
            int status = TestData.Number();
            LANVAREX_API_SendList a = Insert(phone, status, 0);
            LANVAREX_API_SendList b = Insert(phone, status, 0);

            a.Status = (LANVAREX_API_SendList.EnumSendStatus)(status + 1);
            a.SendCount = 1;
            a.ResultMessage = "发送成功";
            // UpdateStatus is expected to write Status, SendCount and ResultMessage together.
            Assert.True(dal.UpdateStatus(a));

            LANVAREX_API_SendList got = dal.GetModel(a.SendKey);
            Assert.Equal((LANVAREX_API_SendList.EnumSendStatus)(status + 1), got.Status);
            Assert.Equal(new object[] { 1, "发送成功", phone, a.Api_Input, a.CreateTime }, new object[] { got.SendCount, got.ResultMessage, got.PhoneNo, got.Api_Input, got.CreateTime });

            // a has moved to status + 1, so only b still matches the requested status.
            List<LANVAREX_API_SendList> pending = dal.GetObjectsList(10, 3, Statuses(status));
            Assert.Contains(pending, x => x.ID == b.ID);
            Assert.DoesNotContain(pending, x => x.ID == a.ID);

            Assert.Equal(phone, dal.GetDataSet(b.ID).Tables[0].Rows[0]["PhoneNo"]);
            int count;
            // Ascending ID puts a, which was inserted first, at the head of the page.
            DataSet page = dal.GetDataSetByPage(0, 10, "ID", "asc", " and PhoneNo='" + phone + "'", "", out count);
            Assert.Equal(2, count);
            Assert.Equal(a.ID, page.Tables[0].Rows[0]["ID"]);
        }

        [Fact]
        public void GetObjectsList_HonoursTopStatusesAndFailCount()
        {
            LANVAREX_API_SendListDAL dal = new LANVAREX_API_SendListDAL();
            string phone = TestData.Key("1");
            int s = TestData.Number();
            LANVAREX_API_SendList first = Insert(phone, s, 0);
            LANVAREX_API_SendList second = Insert(phone, s + 1, 2);
            Insert(phone, s + 1, 3);
            Insert(phone, s + 2, 0);
            LANVAREX_API_SendList fourth = Insert(phone, s, 1);

            // Of the five rows, the one with status s + 2 is left out by status, and the one with
            // SendCount 3 is left out by the limit of 3. That leaves first, second and fourth, in
            // ID order.
            List<LANVAREX_API_SendList> list = dal.GetObjectsList(10, 3, Statuses(s, s + 1));
            Assert.Equal(new[] { first.ID, second.ID, fourth.ID }, list.ConvertAll(x => x.ID).ToArray());
            // A top of 2 keeps only the first two of those three rows.
            Assert.Equal(new[] { first.ID, second.ID }, dal.GetObjectsList(2, 3, Statuses(s, s + 1)).ConvertAll(x => x.ID).ToArray());
        }
    }
}
