/*
 * Checks LANVAREX_Phone_LogDAL. Two log entries are inserted, and Update changes the status and
 * message of the first. GetModel then reads it back to confirm that every field, including the
 * three enum columns and the insert time, survives the round trip.
 */
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_Phone_LogDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            LANVAREX_Phone_LogDAL dal = new LANVAREX_Phone_LogDAL();
            LANVAREX_Phone_Log a = new LANVAREX_Phone_Log
            {
                InsertTime = TestData.Time(0), Status = (EnumLogStatus)1, ResultMessage = "成功", MerchantID = "M001", PhoneNo = TestData.Key("1"),
                ClientType = (EnumClientType)2, TradeMerchantID = "T001", LogType = (EnumLogType)3, RequestSerialNo = TestData.Key("sn"),
                Memo = "备注", IP = "127.0.0.1", SessionID = TestData.Key("s"),
            };
            // b uses empty strings and zero enums, and Insert is still expected to succeed.
            LANVAREX_Phone_Log b = new LANVAREX_Phone_Log
            {
                InsertTime = TestData.Time(0), Status = 0, ResultMessage = "", MerchantID = "M002", PhoneNo = TestData.Key("1"),
                ClientType = (EnumClientType)1, TradeMerchantID = "T002", LogType = (EnumLogType)1, RequestSerialNo = "", Memo = "", IP = "127.0.0.1", SessionID = "",
            };
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));

            a.Status = (EnumLogStatus)2;
            a.ResultMessage = "失败";
            // Update is expected to write Status and ResultMessage without disturbing the other
            // columns checked below.
            Assert.True(dal.Update(a));

            LANVAREX_Phone_Log got = dal.GetModel(a.ID);
            Assert.Equal(new object[] { (EnumLogStatus)2, (EnumClientType)2, (EnumLogType)3, a.InsertTime },
                new object[] { got.Status, got.ClientType, got.LogType, got.InsertTime });
            Assert.Equal(new[] { "失败", "M001", a.PhoneNo, "T001", a.RequestSerialNo, "备注", "127.0.0.1", a.SessionID },
                new[] { got.ResultMessage, got.MerchantID, got.PhoneNo, got.TradeMerchantID, got.RequestSerialNo, got.Memo, got.IP, got.SessionID });
            // b's own MerchantID shows that GetModel reads the row for the ID it is given.
            Assert.Equal("M002", dal.GetModel(b.ID).MerchantID);
        }
    }
}
