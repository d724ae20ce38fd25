/*
 * Checks the SMS queue layer: insert, failure update, delete, and the list of due messages. Rows
 * are told apart by a unique phone value from TestData.Key.
 */
using System.Collections.Generic;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class SYS_SMSSendListDALTest
    {
        /// <summary>
        /// isFixTime and fixHours control whether the message is scheduled and how many hours from
        /// now its FixTime lies.
        /// </summary>
        private static SYS_SMSSendList Insert(string phone, int isFixTime, double fixHours)
        {
            SYS_SMSSendList model = new SYS_SMSSendList
            {
                SendPhoneNo = phone, SendContent = "您的验证码是123456", MaxSendCount = 3, SMSType = (LANVAREX_SMSCode.EnumSMSTradeType)2, IsFixTime = isFixTime,
                FixTime = TestData.Time(fixHours), TaskType = 1, TaskID = 42, FailCount = 0, SmsSign = "【后台】", TradeCode = "T1", MerchantID = "M1", OrderNo = TestData.Key("o"), SmsTypeID = 7,
            };
            // Insert returns the affected row count, so 1 means exactly one row.
            Assert.Equal(1, new SYS_SMSSendListDAL().Insert(model));
            return model;
        }

        private static List<SYS_SMSSendList> Due(string phone)
        {
            // The full due list is filtered by phone, because the shared database may hold other
            // queued messages.
            return new SYS_SMSSendListDAL().GetObjectsList().FindAll(x => x.SendPhoneNo == phone);
        }

        [Fact]
        public void InsertFailDeleteAndList()
        {
            SYS_SMSSendListDAL dal = new SYS_SMSSendListDAL();
            string phone = TestData.Key("1");
            SYS_SMSSendList a = Insert(phone, 0, 0);
            SYS_SMSSendList b = Insert(phone, 0, 0);

            a.FailMessage = "网关超时";
            Assert.Equal(1, dal.Update(a));
            // The failure update is called twice. The check below expects a stored FailCount of 2
            // from a start of 0, although the in-memory model still holds 0.
            Assert.Equal(1, dal.Update(a));
            // Deleting b leaves a as the only row for this phone.
            Assert.Equal(1, dal.Delete(b.ID));

            List<SYS_SMSSendList> due = Due(phone);
            SYS_SMSSendList got = Assert.Single(due);
            Assert.Equal(new object[] { a.ID, 2, "网关超时", "您的验证码是123456", (LANVAREX_SMSCode.EnumSMSTradeType)2, 3, 42, "【后台】", a.OrderNo, a.FixTime, 7 },
                new object[] { got.ID, got.FailCount, got.FailMessage, got.SendContent, got.SMSType, got.MaxSendCount, got.TaskID, got.SmsSign, got.OrderNo, got.FixTime, got.SmsTypeID });
        }

        [Fact]
        public void FixedTimeMessagesAreDueOnlyOnceTheirTimeHasPassed()
        {
            string phone = TestData.Key("1");
            // A fixed time one hour in the past should make this message due. The next one, one
            // hour ahead, should not be listed.
            SYS_SMSSendList passed = Insert(phone, 1, -1);
            Insert(phone, 1, 1);
            Assert.Equal(new[] { passed.ID }, Due(phone).ConvertAll(x => x.ID).ToArray());
        }
    }
}
