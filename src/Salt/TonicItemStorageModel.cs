using System;
using System.Collections.Generic;

namespace Salt
{
    /// <summary>
    /// What the player holds of each item: one count per item type, or per item type and sub id for
    /// the types that use one, each kept within its type's cap.
    /// </summary>
    public class TonicItemStorageModel
    {
        private readonly Dictionary<int, AbstractItem> _kinds = new Dictionary<int, AbstractItem>();
        private readonly Dictionary<KeyValuePair<int, int>, AbstractItem> _items = new Dictionary<KeyValuePair<int, int>, AbstractItem>();

        public TonicItemStorageModel()
        {
            AddKind(new TonicCrystal());
            AddKind(new TonicPayCrystal());
            AddKind(new TonicSubCrystal());
            AddKind(new TonicRareChip());
            AddKind(new TonicBattleChip());
            AddKind(new TonicFriendPoint());
            AddKind(new TonicGameMoney());
            AddKind(new TonicTicket());
            AddKind(new TonicTotalCoins());
        }

        private void AddKind(AbstractItem kind)
        {
            _kinds[kind.ItemTypeId] = kind;
        }

        /// <summary>
        /// The held item (none held gives a count of 0); null for a type the storage does not know.
        /// The sub id counts only for the types that use one.
        /// </summary>
        public AbstractItem GetItem(int itemTypeId, int subId)
        {
            AbstractItem kind;
            if (!_kinds.TryGetValue(itemTypeId, out kind))
            {
                return null;
            }
            if (!kind.UseSubId)
            {
                subId = 0;
            }
            var key = new KeyValuePair<int, int>(itemTypeId, subId);
            AbstractItem item;
            if (!_items.TryGetValue(key, out item))
            {
                item = (AbstractItem) kind.Clone();
                _items[key] = item;
            }
            return item;
        }

        public void SetCount(int itemTypeId, int subId, long count)
        {
            var item = GetItem(itemTypeId, subId);
            item.Count = Math.Max(0, Math.Min(count, item.MaxCount));
        }
    }
}
