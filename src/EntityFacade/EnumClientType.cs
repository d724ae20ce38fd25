namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 客户端类型（取值与数据库中的数字一致）
    /// </summary>
    public enum EnumClientType
    {
    }
}
