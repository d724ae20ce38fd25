/*
 * Holds one property listing, which the example reads from the MySQL interface database. The
 * coordinates lat and lng are strings, not numbers.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:Net_Project_Detail（楼盘信息）
    /// </summary>
    public class Net_Project_Detail : BaseEntity
    {
        public string city { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string lat { get; set; }
        public string lng { get; set; }
    }
}
