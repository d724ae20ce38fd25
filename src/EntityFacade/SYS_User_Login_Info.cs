/*
 * Holds one login record. The three strings start as empty rather than null, while lastTime starts
 * at DateTime.MinValue.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:SYS_User_Login_Info（用户登录信息）
    /// </summary>
    public class SYS_User_Login_Info : BaseEntity
    {
        public int ID { get; set; }
        public string loginname { get; set; } = "";
        public string loginpws { get; set; } = "";
        public string Token { get; set; } = "";
        public DateTime lastTime { get; set; }
    }
}
