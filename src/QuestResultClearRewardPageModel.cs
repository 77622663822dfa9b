using EZData;
using UnityEngine;

/// <summary>
/// The quest result page: what the scene holds for the result controller to run (backgrounds,
/// reward roots and prefabs, the fade-in and panel-swap tweens, the exp gauge) and the bound
/// title and exp texts. The scene starts the page: it runs the result of the game that ended and
/// shows itself in its tab once the server's reply is in. A tap on the page goes to the controller;
/// the page becoming current (first shown, or back from the card detail) enters the controller's
/// playable state.
/// </summary>
public class QuestResultClearRewardPageModel : MonoBehaviourContext
{
    // The tab holding this page (eCardTabViewModel.List) and the card detail page (ShowDetail).
    public MenuTabViewModelBase mParent;
    public QuestResultControllerBase controller;

    // One background a game mode, by its number.
    public GameObject[] bgRoots;
    public GameObject mTapIcon;
    public UIProgressBar expGaugeUI;

    public GameObject[] rewardIconRoots;
    public GameObject clearRewardPrefab;
    public AnimViewHelper animViewHelper;
    public GameObject gachaHideFadeObj;

    public UITweener titleFadeInTween;
    public UITweener avatarFadeInTween;
    public UITweener avatarFadeInAlphaTween;
    public UITweener rewardFadeInTween;
    public UITweener rewardFadeInAlphaTween;
    public UITweener statusPanelFadeInTween;
    public UITweener statusPanelFadeInAlphaTween;
    public UITweener[] outTweens;
    public UITweener[] inTweens;

    public GameObject multiBonusPrefab;
    public GameObject multiBonusRoot;
    public GameObject levelUpWindowPrefab;
    public GameObject firstClearRewardWindowPrefab;
    public GameObject friendInvitationWindow;
    public GameObject miniLevelupPrefab;
    public GameObject miniLevelupRoot;
    public GameObject levelupGaugeParticePrefab;
    public GameObject levelupGaugeRoot;
    public GameObject jobIconPrefab;
    public GameObject jobIconRoot;

    protected readonly Property<string> _privateClearTitleLabelProperty = new Property<string>();
    public Property<string> ClearTitleLabelProperty
    {
        get { return _privateClearTitleLabelProperty; }
    }
    public string ClearTitleLabel
    {
        get { return ClearTitleLabelProperty.GetValue(); }
        set { ClearTitleLabelProperty.SetValue(value); }
    }

    protected readonly Property<string> _privateExpProperty = new Property<string>();
    public Property<string> ExpProperty
    {
        get { return _privateExpProperty; }
    }
    public string Exp
    {
        get { return ExpProperty.GetValue(); }
        set { ExpProperty.SetValue(value); }
    }

    // A co-op battle's result is the one kind there is.
    void Start()
    {
        if (SystemManager.Instance.appData.gameMode != GameManager.GameMode.MULTI)
        {
            return;
        }
        controller = new MultiResultController();
        controller.Initialize(this);
        // Hidden until the reply is in, so that showing the page then enters the playable state.
        gameObject.SetActive(false);
        controller.ConnectNetworkByEnd(() => mParent.ChangePage((int)eCardTabViewModel.List));
    }

    void OnEnable()
    {
        if (controller != null)
        {
            controller.OnPlayableStateEnterded();
        }
    }

    void OnClick()
    {
        controller.OnClicked();
    }
}
