using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// A tab of the menu: its pages, one shown at a time, and the states it goes through. The menu
/// opens a tab in its prepare state, where a tab fetches and builds what it shows; a tab hands on to
/// the base when ready, which shows it on the page appData.firstMenuPageIndex names.
/// </summary>
public class MenuTabViewModelBase : MonoBehaviourContext
{
    // The pages by index, as the inspector lists them; an unused index holds null.
    public List<MonoBehaviour> pages = new List<MonoBehaviour>();

    private Dictionary<int, MonoBehaviour> _pageDic;
    private MonoBehaviour _currentPage;

    // Built on first use: other screens reach the pages of a tab that has never been opened.
    public Dictionary<int, MonoBehaviour> PageDic
    {
        get
        {
            if (_pageDic == null)
            {
                _pageDic = new Dictionary<int, MonoBehaviour>();
                for (int i = 0; i < pages.Count; ++i)
                {
                    if (pages[i] != null)
                    {
                        _pageDic[i] = pages[i];
                    }
                }
            }
            return _pageDic;
        }
    }

    public MonoBehaviour CurrentPage { get { return _currentPage; } }

    public virtual void Awake()
    {
    }

    public void Prepare()
    {
        gameObject.SetActive(true);
        OnPrepareStateEntered();
    }

    public void Hide()
    {
        OnHideStateEntered();
    }

    protected virtual void OnPrepareStateEntered()
    {
        OnShowStateEntered();
    }

    private void OnShowStateEntered()
    {
        // The page index is handed on once.
        int first = SystemManager.Instance.appData.firstMenuPageIndex;
        SystemManager.Instance.appData.firstMenuPageIndex = 0;
        ChangePage(first);
    }

    protected virtual void OnHideStateEntered()
    {
        if (_currentPage != null)
        {
            _currentPage.gameObject.SetActive(false);
            _currentPage = null;
        }
        gameObject.SetActive(false);
    }

    public void ChangePage(int index)
    {
        if (_currentPage != null)
        {
            _currentPage.gameObject.SetActive(false);
        }
        // Set before the page wakes, so that the page finds itself current.
        _currentPage = PageDic[index];
        _currentPage.gameObject.SetActive(true);
    }
}
