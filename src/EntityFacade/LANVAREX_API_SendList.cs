/*
 * Holds one entry of an outbound API send queue. It keeps where the call goes and what it carries,
 * with a token, a key and a phone number, a status of the nested EnumSendStatus type, a send
 * counter and the last result message.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:LANVAREX_API_SendList（接口发送队列）
    /// </summary>
    public class LANVAREX_API_SendList : BaseEntity
    {
        /// <summary>
        /// 发送状态
        /// </summary>
        public enum EnumSendStatus
        {
        }

        public int ID { get; set; }
        public DateTime CreateTime { get; set; }
        public EnumSendStatus Status { get; set; }
        public string Api_Input { get; set; }
        public string Api_Target { get; set; }
        public string Api_Token { get; set; }
        public string SendKey { get; set; }
        public int SendCount { get; set; }
        public string PhoneNo { get; set; }
        public string ResultMessage { get; set; }
    }
}
