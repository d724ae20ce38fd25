/*
 * Checks LANVAREX_API_ReceiveLogDAL through insert, an update that fills in the response fields,
 * lookup by ID, and delete. Insert, Update and Delete report the number of rows affected as an
 * int. GetObjectByID returns an object that has to be cast.
 */
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_API_ReceiveLogDALTest
    {
        [Fact]
        public void InsertUpdateDeleteAndRead()
        {
            LANVAREX_API_ReceiveLogDAL dal = new LANVAREX_API_ReceiveLogDAL();
            // A 9000-character ReceiveData checks that long request bodies are stored without
            // truncation. TradeType 200 checks that the byte field keeps values above 127.
            LANVAREX_API_ReceiveLog a = new LANVAREX_API_ReceiveLog
            {
                TradeType = 200, TradeCommand = "login", TradeDesp = "登录", ReceiveData = new string('x', 9000), DecodeReceiveBodyData = "{\"a\":1}",
                LocalIP = "127.0.0.1", RemoteIP = "127.0.0.2", DateTime = TestData.Time(0),
            };
            LANVAREX_API_ReceiveLog b = new LANVAREX_API_ReceiveLog
            {
                TradeType = 1, TradeCommand = "logout", TradeDesp = "退出", ReceiveData = "r", DecodeReceiveBodyData = "d",
                LocalIP = "127.0.0.1", RemoteIP = "127.0.0.3", DateTime = TestData.Time(0),
            };
            Assert.Equal(1, dal.Insert(a));
            Assert.Equal(1, dal.Insert(b));

            a.RequestSerialNo = TestData.Key("sn");
            a.ResponseData = "响应";
            a.DecodeResponseBodyData = "{}";
            a.ResponseTime = TestData.Time(0.01);
            a.ResultCode = "0000";
            a.ResultMessage = "成功";
            // Update writes the serial number and the response fields onto the existing row picked
            // by a.ID.
            Assert.Equal(1, dal.Update(a));

            LANVAREX_API_ReceiveLog got = (LANVAREX_API_ReceiveLog)dal.GetObjectByID(a.ID);
            Assert.Equal((byte)200, got.TradeType);
            Assert.Equal(9000, got.ReceiveData.Length);
            Assert.Equal(new[] { a.RequestSerialNo, "响应", "0000", "成功", "登录" }, new[] { got.RequestSerialNo, got.ResponseData, got.ResultCode, got.ResultMessage, got.TradeDesp });
            Assert.Equal(a.ResponseTime, got.ResponseTime);

            // Deleting the same ID a second time affects 0 rows. The lookup then returns null,
            // while a is still found.
            Assert.Equal(1, dal.Delete(b.ID));
            Assert.Equal(0, dal.Delete(b.ID));
            Assert.Null(dal.GetObjectByID(b.ID));
            Assert.NotNull(dal.GetObjectByID(a.ID));
        }
    }
}
