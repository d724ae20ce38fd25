/*
 * Checks DD_StepCC_ConfigDAL. Two configs get adjacent status values from TestData.Number so that
 * lookups by status can tell them apart. One is updated, and the test reads both back by status,
 * by ID and through the paged query.
 */
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class DD_StepCC_ConfigDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            DD_StepCC_ConfigDAL dal = new DD_StepCC_ConfigDAL();
            int status = TestData.Number();
            DD_StepCC_Config a = new DD_StepCC_Config { CreateTime = TestData.Time(0), StepCount = 10000, CCERS = 0.0100m, CarbonCurrency = 1.5m, Status = (EnumCommonStatus)status };
            DD_StepCC_Config b = new DD_StepCC_Config { CreateTime = TestData.Time(0), StepCount = 20000, CCERS = 0.0200m, CarbonCurrency = 3m, Status = (EnumCommonStatus)(status + 1) };
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));

            b.CarbonCurrency = 3.25m;
            Assert.True(dal.Update(b));

            DD_StepCC_Config got = dal.GetModel((EnumCommonStatus)(status + 1));
            // Decimal equality ignores trailing zeros, so 0.02m matches the stored 0.0200.
            Assert.Equal(new object[] { b.ID, 20000, 0.02m, 3.25m, b.CreateTime }, new object[] { got.ID, got.StepCount, got.CCERS, got.CarbonCurrency, got.CreateTime });
            // Each status value finds its own row.
            Assert.Equal(a.ID, dal.GetModel((EnumCommonStatus)status).ID);

            Assert.Equal(1.5m, dal.GetDataSet(a.ID).Tables[0].Rows[0]["CarbonCurrency"]);
            int count;
            // Ordered by StepCount descending, b with 20000 steps comes before a with 10000, and
            // count covers both statuses.
            DataSet page = dal.GetDataSetByPage(0, 10, "StepCount", "desc", " and Status in (" + status + "," + (status + 1) + ")", "", out count);
            Assert.Equal(2, count);
            Assert.Equal(b.ID, page.Tables[0].Rows[0]["ID"]);
        }
    }
}
