/*
 * Holds one launch-screen setting. It has the first URL, the ad switch, the picture, the button
 * look, text and type, a residence time, a boot view, a common status, a creation time and a
 * StartTime to EndTime range.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:Net_APP_Start（APP启动页）
    /// </summary>
    public class Net_APP_Start : BaseEntity
    {
        public int ID { get; set; }
        public string FirstUrl { get; set; }
        /// <summary>
        /// IsShowAd is an int, and the Yn… fields and ButtonType are long, so these switches hold
        /// numbers rather than bool values, and no range is checked here.
        /// </summary>
        public int IsShowAd { get; set; }
        public string PicUrl { get; set; }
        public long YnCountdown { get; set; }
        public string ButtonBackground { get; set; }
        public string ButtonPic { get; set; }
        public long YnJumpButton { get; set; }
        public string ShowMoreLinkvalue { get; set; }
        public long ButtonType { get; set; }
        public int ResidenceTime { get; set; }
        public string ButtonText { get; set; }
        public string ButtonColor { get; set; }
        public string BootView { get; set; }
        public DateTime CreateTime { get; set; }
        public EnumCommonStatus Status { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
