/*
 * Runs DD_MembersDAL against the configured database. Two members that share one test mobile are
 * inserted, and only the second is updated. The test then reads both back through GetModel,
 * GetDataSet and the paged query, to check that each path sees the same stored values.
 */
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class DD_MembersDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            DD_MembersDAL dal = new DD_MembersDAL();
            string mobile = TestData.Key("1");
            DD_Members a = new DD_Members { Mobile = mobile, LastUpdateTime = TestData.Time(-1), Status = (EnumCommonStatus)1 };
            DD_Members b = new DD_Members { Mobile = mobile, LastUpdateTime = TestData.Time(-1), Status = (EnumCommonStatus)1 };
            // Insert is expected to fill in ID on the model, and every later lookup uses it.
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));

            b.LastUpdateTime = TestData.Time(0);
            b.Status = 0;
            Assert.True(dal.Update(b));

            DD_Members got = dal.GetModel(b.ID);
            Assert.Equal(new object[] { mobile, b.LastUpdateTime, (EnumCommonStatus)0 }, new object[] { got.Mobile, got.LastUpdateTime, got.Status });
            // a still has status 1, so Update touched only b's row.
            Assert.Equal((EnumCommonStatus)1, dal.GetModel(a.ID).Status);

            Assert.Equal(mobile, dal.GetDataSet(a.ID).Tables[0].Rows[0]["Mobile"]);
            int count;
            // The filter is a raw fragment that starts with " and ". Page 0 of size 1, ordered by
            // ID descending, holds only b, while count still reports both matches.
            DataSet page = dal.GetDataSetByPage(0, 1, "ID", "desc", " and Mobile='" + mobile + "'", "", out count);
            Assert.Equal(2, count);
            Assert.Equal(b.ID, page.Tables[0].Rows[0]["ID"]);
        }
    }
}
