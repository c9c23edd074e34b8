/*
 * A typed wrapper over CollectionBase for EntityBase items. Each member forwards to the inner
 * List, so CollectionBase's OnInsert, OnRemove and OnValidate hooks still run. The indexer casts
 * stored items back to EntityBase when they are read.
 */
using System;
using System.Collections;

namespace FirstResponse.Framework
{
    public class EntityCollection : CollectionBase
    {
        public EntityBase this[int index]
        {
            get { return (EntityBase)List[index]; }
            set { List[index] = value; }
        }

        public bool Contains(EntityBase value)
        {
            return List.Contains(value);
        }

        public void Add(EntityBase value)
        {
            List.Add(value);
        }

        public void Remove(EntityBase value)
        {
            List.Remove(value);
        }

        public void Insert(int index, EntityBase value)
        {
            List.Insert(index, value);
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(EntityBase value)
        {
            return (List.IndexOf(value));
        }

        /// <summary>
        /// This is the inner list's SyncRoot. Lock on it when several threads touch the collection,
        /// because CollectionBase itself does no locking.
        /// </summary>
        public object SyncRoot
        {
            get { return (List.SyncRoot); }
        }
    }
}
