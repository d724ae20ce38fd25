/*
 * Tests LANVAREX_SMSCodeDAL, which stores SMS verification codes per mobile and trade type. Codes
 * are inserted through a helper. The test then checks the newest-code lookups, the send counts
 * over a time range and over one day, marking a code used, counting wrong entries, and deletion.
 * Further tests cover expiry, used codes, the day boundary and an unreachable database.
 */
using System;
using System.Data.SqlClient;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_SMSCodeDALTest
    {
        /// <summary>
        /// Matches the byte trade type 1 that the tests insert, for the overloads that take the
        /// enum.
        /// </summary>
        private static readonly LANVAREX_SMSCode.EnumSMSTradeType Register = (LANVAREX_SMSCode.EnumSMSTradeType)1;

        /// <summary>
        /// expireHours is passed to TestData.Time to set ExpireTime; the expiry test passes -1 to
        /// create a code that has already expired.
        /// </summary>
        private static LANVAREX_SMSCode Insert(string mobile, byte tradeType, string code, double expireHours)
        {
            LANVAREX_SMSCode model = new LANVAREX_SMSCode { TradeType = tradeType, MobileNo = mobile, VerifyCode = code, ExpireTime = TestData.Time(expireHours), Status = 0 };
            Assert.Equal(1, new LANVAREX_SMSCodeDAL().Insert(model));
            return model;
        }

        [Fact]
        public void InsertUseAndRead()
        {
            LANVAREX_SMSCodeDAL dal = new LANVAREX_SMSCodeDAL();
            string mobile = TestData.Key("1");
            LANVAREX_SMSCode a = Insert(mobile, 1, "111111", 1);
            LANVAREX_SMSCode b = Insert(mobile, 1, "222222", 1);
            Insert(mobile, 2, "333333", 1);

            // With two type-1 codes and one type-2 code, the newest type-1 code, b, is returned.
            LANVAREX_SMSCode newest = dal.GetObjectByTradeTypeAndMobile(Register, mobile);
            Assert.Equal(new object[] { b.ID, (byte)1, "222222", b.ExpireTime, (LANVAREX_SMSCode.EnumStatus)0, 0 },
                new object[] { newest.ID, newest.TradeType, newest.VerifyCode, newest.ExpireTime, newest.Status, newest.ErrorNum });
            // The send time comes back close to now, although the helper never sets it.
            Assert.True(Math.Abs((newest.DateTime - DateTime.Now).TotalSeconds) < 60);

            DateTime since = DateTime.Now.AddMinutes(-5);
            Assert.Equal(b.ID, dal.GetObjectByTradeTypeAndMemID(Register, mobile, since).ID);
            // The enum and int overloads are expected to return the same row.
            Assert.Equal(b.ID, dal.GetObjectByTradeTypeAndMemID(1, mobile, since).ID);
            // Both counts include only the two type-1 codes, not the type-2 one.
            Assert.Equal(2, dal.GetTotalCountByMobileNo(mobile, since, DateTime.Now.AddMinutes(5), 1));
            Assert.Equal(2, dal.GetTotalDayCountByMobileNo(mobile, DateTime.Now, 1));

            Assert.Equal(1, dal.UpdateUsedInfo(b.ID, (LANVAREX_SMSCode.EnumStatus)1));
            Assert.Equal(1, dal.UpdateErrorNum(a.ID, 3));
            LANVAREX_SMSCode used = (LANVAREX_SMSCode)dal.GetObjectByID(b.ID);
            Assert.Equal((LANVAREX_SMSCode.EnumStatus)1, used.Status);
            Assert.True(Math.Abs((used.UseTime - DateTime.Now).TotalSeconds) < 60);
            Assert.Equal(3, ((LANVAREX_SMSCode)dal.GetObjectByID(a.ID)).ErrorNum);

            Assert.Equal(1, dal.Delete(b.ID));
            Assert.Null(dal.GetObjectByID(b.ID));
            // With b deleted, a is the newest type-1 code left.
            Assert.Equal(a.ID, dal.GetObjectByTradeTypeAndMobile(Register, mobile).ID);
        }

        [Fact]
        public void ExpiredCodesAreNotReturnedAndUsedOnesAreNotSentSince()
        {
            LANVAREX_SMSCodeDAL dal = new LANVAREX_SMSCodeDAL();
            string mobile = TestData.Key("1");
            Insert(mobile, 1, "111111", -1);
            // The only code has already expired, so no current code is found.
            Assert.Null(dal.GetObjectByTradeTypeAndMobile(Register, mobile));

            LANVAREX_SMSCode used = Insert(mobile, 1, "222222", 1);
            dal.UpdateUsedInfo(used.ID, (LANVAREX_SMSCode.EnumStatus)1);
            DateTime since = DateTime.Now.AddMinutes(-5);
            // The only other row is the expired 111111 code, and the test expects it here: this
            // query skips the used code but not the expired one.
            Assert.NotEqual(used.ID, dal.GetObjectByTradeTypeAndMemID(Register, mobile, since).ID);
            // No code was sent after a time five minutes ahead, so the result is null.
            Assert.Null(dal.GetObjectByTradeTypeAndMemID(Register, mobile, DateTime.Now.AddMinutes(5)));
        }

        [Fact]
        public void DayCountCountsOnlyThatDayAndTradeType()
        {
            LANVAREX_SMSCodeDAL dal = new LANVAREX_SMSCodeDAL();
            string mobile = TestData.Key("1");
            Insert(mobile, 1, "111111", 1);
            Insert(mobile, 2, "222222", 1);
            LANVAREX_SMSCode yesterday = Insert(mobile, 1, "333333", 1);
            // Moves the third code back one day, leaving one type-1 code today, one yesterday and
            // none two days ago.
            TestData.Execute("update LANVAREX_SMSCode set DateTime=dateadd(DAY,-1,getdate()) where ID=" + yesterday.ID);

            Assert.Equal(1, dal.GetTotalDayCountByMobileNo(mobile, DateTime.Now, 1));
            Assert.Equal(1, dal.GetTotalDayCountByMobileNo(mobile, DateTime.Now.AddDays(-1), 1));
            Assert.Equal(0, dal.GetTotalDayCountByMobileNo(mobile, DateTime.Now.AddDays(-2), 1));
        }

        [Fact]
        public void SentSince_DatabaseUnreachableThrows()
        {
            LANVAREX_SMSCodeDAL dal = new LANVAREX_SMSCodeDAL();
            TestData.WithSetting("ConnectString", TestData.SqlServerUnreachable, () =>
            {
                // dal was created before the setting changed, so the test expects the connection
                // string to be read when each query runs.
                Assert.Throws<SqlException>(() => dal.GetObjectByTradeTypeAndMemID(Register, "13800138000", DateTime.Now));
                Assert.Throws<SqlException>(() => dal.GetObjectByTradeTypeAndMemID(1, "13800138000", DateTime.Now));
            });
        }
    }
}
