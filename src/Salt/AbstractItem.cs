using System;

namespace Salt
{
    /// <summary>
    /// One kind of item of the item storage: its type id, its cap and whether it is held apart per
    /// sub id (one ticket per gacha ...). Clone gives a new item of the same kind, holding none.
    /// </summary>
    public abstract class AbstractItem : ICloneable
    {
        public abstract int ItemTypeId { get; }

        public abstract long MaxCount { get; }

        public abstract bool UseSubId { get; }

        /// <summary> Set through TonicItemStorageModel.SetCount, which keeps it within 0..MaxCount </summary>
        public long Count { get; internal set; }

        public abstract object Clone();
    }
}
