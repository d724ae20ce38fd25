/*
 * Checks the app-version data layer against a live database by inserting rows through a helper,
 * then reading them back by id, by app code and in pages. Each test uses a fresh app code from
 * TestData.Key, so rows from other tests in the shared database fall outside its filters. Together
 * the tests pin down how the version lookup filters rows, how paging counts and orders them, and
 * that a failed query leaves the data layer usable.
 */
using System.Data;
using System.Data.SqlClient;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class Net_APP_VersionDALTest
    {
        /// <summary>
        /// Inserts one version row with fixed URLs and content. Only the code, version number,
        /// status and type vary. It returns the model so callers can read the ID that Insert fills
        /// in.
        /// </summary>
        private static Net_APP_Version Insert(string appCode, int version, int status, int appType)
        {
            Net_APP_Version model = new Net_APP_Version
            {
                AppCode = appCode, VersionApp = version, CreateTime = TestData.Time(0), AndriodUrl = "a.apk", IosUrl = "ios",
                UpgradeSelect = (Net_APP_Version.EnumUpgradeSelect)1, UpgradeContent = "修复问题", ChannelNumber = "ch", Status = (EnumCommonStatus)status, APPType = appType,
            };
            Assert.True(new Net_APP_VersionDAL().Insert(model));
            return model;
        }

        [Fact]
        public void InsertUpdateAndRead()
        {
            Net_APP_VersionDAL dal = new Net_APP_VersionDAL();
            string app = TestData.Key("app");
            // Two versions of the same app: a is version 1 with status 1, and b is version 2 with
            // status 0.
            Net_APP_Version a = Insert(app, 1, 1, 1);
            Net_APP_Version b = Insert(app, 2, 0, 1);

            b.UpgradeContent = "新版本";
            b.APPType = 2;
            Assert.True(dal.Update(b));
            // The status is changed through its own method after Update, so the read-back below
            // shows both writes were applied.
            Assert.True(dal.UpdateStatus(b.ID, (EnumCommonStatus)1));

            Net_APP_Version got = dal.GetModel(b.ID);
            Assert.Equal("新版本", got.UpgradeContent);
            Assert.Equal((EnumCommonStatus)1, got.Status);
            Assert.Equal((Net_APP_Version.EnumUpgradeSelect)1, got.UpgradeSelect);
            // TestData.Time drops the fractions of a second, so the stored time compares equal
            // after the round trip.
            Assert.Equal(b.CreateTime, got.CreateTime);
            Assert.Equal(2, got.APPType);

            // The lookup gets version 1 with status 1 and type 2 and is expected to return b,
            // which after the updates is version 2 with status 1 and type 2.
            Assert.Equal(b.ID, dal.GetModelByAppCode(app, 1, (EnumCommonStatus)1, 2).ID);
            Assert.Equal(app, dal.GetDataSet(a.ID).Tables[0].Rows[0]["AppCode"]);

            int count;
            // The filter starts with " and " because it is joined to the layer's own condition.
            // The count is the total number of matching rows, here 2, not the page size. Sorting
            // descending puts version 2 first.
            DataSet page = dal.GetDataSetByPage(0, 10, "VersionApp", "desc", " and AppCode='" + app + "'", "", out count);
            Assert.Equal(2, count);
            Assert.Equal(2, page.Tables[0].Rows[0]["VersionApp"]);
        }

        [Fact]
        public void GetModelByAppCode_SkipsLowerOtherStatusAndOtherTypeVersions()
        {
            Net_APP_VersionDAL dal = new Net_APP_VersionDAL();
            string app = TestData.Key("app");
            Insert(app, 3, 1, 1);
            Insert(app, 9, 0, 1);
            Insert(app, 8, 1, 2);
            // Version 9 has the wrong status and version 8 the wrong type. Version 3 is not above
            // the requested version, so nothing qualifies and the result is null.
            Assert.Null(dal.GetModelByAppCode(app, 3, (EnumCommonStatus)1, 1));

            Insert(app, 4, 1, 1);
            Insert(app, 5, 1, 1);
            // With versions 4 and 5 now present, the highest version above 3 with status 1 and
            // type 1 is expected, which is 5.
            Assert.Equal(5, dal.GetModelByAppCode(app, 3, (EnumCommonStatus)1, 1).VersionApp);
            // Asking for status 0 instead selects version 9, the only type-1 row with that status.
            Assert.Equal(9, dal.GetModelByAppCode(app, 3, (EnumCommonStatus)0, 1).VersionApp);
        }

        [Fact]
        public void GetDataSetByPage_SecondPageAndRecordCount()
        {
            string app = TestData.Key("app");
            for (int v = 1; v <= 5; v++) Insert(app, v, 1, 1);
            int count;
            // Page index 1 with size 2 in ascending order gives rows 3 and 4 of versions 1 to 5,
            // so page indexes start at zero.
            DataTable page = new Net_APP_VersionDAL().GetDataSetByPage(1, 2, "VersionApp", "asc", " and AppCode='" + app + "'", "", out count).Tables[0];
            Assert.Equal(5, count);
            Assert.Equal(new object[] { 3, 4 }, new[] { page.Rows[0]["VersionApp"], page.Rows[1]["VersionApp"] });
        }

        [Fact]
        public void GetDataSetByPage_UnknownOrderColumnThrowsAndTheNextCallWorks()
        {
            Net_APP_VersionDAL dal = new Net_APP_VersionDAL();
            Net_APP_Version a = Insert(TestData.Key("app"), 1, 1, 1);
            int count;
            // The bad sort column reaches the server and fails there as a SqlException.
            Assert.Throws<SqlException>(() => dal.GetDataSetByPage(0, 10, "NoSuchColumn", "asc", "", "", out count));
            // The same instance is used again after the exception, to show the failed call left it
            // usable.
            Assert.Equal(a.AppCode, dal.GetModel(a.ID).AppCode);
        }
    }
}
