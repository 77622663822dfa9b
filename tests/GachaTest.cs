using System.Collections.Generic;
using Salt;
using Xunit;

public class GachaTest : SceneTest
{
    static TonicItemStorageModel Items { get { return ModelStorage.Instance.GetModel<TonicItemStorageModel>(); } }

    [Fact]
    public void EachItemTypeIsCappedAtItsOwnMaximumAndKeptApartBySubIdWhereItUsesOne()
    {
        var caps = new Dictionary<ItemType, long>
        {
            { ItemType.CRYSTAL, 9999999 }, { ItemType.PAY_CRYSTAL, 9999999 }, { ItemType.SUB_CRYSTAL, 9999999 },
            { ItemType.RARE_CHIP, 9999999 }, { ItemType.BATTLE_CHIP, 9999999 }, { ItemType.FRIEND_POINT, 999999 },
            { ItemType.GAME_MONEY, 99999999 }, { ItemType.TICKET, 999999 }, { ItemType.TOTALCOINS, 999999 },
        };
        foreach (var cap in caps)
        {
            Items.SetCount((int) cap.Key, 1, 123456789);
            Assert.Equal(cap.Value, Items.GetItem((int) cap.Key, 1).Count);
        }

        Items.SetCount((int) ItemType.TICKET, 2, 5);
        Items.SetCount((int) ItemType.CRYSTAL, 2, 5);
        Assert.Equal(999999, Items.GetItem((int) ItemType.TICKET, 1).Count);
        Assert.Equal(5, Items.GetItem((int) ItemType.TICKET, 2).Count);
        Assert.Equal(5, Items.GetItem((int) ItemType.CRYSTAL, 1).Count);
        Assert.Equal(0, Items.GetItem((int) ItemType.BATTLE_CHIP, 7).Count);
    }
}
