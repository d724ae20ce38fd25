/*
 * Tests LANVAREX_Phone_MivovexBindDAL, which links third-party accounts to phone numbers. The
 * first part runs lookup, insert, re-read and update on one caller-supplied DataAccess and
 * disconnects it in finally. The rest uses the overloads without a DataAccess to check Exist,
 * lookups by UID, by phone plus UID and by phone, and the separate js_api_ticket update.
 */
using System;
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class LANVAREX_Phone_MivovexBindDALTest
    {
        [Fact]
        public void BindWithTheCallersConnectionAndRead()
        {
            LANVAREX_Phone_MivovexBindDAL dal = new LANVAREX_Phone_MivovexBindDAL();
            string uid = TestData.Key("wx"), phone = TestData.Key("1");
            EnumAccountType wechat = (EnumAccountType)1, qq = (EnumAccountType)2;

            // 一个 DataAccess 上先查询再绑定，由调用方断开
            DataAccess da = new DataAccess();
            LANVAREX_Phone_MivovexBind model;
            try
            {
                // No binding exists yet for a new UID, so the lookup returns null.
                Assert.Null(dal.GetModel(uid, wechat, da));
                model = new LANVAREX_Phone_MivovexBind
                {
                    Memo = "绑定", Status = 1, PhoneNo = "", AccountType = wechat, VarID = "v1", RegSource = (EnumRegSource)2, UID = uid,
                    Gender = (EnumGender)1, ImgUrl = "http://localhost/a.png", access_token = "at1", refresh_token = "rt1", access_token_expires_in = 7200,
                };
                Assert.True(dal.Insert(model, da));
                // At this point PhoneNo is still empty and da is still connected, and Exist is
                // expected to report false; after the update and disconnect below it reports true.
                Assert.False(dal.Exist(model));

                // Re-reading through da returns the stored row, whose ID the later assertions use.
                model = dal.GetModel(uid, wechat, da);
                model.PhoneNo = phone;
                model.access_token = "at2";
                model.refresh_token = "rt2";
                model.InsertTime = TestData.Time(-1);
                Assert.True(dal.Update(model, da));
            }
            finally
            {
                da.DisConnect();
            }
            // A second binding for the same phone under the other account type lets
            // GetModelByPhone be checked for each type.
            Assert.True(dal.Insert(new LANVAREX_Phone_MivovexBind
            {
                Memo = "", Status = 1, PhoneNo = phone, AccountType = qq, VarID = "", RegSource = 0, UID = TestData.Key("qq"), Gender = 0, ImgUrl = "",
                access_token = "", refresh_token = "", access_token_expires_in = 0,
            }, new DataAccess()));

            Assert.True(dal.Exist(model));
            LANVAREX_Phone_MivovexBind got = dal.GetModel(uid, wechat);
            Assert.Equal(new object[] { model.ID, "绑定", 1, phone, wechat, "v1", (EnumRegSource)2, (EnumGender)1, "at2", "rt2", 7200, model.InsertTime },
                new object[] { got.ID, got.Memo, got.Status, got.PhoneNo, got.AccountType, got.VarID, got.RegSource, got.Gender, got.access_token, got.refresh_token, got.access_token_expires_in, got.InsertTime });
            // The test never sets access_token_time, yet it comes back close to the current time.
            Assert.True(Math.Abs((got.access_token_time - DateTime.Now).TotalSeconds) < 60);
            Assert.Equal(model.ID, dal.GetModel(phone, uid, wechat).ID);
            // A phone of "0" matches no binding, so the three-key lookup returns null.
            Assert.Null(dal.GetModel("0", uid, wechat));

            model.js_api_ticket = "ticket";
            model.js_api_ticket_time = TestData.Time(0);
            model.js_api_ticket_expire_in = 7000;
            // Update_js_api_ticket writes the ticket, its time and its expiry.
            Assert.True(dal.Update_js_api_ticket(model));
            got = dal.GetModelByPhone(phone, wechat);
            Assert.Equal(new object[] { model.ID, "ticket", model.js_api_ticket_time, 7000 }, new object[] { got.ID, got.js_api_ticket, got.js_api_ticket_time, got.js_api_ticket_expire_in });
            Assert.Equal(qq, dal.GetModelByPhone(phone, qq).AccountType);
        }
    }
}
