/*
 * Contract for objects carrying a settable string id and creation time.
 */
namespace FirstResponse.Framework
{
    using System;

    public interface IEntity
    {
        string EntityId { get; set; }

        DateTime EntityCreated { get; set; }
    }
}
