/*
 * Lays enabled pages side by side and slides them horizontally in response to finger drags or tab
 * selection, keeping the tab control and the shown page in step. A drag sets a speed that Update
 * applies with inertia. On finger-up the nearest page is picked, all pages are animated there in a
 * coroutine, and the tab is updated without a switch event; tab switches slide directly.
 * pagesRoots holds every page, activePages only the enabled ones, and currentPage indexes
 * activePages, so indices are converted with IndexOf between the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.Troopers.Common.Exceptions;
using Dranera.Utils.Unity.Editor;
using UnityEngine.Assertions;
using UnityEngine;
using UnityEngine.Serialization;

public sealed class UISlidingPagesControl : MonoBehaviour
{
    private const float MOVEMENT_TRESHOLD = 50f;
    private const float MOMENTUM_DECREASE = 0.25f;

    [SerializeField]
    private Vector2 activeArea = new Vector2(1, 0.6f);

    [OptionalProperty]
    [SerializeField]
    private UIPage[] pagesRoots = null;

    [SerializeField]
    private UITabControl tabControl = null;

    [SerializeField]
    private UIAnimationSettings settings = null;

    private List<UIPage> activePages = new List<UIPage>();

    private int currentPage;

    private float speed;

    /// <summary>
    /// Scales drag speed. It drops to MOMENTUM_DECREASE when dragging past the first or last page
    /// and returns to 1 on finger-up.
    /// </summary>
    private float momentum = 1;

    private bool isSliding;

    private Vector2 lastFingerPos;

    private Rect activeAreaRect;

    private Coroutine slideCoroutine;

    public event Action<UIPage> DisabledPageSelected;

    public event Action<bool> LockToPageChanged;

    public bool IsSliding
    {
        get
        {
            return isSliding;
        }
    }

    private void Awake()
    {
        tabControl.PageSwitched += TabControl_PageSwitched;
        // The touch area is a centered rectangle in screen pixels, computed once here. With
        // activeArea (1, 0.6) on a 1920x1080 screen it starts at (0, 216) and is 1920 by 648.
        float xOffset = Screen.width * (1 - activeArea.x) / 2.0f;
        float yOffset = Screen.height * (1 - activeArea.y) / 2.0f;
        float activeWidth = Screen.width * activeArea.x;
        float activeHeight = Screen.height * activeArea.y;

        activeAreaRect = new Rect(xOffset, yOffset, activeWidth, activeHeight);
    }

    private void OnEnable()
    {
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        tabControl.DisabledPageSelected += TabControl_DisabledPageSelected;
    }

    private void OnDisable()
    {
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        tabControl.DisabledPageSelected -= TabControl_DisabledPageSelected;
    }

    private void Update()
    {
        if (Mathf.Approximately(speed, 0))
        {
            return;
        }

        foreach (var page in activePages)
        {
            // Each frame all pages move right by Sensivity times speed, and speed then decays by
            // the Inertion factor until it is approximately zero.
            page.Root.Translate(Vector3.right * settings.Sensivity * speed);
        }

        speed *= settings.Inertion;
    }

    public void Enable()
    {
        enabled = true;
        // Active pages are rebuilt before snapping, because ShowPageInstanly indexes activePages
        // with currentPage.
        RefreshActivePages();
        tabControl.gameObject.SetActive(true);
        ShowPageInstanly(currentPage);
    }

    public void Disable()
    {
        ShowPageInstanly(currentPage);
        enabled = false;
        tabControl.gameObject.SetActive(false);
    }

    /// <summary>
    /// page indexes pagesRoots. The instant path converts it to an activePages index, snaps there
    /// and marks the tab without a switch. The other path only asks the tab control to select and
    /// moves no pages here.
    /// </summary>
    public void SelectPage(int page, bool instant = false)
    {
        if (instant)
        {
            ShowPageInstanly(activePages.IndexOf(pagesRoots[page]));
            tabControl.SelectPageWithoutSwitching(page);
        }
        else
        {
            tabControl.SelectPage(page);
        }
    }

    public void HideAllPagesExcept(UIPage page)
    {
        for (int i = 0; i < activePages.Count; i++)
        {
            activePages[i].gameObject.SetActive(activePages[i] == page);
        }

        OnLockToPageChanged(true);
    }

    public void ShowAllPages()
    {
        for (int i = 0; i < activePages.Count; i++)
        {
            activePages[i].gameObject.SetActive(true);
        }

        OnLockToPageChanged(false);
    }

    public void SetPageEnabled(int pageIndex, bool isEnabled)
    {
        tabControl.SetPageEnabled(pageIndex, isEnabled);
        RefreshActivePages();
    }

    public void SetPageEnabled(UIPage page, bool isEnabled)
    {
        for (var i = 0; i < pagesRoots.Length; i++)
        {
            var pageRoot = pagesRoots[i];
            if (pageRoot == page)
            {
                tabControl.SetPageEnabled(i, isEnabled);
            }
        }

        RefreshActivePages();
    }

    public UIPage GetCurrentPage()
    {
        return activePages[currentPage];
    }

    private void RefreshActivePages()
    {
        activePages.Clear();

        // Order follows pagesRoots. With pages A, B, C and B disabled, activePages is A, C, so
        // pagesRoots index 2 becomes active index 1.
        foreach (var page in pagesRoots)
        {
            if (page.IsEnabled)
            {
                activePages.Add(page);
            }
        }
    }

    private UIPage GetPage(int pageIndex)
    {
        if (pageIndex < pagesRoots.Length)
        {
            return pagesRoots[pageIndex];
        }

        return null;
    }

    private IEnumerator MoveCoroutine(float offset)
    {
        var newPositions = new Vector3[activePages.Count];
        var starts = new Vector3[activePages.Count];
        var headings = new Vector3[activePages.Count];
        var distances = new float[activePages.Count];

        for (int i = 0; i < activePages.Count; i++)
        {
            newPositions[i] = activePages[i].Root.position - activePages[i].Root.right * offset;
            starts[i] = activePages[i].Root.position;
            headings[i] = (newPositions[i] - starts[i]).normalized;
            distances[i] = (newPositions[i] - starts[i]).magnitude;
        }

        var t = 0.0f;
        while (t < settings.SlideTime)
        {
            for (int i = 0; i < activePages.Count; i++)
            {
                activePages[i].Root.position = starts[i] + headings[i] * distances[i] * settings.SlideCurve.Evaluate(t / settings.SlideTime);
            }

            yield return null;
            t += Time.deltaTime;
        }

        // Pages are set exactly to their targets, because the loop's last frame evaluated the
        // curve with t below SlideTime.
        for (int i = 0; i < activePages.Count; i++)
        {
            activePages[i].Root.position = newPositions[i];
        }
    }

    private void SlideToPage(int page)
    {
        // A running slide is stopped first, so two coroutines never move the pages at once.
        if (slideCoroutine != null)
        {
            StopCoroutine(slideCoroutine);
        }

        // The offset aligns the chosen page's x with this control's x. A page at x 5 and the
        // control at 2 give 3, so every page shifts 3 along its right axis.
        float offset = activePages[page].Root.position.x - transform.position.x;
        currentPage = page;
        slideCoroutine = StartCoroutine(MoveCoroutine(offset));
    }

    private void ShowPageInstanly(int page)
    {
        if (slideCoroutine != null)
        {
            StopCoroutine(slideCoroutine);
        }

        float offset = activePages[page].Root.position.x - transform.position.x;
        for (int i = 0; i < activePages.Count; i++)
        {
            var activePageChild = activePages[i];
            var endPos = activePageChild.Root.position - activePageChild.Root.right * offset;
            activePageChild.Root.position = endPos;
        }

        currentPage = page;
    }

    private int CalculateClosestPage()
    {
        var closest = float.MaxValue;
        var closestPageIndex = 0;
        for (int i = 0; i < activePages.Count; i++)
        {
            var page = activePages[i];
            var distance = Mathf.Abs(page.Root.localPosition.x);
            if (distance < closest)
            {
                closest = distance;
                closestPageIndex = i;
            }
        }

        // A flick that did not reach another page still changes page when speed exceeds
        // SpeedToggle. Negative speed, from a leftward drag, goes to the next page; positive speed
        // goes to the previous one. With currentPage 1, closest 1, speed -0.5 and SpeedToggle 0.2,
        // the result is 2, then clamped to a valid index.
        if (closestPageIndex == currentPage)
        {
            if (speed < -settings.SpeedToggle)
            {
                closestPageIndex++;
            }

            if (speed > settings.SpeedToggle)
            {
                closestPageIndex--;
            }
        }

        closestPageIndex = Mathf.Clamp(closestPageIndex, 0, activePages.Count - 1);

        return closestPageIndex;
    }

    private bool IsInActiveArea(Vector2 point)
    {
        return activeAreaRect.Contains(point);
    }

    private void TabControl_PageSwitched(TabPageSwitchedEventArgs e)
    {
        // CurrentTab indexes pagesRoots and is converted to its activePages position before
        // sliding.
        if (e.CurrentTab < pagesRoots.Length)
        {
            SlideToPage(activePages.IndexOf(pagesRoots[e.CurrentTab]));
        }
        else
        {
            Logger.LogError(string.Format("Page {0} does not exist", e.CurrentTab), "UI");
        }
    }

    private void TabControl_DisabledPageSelected(int pageIndex)
    {
        OnDisabledPageSelected(GetPage(pageIndex));
    }

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        isSliding = false;

        // Drags that began outside the active area, or during a popup, do not snap. Under a popup
        // the pages return to currentPage instead.
        if (PopupManager.IsActiveAtLeastOne || !IsInActiveArea(lastFingerPos))
        {
            if (PopupManager.IsActiveAtLeastOne)
            {
                ShowPageInstanly(currentPage);
            }

            return;
        }

        // The closest page is computed before speed is zeroed, because the flick rule reads speed;
        // zeroing it also stops Update's inertial movement from fighting the slide. The tab is
        // given the pagesRoots index of that page.
        var closestPage = CalculateClosestPage();
        SlideToPage(closestPage);
        tabControl.SelectPageWithoutSwitching(Array.IndexOf(pagesRoots, activePages[closestPage]));
        currentPage = closestPage;
        speed = 0;
        momentum = 1;
    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        // Only finger-down writes lastFingerPos, so it holds the touch's start point for the area
        // checks and the 50-pixel sliding threshold.
        lastFingerPos = fingerPos;
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (PopupManager.IsActiveAtLeastOne || !IsInActiveArea(lastFingerPos))
        {
            return;
        }

        // Dividing by screen width makes speed resolution-independent: a 96-pixel move on a
        // 1920-pixel screen gives 0.05.
        delta /= Screen.width;

        if (Vector2.Distance(fingerPos, lastFingerPos) > MOVEMENT_TRESHOLD)
        {
            isSliding = true;
        }

        // Dragging right on the first page or left on the last gives a quarter of the speed as
        // resistance. Momentum stays reduced until finger-up.
        if (currentPage == 0 && delta.x > 0)
        {
            momentum = MOMENTUM_DECREASE;
        }

        if (currentPage == activePages.Count - 1 && delta.x < 0)
        {
            momentum = MOMENTUM_DECREASE;
        }

        speed = delta.x * settings.Sensivity * momentum;
    }

    private void OnDisabledPageSelected(UIPage page)
    {
        var handler = DisabledPageSelected;
        if (handler != null)
        {
            handler(page);
        }
    }

    private void OnLockToPageChanged(bool locked)
    {
        if (LockToPageChanged != null)
        {
            LockToPageChanged(locked);
        }
    }
}
