using System;
using std;

internal partial class Module1
{
    private static unsafe AFX_MSGMAP* progressMap, sortListMap;

    /// <summary>
    /// Creates the screen's CScrollHelper, attaches it to the window with the client size as display size and
    /// stores it at the given offset of the screen.
    /// </summary>
    internal static unsafe void NewScrollHelper(CWnd* wnd, int offset)
    {
        CScrollHelper* helper = (CScrollHelper*) Module1.@new(28U);
        Module1.Construct(helper);
        Module1.AttachWnd(helper, wnd);
        tagRECT rect;
        Module1.GetClientRect(Module1.GetSafeHwnd(wnd), &rect);
        Module1.SetDisplaySize(helper, rect.right, rect.bottom);
        *(CScrollHelper**) ((IntPtr) wnd + offset) = helper;
    }

    /// <summary>
    /// The helper holds the window as an int at 0, then the page size at 4, the display size at
    /// 12 and the scroll position at 20, each as a width and a height.
    /// </summary>
    internal static unsafe void SetDisplaySize(CScrollHelper* helper, int displayWidth, int displayHeight)
    {
        *(int*) ((IntPtr) helper + 12) = displayWidth;
        *(int*) ((IntPtr) helper + 16) = displayHeight;
        Module1.UpdateScrollInfo(helper);
    }

    internal static unsafe void OnHScroll(CScrollHelper* helper, uint nSBCode, uint nPos, CScrollBar* pScrollBar) => Module1.OnScroll(helper, 0, nSBCode, nPos);

    internal static unsafe void OnVScroll(CScrollHelper* helper, uint nSBCode, uint nPos, CScrollBar* pScrollBar) => Module1.OnScroll(helper, 1, nSBCode, nPos);

    /// <summary>
    /// Each 120 of wheel delta scrolls one line, up for a positive delta.
    /// </summary>
    internal static unsafe int OnMouseWheel(CScrollHelper* helper, uint nFlags, short zDelta, CPoint pt)
    {
        for (int lines = Math.Abs(zDelta / 120); lines > 0; lines--)
            Module1.OnVScroll(helper, zDelta > 0 ? 0U : 1U, 0U, null);
        return 1;
    }

    /// <summary>
    /// Moves one bar (0 horizontal, 1 vertical): SB_LINEUP/SB_LINEDOWN by a tenth of the page, SB_PAGEUP/
    /// SB_PAGEDOWN by a page, SB_THUMBPOSITION/SB_THUMBTRACK to the given position.
    /// </summary>
    internal static unsafe void OnScroll(CScrollHelper* helper, int nBar, uint nSBCode, uint nPos)
    {
        int page = *(int*) ((IntPtr) helper + 4 + 4 * nBar);
        int position = *(int*) ((IntPtr) helper + 20 + 4 * nBar);
        Module1.ScrollTo(helper, nBar, nSBCode switch
        {
            0U => position - page / 10,
            1U => position + page / 10,
            2U => position - page,
            3U => position + page,
            4U or 5U => (int) nPos,
            _ => position
        });
    }

    /// <summary>
    /// Sets one bar's position, held between 0 and the display size less the page size; the window's content
    /// moves by the change and the bar follows.
    /// </summary>
    internal static unsafe void ScrollTo(CScrollHelper* helper, int nBar, int position)
    {
        if (*(int*) helper == 0)
            return;
        HWND__* hWnd = Module1.GetSafeHwnd((CWnd*) *(int*) helper);
        int* current = (int*) ((IntPtr) helper + 20 + 4 * nBar);
        int limit = *(int*) ((IntPtr) helper + 12 + 4 * nBar) - *(int*) ((IntPtr) helper + 4 + 4 * nBar);
        position = Math.Max(0, Math.Min(position, limit));
        if (position == *current)
            return;
        Module1.ScrollWindow(hWnd, nBar == 0 ? *current - position : 0, nBar == 1 ? *current - position : 0, null, null);
        *current = position;
        tagSCROLLINFO info = new tagSCROLLINFO { cbSize = 28U, fMask = 4U, nPos = position };
        Module1.SetScrollInfo(hWnd, nBar, &info, 1);
    }

    /// <summary>
    /// The page is the window's client area. Where the display is larger than the page the
    /// bar spans the display with the page as its page; else the position returns to 0.
    /// </summary>
    internal static unsafe void UpdateScrollInfo(CScrollHelper* helper)
    {
        if (*(int*) helper == 0)
            return;
        HWND__* hWnd = Module1.GetSafeHwnd((CWnd*) *(int*) helper);
        tagRECT rect;
        Module1.GetClientRect(hWnd, &rect);
        *(int*) ((IntPtr) helper + 4) = rect.right - rect.left;
        *(int*) ((IntPtr) helper + 8) = rect.bottom - rect.top;
        for (int nBar = 0; nBar < 2; nBar++)
        {
            int page = *(int*) ((IntPtr) helper + 4 + 4 * nBar);
            int display = *(int*) ((IntPtr) helper + 12 + 4 * nBar);
            tagSCROLLINFO info = new tagSCROLLINFO { cbSize = 28U, fMask = 3U, nMax = display > page ? display - 1 : 0, nPage = (uint) page };
            Module1.SetScrollInfo(hWnd, nBar, &info, 1);
            Module1.ScrollTo(helper, nBar, *(int*) ((IntPtr) helper + 20 + 4 * nBar));
        }
    }

    internal static unsafe AFX_MSGMAP* CProgressWndMessageMap() => progressMap != null ? progressMap : (progressMap = Module1.MsgMap(
        Module1.ON_BN_CLICKED(10U, (delegate*<CProgressWnd*, void>) &Module1.OnCancel)));

    /// <summary>
    /// Creates the progress popup with its bar at 296 and the cancel button (IDC_CANCEL, 10), keeps the parent
    /// as an int at 128 and sets the range 0-100 with step 1.
    /// </summary>
    internal static unsafe CProgressWnd* NewProgressWnd(CWnd* parent)
    {
        CProgressWnd* progress = (CProgressWnd*) Module1.@new(424U);
        Module1.Vtbl((CWnd*) progress, (delegate*<CProgressWnd*, AFX_MSGMAP*>) &Module1.GetMessageMap, null, null);
        HWND__* hWnd = Module1.Create((CWnd*) progress, null, 0, "popup", "Progress", 320, 80);
        Module1.Create((CWnd*) ((IntPtr) progress + 296), hWnd, 0, "progress", "", 0, 0);
        Module1.Create(null, hWnd, 10, "button", "Cancel", 0, 0);
        *(int*) ((IntPtr) progress + 128) = (int) parent;
        Module1.SetRange(progress, 0, 100, 1);
        return progress;
    }

    /// <summary>
    /// Disables the parent and marks the window modal (the flag at 136).
    /// </summary>
    internal static unsafe int GoModal(CProgressWnd* progress)
    {
        CWnd* parent = (CWnd*) *(int*) ((IntPtr) progress + 128);
        if (parent != null)
            Module1.EnableWindow(parent, 0);
        *(int*) ((IntPtr) progress + 136) = 1;
        return 1;
    }

    /// <summary>
    /// Shows the window, keeps the position at 144, moves the bar and returns the old position. With no
    /// window the position at 144 comes back.
    /// </summary>
    internal static unsafe int SetPos(CProgressWnd* progress, int nPos)
    {
        if (Module1.IsWindow(Module1.GetSafeHwnd((CWnd*) progress)) == 0)
            return *(int*) ((IntPtr) progress + 144);
        Module1.Show(progress);
        *(int*) ((IntPtr) progress + 144) = nPos;
        return Module1.SendMessageA(*(HWND__**) ((IntPtr) progress + 328), 1026U, (uint) nPos, 0);
    }

    /// <summary>
    /// Saves the window's left and top in the profile.
    /// </summary>
    internal static unsafe void SaveSettings(CProgressWnd* progress)
    {
        tagRECT rect;
        Module1.GetWindowRect(Module1.GetSafeHwnd((CWnd*) progress), &rect);
        Module1.WriteProfileInt("Settings", "ProgressX", rect.left);
        Module1.WriteProfileInt("Settings", "ProgressY", rect.top);
    }

    internal static unsafe AFX_MSGMAP* CSortListCtrlMessageMap() => sortListMap != null ? sortListMap : (sortListMap = Module1.MsgMap(
        Module1.ON_WM_DESTROY((delegate*<CSortListCtrl*, void>) &Module1.OnDestroy)));

    internal static unsafe CSortListCtrl* NewSortListCtrl()
    {
        CSortListCtrl* list = (CSortListCtrl*) Module1.@new(268U);
        Module1.Vtbl((CWnd*) list, (delegate*<CSortListCtrl*, AFX_MSGMAP*>) &Module1.GetMessageMap, null, (delegate*<CSortListCtrl*, void>) &Module1.PreSubclassWindow);
        return list;
    }

    internal static unsafe void Deallocate(YTDAllocator* allocator, YTDNode* _Ptr) => Module1.delete((void*) _Ptr, 200U);

    internal static unsafe void Destruct(CPayers* payers)
    {
    }

    internal static unsafe void Destruct(YTDObject* ytd)
    {
    }
}
