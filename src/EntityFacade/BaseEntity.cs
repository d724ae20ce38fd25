using System;

namespace com.alrato.zalrilor.EntityFacade
{
    /// <summary>
    /// 实体基类
    /// </summary>
    [Serializable]
    public abstract class BaseEntity
    {
    }
}
