/*
 * Tests Net_APP_StartDAL for startup screens. A helper builds screens with a chosen URL, status
 * and display window. The tests update one screen, change its status, and read it back by ID, by
 * status and by page. They also show that GetModelByStatus ignores screens whose window does not
 * include the present.
 */
using System;
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class Net_APP_StartDALTest
    {
        /// <summary>
        /// Every field except URL, status and window is fixed. A YnCountdown of 5000000000 is
        /// beyond the int maximum of 2147483647, so the round trip checks a 64-bit value.
        /// </summary>
        private static Net_APP_Start Screen(string url, int status, DateTime start, DateTime end)
        {
            return new Net_APP_Start
            {
                FirstUrl = url, IsShowAd = 1, PicUrl = "p.png", YnCountdown = 5000000000L, ButtonBackground = "#fff", ButtonPic = "b.png",
                YnJumpButton = 1, ShowMoreLinkvalue = "more", ButtonType = 2, ResidenceTime = 3, ButtonText = "跳过", ButtonColor = "#000",
                BootView = "view", CreateTime = TestData.Time(0), Status = (EnumCommonStatus)status, StartTime = start, EndTime = end,
            };
        }

        [Fact]
        public void InsertUpdateAndRead()
        {
            Net_APP_StartDAL dal = new Net_APP_StartDAL();
            string url = TestData.Key("http://a/");
            int status = TestData.Number();
            Net_APP_Start a = Screen(url, status, TestData.Time(-1), TestData.Time(1));
            Net_APP_Start b = Screen(url, 0, TestData.Time(-1), TestData.Time(1));
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));

            b.ButtonText = "进入";
            b.YnCountdown = 7;
            Assert.True(dal.Update(b));
            // UpdateStatus is expected to replace the status written by Update with 6.
            Assert.True(dal.UpdateStatus(b.ID, (EnumCommonStatus)6));

            Net_APP_Start got = dal.GetModel(b.ID);
            Assert.Equal("进入", got.ButtonText);
            Assert.Equal(7L, got.YnCountdown);
            Assert.Equal((EnumCommonStatus)6, got.Status);
            Assert.Equal(b.StartTime, got.StartTime);
            Assert.Equal("view", got.BootView);

            // Only a has this status and lies within its window, so its 64-bit countdown comes
            // back unchanged.
            Assert.Equal(5000000000L, dal.GetModelByStatus((EnumCommonStatus)status).YnCountdown);
            Assert.Equal(url, dal.GetDataSet(a.ID).Tables[0].Rows[0]["FirstUrl"]);

            int count;
            DataSet page = dal.GetDataSetByPage(0, 10, "ID", "asc", " and FirstUrl='" + url + "'", "", out count);
            Assert.Equal(2, count);
            // Ascending ID puts a first.
            Assert.Equal(a.ID, page.Tables[0].Rows[0]["ID"]);
        }

        [Fact]
        public void GetModelByStatus_SkipsScreensOutsideTheirTimeWindow()
        {
            Net_APP_StartDAL dal = new Net_APP_StartDAL();
            int status = TestData.Number();
            // One window ended in the past and one starts in the future, so neither counts and the
            // lookup returns null.
            dal.Insert(Screen("past", status, TestData.Time(-3), TestData.Time(-2)));
            dal.Insert(Screen("future", status, TestData.Time(2), TestData.Time(3)));
            Assert.Null(dal.GetModelByStatus((EnumCommonStatus)status));

            dal.Insert(Screen("now", status, TestData.Time(-1), TestData.Time(1)));
            // The screen whose window spans the present is the one returned.
            Assert.Equal("now", dal.GetModelByStatus((EnumCommonStatus)status).FirstUrl);
        }
    }
}
