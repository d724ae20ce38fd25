/*
 * Checks the SMS send-log layer. Two log rows share one serial number; one is then updated with
 * the response, read back, and listed by page.
 */
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class SYS_SMSSendLogDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            SYS_SMSSendLogDAL dal = new SYS_SMSSendLogDAL();
            string serial = TestData.Key("sn");
            // The two rows differ in TradeType, which later tells them apart in the untyped
            // DataSet.
            SYS_SMSSendLog a = new SYS_SMSSendLog { RequestSerialNo = serial, TradeType = 2, Data = "发送内容", LocalIP = "127.0.0.1", DateTime = TestData.Time(0) };
            SYS_SMSSendLog b = new SYS_SMSSendLog { RequestSerialNo = serial, TradeType = 3, Data = "d", LocalIP = "127.0.0.1", DateTime = TestData.Time(0) };
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));

            a.ResponseData = "<ok/>";
            // 0.01 hours is 36 seconds later, cut to whole seconds by TestData.Time.
            a.ReturnTime = TestData.Time(0.01);
            a.ResultCode = "0";
            a.ResultMessage = "提交成功";
            Assert.True(dal.Update(a));

            SYS_SMSSendLog got = dal.GetModel(a.ID);
            Assert.Equal(new object[] { serial, 2, "发送内容", "<ok/>", "127.0.0.1", a.DateTime, a.ReturnTime, "0", "提交成功" },
                new object[] { got.RequestSerialNo, got.TradeType, got.Data, got.ResponseData, got.LocalIP, got.DateTime, got.ReturnTime, got.ResultCode, got.ResultMessage });

            // In the DataSet the column value is compared as a byte, while the model exposes an
            // int.
            Assert.Equal((byte)3, dal.GetDataSet(b.ID).Tables[0].Rows[0]["TradeType"]);
            int count;
            // Sorting by ID ascending puts a first, because it was inserted before b.
            DataSet page = dal.GetDataSetByPage(0, 10, "ID", "asc", " and RequestSerialNo='" + serial + "'", "", out count);
            Assert.Equal(2, count);
            Assert.Equal(a.ID, page.Tables[0].Rows[0]["ID"]);
        }
    }
}
