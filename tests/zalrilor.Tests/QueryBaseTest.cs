/*
 * Checks that the database-time helper returns a time close to the local clock.
 */
using System;
using com.alrato.zalrilor.QueryFacade;
using Xunit;

namespace com.alrato.zalrilor.Tests
{
    public class QueryBaseTest
    {
        [Fact]
        public void GetDataBaseDate_IsTheServersCurrentTime()
        {
            // One second of slack on each side covers rounding and small clock differences between
            // client and server.
            DateTime before = DateTime.Now.AddSeconds(-1);
            DateTime t = QueryBase.GetDataBaseDate();
            Assert.InRange(t, before, DateTime.Now.AddSeconds(1));
        }
    }
}
