/*
 * Holds one conversion setting that pairs a step count with CCERS and CarbonCurrency decimal
 * amounts, plus a creation time and a common status.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:DD_StepCC_Config（步数兑换碳币配置）
    /// </summary>
    public class DD_StepCC_Config : BaseEntity
    {
        public int ID { get; set; }
        public DateTime CreateTime { get; set; }
        public int StepCount { get; set; }
        public decimal CCERS { get; set; }
        public decimal CarbonCurrency { get; set; }
        public EnumCommonStatus Status { get; set; }
    }
}
