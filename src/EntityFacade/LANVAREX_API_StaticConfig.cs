/*
 * Holds one fixed API setting: its name, input and target, the last result code and message with a
 * send time, and a common status.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:LANVAREX_API_StaticConfig（接口静态配置）
    /// </summary>
    public class LANVAREX_API_StaticConfig : BaseEntity
    {
        public int ID { get; set; }
        public string Api_Name { get; set; }
        public string Api_Input { get; set; }
        public string Api_Target { get; set; }
        public string ResultMessage { get; set; }
        public string ResultCode { get; set; }
        public DateTime SendTime { get; set; }
        public EnumCommonStatus Status { get; set; }
    }
}
