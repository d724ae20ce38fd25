/*
 * Exercises DD_Members_StepLogDAL with daily step records for one test mobile. Rows go in through
 * a shared helper and one is updated. The test then checks the single-day lookup, the full list,
 * the last month's per-day carbon figures with their total, and today's summary row. The second
 * test shows that the monthly table lists every day and fills gaps with zero, while the total also
 * counts older records.
 */
using System;
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class DD_Members_StepLogDALTest
    {
        /// <summary>
        /// Inserts one day's record with a fixed phone model and CCERS, so the tests vary only
        /// mobile, day, steps and carbon.
        /// </summary>
        private static DD_Members_StepLog Insert(string mobile, DateTime day, int steps, decimal carbon)
        {
            DD_Members_StepLog model = new DD_Members_StepLog { PhoneCode = "iPhone", MobileNo = mobile, StepCount = steps, CCERS = 0.0125m, CarbonCurrency = carbon, AccountDate = day };
            Assert.True(new DD_Members_StepLogDAL().Insert(model));
            return model;
        }

        [Fact]
        public void InsertUpdateAndRead()
        {
            DD_Members_StepLogDAL dal = new DD_Members_StepLogDAL();
            string mobile = TestData.Key("1");
            DD_Members_StepLog a = Insert(mobile, DateTime.Today.AddDays(-1), 8000, 1.60m);
            DD_Members_StepLog b = Insert(mobile, DateTime.Today, 1000, 0.20m);

            b.StepCount = 12000;
            b.CarbonCurrency = 2.40m;
            Assert.True(dal.Update(b));

            // GetModel takes the day as a yyyy-MM-dd string, not as a DateTime.
            DD_Members_StepLog got = dal.GetModel(mobile, DateTime.Today.ToString("yyyy-MM-dd"));
            Assert.Equal(new object[] { b.ID, 12000, 0.0125m, DateTime.Today }, new object[] { got.ID, got.StepCount, got.CCERS, got.AccountDate });
            // Expecting "2.4000" shows that the value comes back with four decimal places.
            Assert.Equal("2.4000", got.CarbonCurrency.ToString());
            Assert.True(Math.Abs((got.CreateTime - DateTime.Now).TotalSeconds) < 60);

            // Rows come back newest first: today's b before yesterday's a.
            Assert.Equal(new[] { b.ID, a.ID }, dal.GetList().FindAll(x => x.MobileNo == mobile).ConvertAll(x => x.ID).ToArray());
            Assert.Equal(8000, dal.GetDataSet(a.ID).Tables[0].Rows[0]["StepCount"]);

            decimal total;
            DataTable month = dal.GetCarbonCurrencyByPage(mobile, out total).Tables[0];
            // The total is 1.60 + 2.40 = 4.00.
            Assert.Equal(4.00m, total);
            Assert.Equal(2.40m, month.Select("days = #" + DateTime.Today.ToString("MM/dd/yyyy") + "#")[0]["carbon"]);

            DataTable today = dal.GetCarbonCurrencyToday(mobile);
            Assert.Equal(1, today.Rows.Count);
            Assert.Equal(new object[] { DateTime.Today, 2.40m, 12000 }, new[] { today.Rows[0]["days"], today.Rows[0]["carbon"], today.Rows[0]["step"] });
        }

        [Fact]
        public void GetCarbonCurrencyByPage_GivesEveryDayOfTheLastMonthAndTheTotal()
        {
            string mobile = TestData.Key("1");
            Insert(mobile, DateTime.Today.AddDays(-3), 5000, 1.00m);
            Insert(mobile, DateTime.Today.AddMonths(-3), 5000, 0.50m);

            decimal total;
            DataTable month = new DD_Members_StepLogDAL().GetCarbonCurrencyByPage(mobile, out total).Tables[0];
            // 1.50 = 1.00 + 0.50, so the total includes the record from three months back even
            // though that day lies outside the month's rows.
            Assert.Equal(1.50m, total);
            // There is one row per day from a month ago through today inclusive. On 31 March of a
            // non-leap year that is 28 February to 31 March: 31 + 1 = 32 rows.
            Assert.Equal((DateTime.Today - DateTime.Today.AddMonths(-1)).Days + 1, month.Rows.Count);
            Assert.Equal(DateTime.Today.AddMonths(-1), month.Rows[0]["days"]);
            // Rows run oldest first, and a day with no record shows 0 carbon.
            Assert.Equal(0m, month.Rows[1]["carbon"]);
            Assert.Equal(1.00m, month.Select("days = #" + DateTime.Today.AddDays(-3).ToString("MM/dd/yyyy") + "#")[0]["carbon"]);
        }
    }
}
