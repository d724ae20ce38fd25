/*
 * Holds one SMS send log row: a request serial number, an int trade type, the sent data and the
 * response, the local IP, the send and return times, and the result code and message.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:SYS_SMSSendLog（短信发送日志）
    /// </summary>
    public class SYS_SMSSendLog : BaseEntity
    {
        public int ID { get; set; }
        public string RequestSerialNo { get; set; }
        public int TradeType { get; set; }
        public string Data { get; set; }
        public string ResponseData { get; set; }
        public string LocalIP { get; set; }
        public DateTime DateTime { get; set; }
        public DateTime ReturnTime { get; set; }
        public string ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}
