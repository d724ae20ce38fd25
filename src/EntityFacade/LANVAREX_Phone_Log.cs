/*
 * Holds one phone-side merchant log line. It records the insert time, a status, a log type and a
 * client type, the merchant and trade merchant IDs, the phone number, the request serial number, a
 * memo, the IP and the session ID.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:LANVAREX_Phone_Log（手机商户交易日志）
    /// </summary>
    public class LANVAREX_Phone_Log : BaseEntity
    {
        public int ID { get; set; }
        public DateTime InsertTime { get; set; }
        public EnumLogStatus Status { get; set; }
        public string ResultMessage { get; set; }
        public string MerchantID { get; set; }
        public string PhoneNo { get; set; }
        public EnumClientType ClientType { get; set; }
        public string TradeMerchantID { get; set; }
        public EnumLogType LogType { get; set; }
        public string RequestSerialNo { get; set; }
        public string Memo { get; set; }
        public string IP { get; set; }
        public string SessionID { get; set; }
    }
}
