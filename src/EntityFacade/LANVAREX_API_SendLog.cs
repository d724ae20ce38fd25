/*
 * Holds one log row for an outgoing API call: its serial number, trade type, command and
 * description, the target URL, the raw and decoded sent and response bodies, the local IP, the
 * send and response times, and the result code and message.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:LANVAREX_API_SendLog（接口发送日志）
    /// </summary>
    public class LANVAREX_API_SendLog : BaseEntity
    {
        public int ID { get; set; }
        public string RequestSerialNo { get; set; }
        /// <summary>
        /// A byte, so only trade types 0 to 255 fit.
        /// </summary>
        public byte TradeType { get; set; }
        public string TradeCommand { get; set; }
        public string TradeDesp { get; set; }
        public string TargetUrl { get; set; }
        public string SendData { get; set; }
        public string DecodeSendBodyData { get; set; }
        public string ResponseData { get; set; }
        public string DecodeResponseBodyData { get; set; }
        public string LocalIP { get; set; }
        public DateTime DateTime { get; set; }
        public DateTime ResponseTime { get; set; }
        public string ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}
