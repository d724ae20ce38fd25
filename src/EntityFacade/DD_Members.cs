/*
 * Holds one member's ID, mobile number, last update time and common status, with no logic of its
 * own.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:DD_Members（会员）
    /// </summary>
    public class DD_Members : BaseEntity
    {
        public int ID { get; set; }
        public string Mobile { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public EnumCommonStatus Status { get; set; }
    }
}
