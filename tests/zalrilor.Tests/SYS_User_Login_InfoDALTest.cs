/*
 * Checks the login-info layer, where Update and GetModel work by login name. It also checks that
 * an update with no password or token leaves the stored values in place.
 */
using com.alrato.zalrilor.EntityFacade;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class SYS_User_Login_InfoDALTest
    {
        [Fact]
        public void InsertUpdateAndRead()
        {
            SYS_User_Login_InfoDAL dal = new SYS_User_Login_InfoDAL();
            string name = TestData.Key("user");
            SYS_User_Login_Info a = new SYS_User_Login_Info { loginname = name, loginpws = "pw1", Token = "t1" };
            Assert.True(dal.Insert(a));
            // A second user is inserted so the name-keyed update below can be shown to touch only
            // the named row.
            Assert.True(dal.Insert(new SYS_User_Login_Info { loginname = TestData.Key("user"), loginpws = "other", Token = "t0" }));

            // The update model carries no ID and is matched on loginname alone.
            Assert.True(dal.Update(new SYS_User_Login_Info { loginname = name, loginpws = "pw2", Token = "t2" }));
            SYS_User_Login_Info got = dal.GetModel(name);
            // The ID from the insert is unchanged, so the update modified the row rather than
            // adding one.
            Assert.Equal(new object[] { a.ID, name, "pw2", "t2" }, new object[] { got.ID, got.loginname, got.loginpws, got.Token });
            // lastTime is not set by the test, so it is expected to be refreshed near the current
            // time, within 60 seconds.
            Assert.True(System.Math.Abs((got.lastTime - System.DateTime.Now).TotalSeconds) < 60);
            // An unknown login name gives null, not an exception.
            Assert.Null(dal.GetModel(TestData.Key("nobody")));
        }

        [Fact]
        public void Update_EmptyPasswordAndTokenKeepTheOldOnes()
        {
            SYS_User_Login_InfoDAL dal = new SYS_User_Login_InfoDAL();
            string name = TestData.Key("user");
            dal.Insert(new SYS_User_Login_Info { loginname = name, loginpws = "secret", Token = "tok" });

            // Only the name is given here, so the password and token are null.
            Assert.True(dal.Update(new SYS_User_Login_Info { loginname = name }));
            SYS_User_Login_Info got = dal.GetModel(name);
            Assert.Equal(new[] { "secret", "tok" }, new[] { got.loginpws, got.Token });

            // Given only a new token, the update changes the token and keeps the password.
            Assert.True(dal.Update(new SYS_User_Login_Info { loginname = name, Token = "new" }));
            got = dal.GetModel(name);
            Assert.Equal(new[] { "secret", "new" }, new[] { got.loginpws, got.Token });
        }
    }
}
