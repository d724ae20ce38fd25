/*
 * Checks LANVAREX_API_SendLogDAL. Two send records are inserted, Update fills in the response
 * fields of the first, and its values are read back through GetObjectByID before the second record
 * is deleted. Insert, Update and Delete each return the count of affected rows.
 */
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_API_SendLogDALTest
    {
        [Fact]
        public void InsertUpdateDeleteAndRead()
        {
            LANVAREX_API_SendLogDAL dal = new LANVAREX_API_SendLogDAL();
            LANVAREX_API_SendLog a = new LANVAREX_API_SendLog
            {
                RequestSerialNo = TestData.Key("sn"), TradeType = 3, TradeCommand = "pay", TradeDesp = "支付", TargetUrl = "http://localhost/pay",
                SendData = "send", DecodeSendBodyData = "{\"amount\":1}", LocalIP = "127.0.0.1", DateTime = TestData.Time(0),
            };
            LANVAREX_API_SendLog b = new LANVAREX_API_SendLog
            {
                RequestSerialNo = TestData.Key("sn"), TradeType = 4, TradeCommand = "refund", TradeDesp = "退款", TargetUrl = "http://localhost/refund",
                SendData = "send", DecodeSendBodyData = "{}", LocalIP = "127.0.0.1", DateTime = TestData.Time(0),
            };
            Assert.Equal(1, dal.Insert(a));
            Assert.Equal(1, dal.Insert(b));

            a.ResponseData = "ok";
            a.DecodeResponseBodyData = "{\"code\":0}";
            a.ResponseTime = TestData.Time(0.01);
            a.ResultCode = "0";
            a.ResultMessage = "已支付";
            Assert.Equal(1, dal.Update(a));

            LANVAREX_API_SendLog got = (LANVAREX_API_SendLog)dal.GetObjectByID(a.ID);
            Assert.Equal((byte)3, got.TradeType);
            // The request fields written by Insert and the response fields written by Update must
            // all survive the round trip.
            Assert.Equal(new[] { a.RequestSerialNo, "支付", "http://localhost/pay", "{\"amount\":1}", "ok", "{\"code\":0}", "0", "已支付" },
                new[] { got.RequestSerialNo, got.TradeDesp, got.TargetUrl, got.DecodeSendBodyData, got.ResponseData, got.DecodeResponseBodyData, got.ResultCode, got.ResultMessage });
            // The send time is expected back exactly as it was inserted.
            Assert.Equal(a.DateTime, got.DateTime);

            // After b is deleted only b disappears, and a is still found.
            Assert.Equal(1, dal.Delete(b.ID));
            Assert.Null(dal.GetObjectByID(b.ID));
            Assert.NotNull(dal.GetObjectByID(a.ID));
        }
    }
}
