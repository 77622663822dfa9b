/// <summary>
/// The menu's card tab. It holds the card a detail page is opened on (TempCardDetail): the
/// opener fills it, the detail page shows it.
/// </summary>
public class CardTabViewModel : MenuTabViewModelBase
{
    public class TempCardDetail
    {
        // SPECIAL: opened from outside the card list (a newly obtained card).
        public enum TYPE_SHOW
        {
            NORMAL,
            SPECIAL,
        }

        public TYPE_SHOW ShowType { get; private set; }
        public MenuMonsterUi Card { get; private set; }
        public CardDetailAdditionalInfo AdditionalInfo { get; private set; }

        public void Initialize(TYPE_SHOW tShowType, MenuMonsterUi tCard, CardDetailAdditionalInfo tAdditionalInfo)
        {
            ShowType = tShowType;
            Card = tCard;
            AdditionalInfo = tAdditionalInfo;
        }
    }

    private readonly TempCardDetail mTempCardDetail = new TempCardDetail();

    public TempCardDetail GetTempCardDetail()
    {
        return mTempCardDetail;
    }
}
