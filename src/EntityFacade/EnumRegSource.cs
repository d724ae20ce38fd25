namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 注册来源（取值与数据库中的数字一致）
    /// </summary>
    public enum EnumRegSource
    {
    }
}
