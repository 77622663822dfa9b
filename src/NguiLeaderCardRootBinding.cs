/*
 * Shows a leader card thumbnail driven by a data context. Bind resolves the context at the path
 * "LeaderCardId", looks up four int properties (card id, level, luck and user id) and subscribes
 * OnChange to each one it finds. Each change reads those values, builds the thumbnail once through
 * the overridable CreateThumb and afterwards re-initializes it with the new card id. In chat mode
 * a thumbnail click reports the stored user id to ChatViewModel; otherwise the thumbnail shows the
 * level. Awake must add the four groups before Bind indexes them, and Unbind detaches handlers and
 * empties the groups.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

[AddComponentMenu("NGUI/NData/LeaderCard Root Binding")]
public class NguiLeaderCardRootBinding : NguiBinding 
{
    #region PropertyType
    /// <summary>
    /// The values index _propertyGroups, so their order and count must match the four groups added
    /// in Awake.
    /// </summary>
    enum PropertyType
    {
        leaderCardId,
        leaderCardLevel,
        leaderCardLuck,
        userId
    }

    #endregion

    /// <summary>
    /// There is one dictionary per PropertyType, keyed by the property's value type; Bind only sets
    /// the typeof(int) entry.
    /// </summary>
    private readonly List<Dictionary<System.Type, Property>> _propertyGroups = new List<Dictionary<System.Type, Property>>();

    /// <summary>
    /// When true, OnChange also reads UserId, and clicks on the thumbnail go to ChatViewModel
    /// instead of the level being shown.
    /// </summary>
    public bool IsChatMode = false;

    /// <summary>
    /// This is created on the first change that has a card id and reused after that.
    /// </summary>
    private CardThumbnail mInsCardThumb;

    private MenuItemObject mInsItem;

    /// <summary>
    /// This is the last user id read in chat mode, and OnChatClicked passes it on.
    /// </summary>
    private int mUserId;

    public AppConfig.SORT_TYPE sortType = AppConfig.SORT_TYPE.LEVEL;

    public override void Awake()
    {
        base.Awake();
        // Bind and OnChange index these by the PropertyType cast to int, so there must be exactly
        // one group per enum value.
        _propertyGroups.Add(new Dictionary<System.Type, Property>());
        _propertyGroups.Add(new Dictionary<System.Type, Property>());
        _propertyGroups.Add(new Dictionary<System.Type, Property>());
        _propertyGroups.Add(new Dictionary<System.Type, Property>());

        // Bind looks up its context with this path.
        Path = "LeaderCardId";
    }

    protected override void Unbind()
    {
        base.Unbind();
        // Each property found by the last Bind has OnChange detached before the groups are
        // cleared, so old properties stop calling in after a rebind.
        foreach (var group in _propertyGroups)
        {
            foreach (var prop in group)
            {
                if (prop.Value != null)
                {
                    prop.Value.OnChange -= OnChange;
                }
            }
            group.Clear();
        }
    }

    protected override void Bind()
    {
        base.Bind();

        var context = GetContext(Path);
        // With no context, nothing is looked up or subscribed.
        if (context == null)
        {
            Debug.LogWarning("NguiSpriteBinding.UpdateBinding - context is null " + NguiUtils.GetPathDepth(Path));
            return;
        }

        // FindProperty results may be null, and the loop below subscribes only the ones that are
        // not.
        _propertyGroups[(int)PropertyType.leaderCardId][typeof(int)] = context.FindProperty<int>("LeaderCardId", this);
        _propertyGroups[(int)PropertyType.leaderCardLevel][typeof(int)] = context.FindProperty<int>("LeaderCardLevel", this);
        _propertyGroups[(int)PropertyType.leaderCardLuck][typeof(int)] = context.FindProperty<int>("LeaderCardLuck", this);
        _propertyGroups[(int)PropertyType.userId][typeof(int)] = context.FindProperty<int>("UserId", this);

        foreach (var group in _propertyGroups)
        {
            foreach (var prop in group)
            {
                if (prop.Value != null)
                {
                    prop.Value.OnChange += OnChange;
                }
            }
        }
    }

    protected override void OnChange()
    {
        base.OnChange();

        // Nothing happens until a card id property has been found.
        if (_propertyGroups[(int)PropertyType.leaderCardId][typeof(int)] != null)
        {
            int card = ((Property<int>)_propertyGroups[(int)PropertyType.leaderCardId][typeof(int)]).GetValue();
            int level = ((Property<int>)_propertyGroups[(int)PropertyType.leaderCardLevel][typeof(int)]).GetValue();
            var propLuck = _propertyGroups[(int)PropertyType.leaderCardLuck][typeof(int)];
            // Luck stays 0 when the context has no LeaderCardLuck property.
            int luck = 0;
            if (propLuck != null)
            {
                luck = ((Property<int>)propLuck).GetValue();
            }

            if (IsChatMode)
            {
                var propUser = _propertyGroups[(int)PropertyType.userId][typeof(int)];
                // When UserId is missing, mUserId keeps its previous value.
                if (propUser != null)
                {
                    mUserId = ((Property<int>)propUser).GetValue();
                }

            }

            // The first change creates the thumbnail. Later changes reuse the same thumbnail with
            // the new card id.
            if (mInsCardThumb == null)
            {
                mInsCardThumb = CreateThumb(card);
            }
            else
            {
                mInsCardThumb.Initialize(card);
            }

            if (IsChatMode)
            {
                // The click handler is set again on every change. It reads mUserId at click time,
                // so it picks up the latest user.
                mInsCardThumb.SetClick(()=> OnChatClicked(), null);
            }
            else
            {
                mInsCardThumb.UpdateBottomTextLevel(level);
            }
        }
    }

    /// <summary>
    /// This is virtual so subclasses can build the thumbnail another way. By default CardManager
    /// adds it under this GameObject's transform.
    /// </summary>
    protected virtual CardThumbnail CreateThumb(int card)
    {
        return CardManager.Instance.AddCardThumbnail(card, true, gameObject.transform);
    }

    public void OnChatClicked()
    {
        ChatViewModel.Instance.OnThumbClicked(mUserId);
    }
}
