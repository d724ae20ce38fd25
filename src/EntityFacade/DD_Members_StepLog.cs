/*
 * Holds one step record: a phone code and mobile number, a step count with its CCERS and
 * CarbonCurrency decimal amounts, the AccountDate it counts toward, and when it was created.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:DD_Members_StepLog（会员步数及碳币记录）
    /// </summary>
    public class DD_Members_StepLog : BaseEntity
    {
        public int ID { get; set; }
        public string PhoneCode { get; set; }
        public string MobileNo { get; set; }
        public int StepCount { get; set; }
        public decimal CCERS { get; set; }
        public decimal CarbonCurrency { get; set; }
        public DateTime AccountDate { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
