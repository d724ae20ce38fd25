/*
 * Holds one SMS verification code for a mobile number: the code, when it was sent, when it expires
 * and when it was used, a byte-backed status and an error counter.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:LANVAREX_SMSCode（短信验证码）
    /// </summary>
    public class LANVAREX_SMSCode : BaseEntity
    {
        /// <summary>
        /// 验证码状态
        /// </summary>
        public enum EnumStatus : byte
        {
        }

        /// <summary>
        /// 短信业务类型
        /// </summary>
        public enum EnumSMSTradeType
        {
        }

        public int ID { get; set; }
        /// <summary>
        /// Stored as a byte, while lookups and SYS_SMSSendList use EnumSMSTradeType, so callers
        /// cast between the two, as the example does with 1.
        /// </summary>
        public byte TradeType { get; set; }
        public string MobileNo { get; set; }
        public string VerifyCode { get; set; }
        public DateTime DateTime { get; set; }
        public DateTime ExpireTime { get; set; }
        public EnumStatus Status { get; set; }
        public DateTime UseTime { get; set; }
        public int ErrorNum { get; set; }
    }
}
