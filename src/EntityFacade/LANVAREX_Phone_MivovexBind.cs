/*
 * Holds one binding of a phone number to an account: account type, VarID, UID, registration
 * source, gender, image URL, a memo and insert time. It also keeps the access and refresh tokens
 * and a JS API ticket, each with a time and an integer lifetime field.
 */
using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体类:LANVAREX_Phone_MivovexBind（手机用户绑定）
    /// </summary>
    public class LANVAREX_Phone_MivovexBind : BaseEntity
    {
        public int ID { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// Unlike the enum-typed statuses elsewhere, this is a plain int, so any number is
        /// accepted.
        /// </summary>
        public int Status { get; set; }
        public string PhoneNo { get; set; }
        public EnumAccountType AccountType { get; set; }
        public string VarID { get; set; }
        public EnumRegSource RegSource { get; set; }
        public string UID { get; set; }
        public EnumGender Gender { get; set; }
        public string ImgUrl { get; set; }
        public DateTime InsertTime { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public DateTime access_token_time { get; set; }
        public int access_token_expires_in { get; set; }
        public string js_api_ticket { get; set; }
        public DateTime js_api_ticket_time { get; set; }
        public int js_api_ticket_expire_in { get; set; }
    }
}
