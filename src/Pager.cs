/*
 * Shows one GameObject at a time from pages, or none when the index is -1. Setting CurrentPage
 * deactivates every page, activates the chosen one and classifies it as First, Middle, Last or
 * None. It then raises OnPageChange and, when the classification changes, the matching page-type
 * event.
 */
using AdvancedInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[AdvancedInspector(true)]
public class Pager : MonoBehaviour
{
    public int defaultPage;

    public List<GameObject> pages;

    /// <summary>
    /// -1 means no page is shown; Awake changes it only when defaultPage is a different value.
    /// </summary>
    int currentPage = -1;

    PageType pageType;

    void Awake()
    {
        for (int i = 0; i < pages.Count; i++)
        {
            pages[i].SetActive(false);
        }
        CurrentPage = defaultPage;
    }

    public event Action<int> OnPageChange;

    public int CurrentPage
    {
        get
        {
            return currentPage;
        }

        set
        {
            if (value != currentPage)
            {
                if (value >= -1 && value < pages.Count)
                {
                    currentPage = value;
                }

                UpdatePage();
                if (OnPageChange != null) OnPageChange.Invoke(currentPage);
            }
        }
    }

    void UpdatePage()
    {
        for (int i = 0; i < pages.Count; i++)
        {
            pages[i].SetActive(false);
        }

        if (currentPage > -1)
        {
            pages[currentPage].SetActive(true);
        }

        if (currentPage == -1)
        {
            SetPageType(PageType.None);
        }

        else if (currentPage == 0)
        {
            SetPageType(PageType.First);
        }

        else if (currentPage == pages.Count - 1)
        {
            SetPageType(PageType.Last);

        }
        else
        {
            SetPageType(PageType.Middle);
        }
    }

    public event Action OnLastPage;
    public event Action OnFirstPage;
    public event Action OnMiddlePage;

    public PageType PageType
    {
        get
        {
            return pageType;
        }
    }

    void SetPageType(PageType value)
    {
        // Events fire only on a change, so moving from page 1 to page 2 of four raises no second
        // OnMiddlePage; None raises no event at all.
        if (value != pageType)
        {
            pageType = value;

            switch (pageType)
            {
                case PageType.First:
                    if (OnFirstPage != null) OnFirstPage();
                    break;
                case PageType.Middle:
                    if (OnMiddlePage != null) OnMiddlePage();
                    break;
                case PageType.Last:
                    if (OnLastPage != null) OnLastPage();
                    break;
            }
        }
    }
}
