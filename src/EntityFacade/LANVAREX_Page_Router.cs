/*
 * Holds one page route: a key and display name, a page path, a source, a redirect path, a common
 * status and an insert time. The example seeds these once and lists them by status.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:LANVAREX_Page_Router（页面路由）
    /// </summary>
    public class LANVAREX_Page_Router : BaseEntity
    {
        public int ID { get; set; }
        public string RounterKey { get; set; }
        public string RounterName { get; set; }
        public string RounterPath { get; set; }
        public string RounterFrom { get; set; }
        public string RounterRedirectPath { get; set; }
        public EnumCommonStatus RounterStatus { get; set; }
        public DateTime InTime { get; set; }
    }
}
