namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 第三方账号类型（取值与数据库中的数字一致）
    /// </summary>
    public enum EnumAccountType
    {
    }
}
