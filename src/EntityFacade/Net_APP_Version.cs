/*
 * Holds one app release entry: an app code with an integer version, Android and iOS download URLs,
 * an upgrade mode of the nested EnumUpgradeSelect type, upgrade text, a channel number, an app
 * type, a common status and a creation time.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:Net_APP_Version（APP版本）
    /// </summary>
    public class Net_APP_Version : BaseEntity
    {
        /// <summary>
        /// 升级方式
        /// </summary>
        public enum EnumUpgradeSelect
        {
        }

        public int ID { get; set; }
        public string AppCode { get; set; }
        public int VersionApp { get; set; }
        public DateTime CreateTime { get; set; }
        public string AndriodUrl { get; set; }
        public string IosUrl { get; set; }
        public EnumUpgradeSelect UpgradeSelect { get; set; }
        public string UpgradeContent { get; set; }
        public string ChannelNumber { get; set; }
        public EnumCommonStatus Status { get; set; }
        public int APPType { get; set; }
    }
}
