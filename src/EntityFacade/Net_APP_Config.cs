/*
 * Holds one app's third-party keys: a WeChat app ID and secret, UmKey values for Android and iOS,
 * and a QQ app key and ID.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:Net_APP_Config（APP配置）
    /// </summary>
    public class Net_APP_Config : BaseEntity
    {
        public int ID { get; set; }
        public string WechatAppId { get; set; }
        public string WechatAppSecret { get; set; }
        public string UmKeyAndroid { get; set; }
        public string UmKeyIos { get; set; }
        public string QQAppKey { get; set; }
        public string QQAppId { get; set; }
    }
}
