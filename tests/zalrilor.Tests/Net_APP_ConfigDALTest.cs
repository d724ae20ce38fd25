/*
 * Checks Net_APP_ConfigDAL for app keys. Two configs share a test WechatAppId, and the second is
 * updated and given a status. The test then reads by ID, through the parameterless GetModel,
 * through GetDataSet and by page.
 */
using System.Data;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class Net_APP_ConfigDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            Net_APP_ConfigDAL dal = new Net_APP_ConfigDAL();
            string key = TestData.Key("wx");
            Net_APP_Config a = new Net_APP_Config { WechatAppId = key, WechatAppSecret = "s1", UmKeyAndroid = "ua", UmKeyIos = "ui", QQAppKey = "qk", QQAppId = "qi" };
            Net_APP_Config b = new Net_APP_Config { WechatAppId = key, WechatAppSecret = "s2", UmKeyAndroid = "ua2", UmKeyIos = "ui2", QQAppKey = "qk2", QQAppId = "qi2" };
            Assert.True(dal.Insert(a));
            Assert.True(dal.Insert(b));
            // Insert fills in ID, and the later row gets the larger one.
            Assert.True(a.ID > 0 && b.ID > a.ID);

            b.WechatAppSecret = "秘钥";
            Assert.True(dal.Update(b));
            Assert.True(dal.UpdateStatus(b.ID, (EnumCommonStatus)1));
            // No row has ID -1, so UpdateStatus reports false, and GetModel(-1) below returns
            // null.
            Assert.False(dal.UpdateStatus(-1, (EnumCommonStatus)1));

            Net_APP_Config got = dal.GetModel(b.ID);
            Assert.Equal(new[] { key, "秘钥", "ua2", "ui2", "qk2", "qi2" },
                new[] { got.WechatAppId, got.WechatAppSecret, got.UmKeyAndroid, got.UmKeyIos, got.QQAppKey, got.QQAppId });
            Assert.Null(dal.GetModel(-1));
            // The parameterless GetModel is only required to return a row no newer than a.
            Assert.True(dal.GetModel().ID <= a.ID);

            DataTable one = dal.GetDataSet(a.ID).Tables[0];
            // a's secret is unchanged by b's update.
            Assert.Equal("s1", one.Rows[0]["WechatAppSecret"]);

            int count;
            DataSet page = dal.GetDataSetByPage(0, 10, "ID", "desc", " and WechatAppId='" + key + "'", "", out count);
            Assert.Equal(2, count);
            // Ordered by ID descending, b leads, and count covers both rows with this app ID.
            Assert.Equal(b.ID, page.Tables[0].Rows[0]["ID"]);
        }
    }
}
