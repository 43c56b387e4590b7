// Stand-in for Windows: windows kept in memory, their messages, and the user's side, where one input line is one
// action on the innermost open dialog and the dialog is printed after it.
using System;
using System.Collections.Generic;

/// <summary>
/// One window: a dialog, a popup or a control.
/// </summary>
internal sealed unsafe class Wnd
{
    public IntPtr handle;
    public Wnd parent;
    public List<Wnd> children = new List<Wnd>();
    public int id, check, width, height, offsetX, offsetY, lower, upper = 100, step = 10, position, result;
    public string kind, text = "";
    public CWnd* obj;
    public uint style = 0x10000000;
    public bool enabled = true, ended;
    public int[] scroll = new int[8]; // min, max, page and position of the horizontal bar, then of the vertical
    public List<(string text, int data)> rows = new List<(string text, int data)>();
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct tagRECT { public int left, top, right, bottom; }
internal struct tagSCROLLINFO { public uint cbSize, fMask; public int nMin, nMax; public uint nPage; public int nPos, nTrackPos; }
internal struct HWND__ { }
internal struct HRGN__ { }

internal partial class Module1
{
    private static int nextHandle = 0x100;
    internal static readonly Dictionary<IntPtr, Wnd> windows = new Dictionary<IntPtr, Wnd>();
    internal static readonly List<Wnd> openDialogs = new List<Wnd>();
    private static readonly Queue<(IntPtr, uint, uint, int)> posted = new Queue<(IntPtr, uint, uint, int)>();
    internal static readonly Dictionary<string, int> profile = new Dictionary<string, int>();

    internal static unsafe Wnd W(HWND__* hWnd) => hWnd != null && windows.TryGetValue((IntPtr) hWnd, out Wnd wnd) ? wnd : null;

    /// <summary>
    /// Creates a window for the object (a new CWnd when null) and writes its handle at offset 32. A list view
    /// gets its header child.
    /// </summary>
    internal static unsafe HWND__* Create(CWnd* obj, HWND__* parent, int id, string kind, string text, int width, int height)
    {
        Wnd wnd = new Wnd { handle = nextHandle++, parent = W(parent), id = id, kind = kind, text = text, width = width, height = height };
        wnd.obj = obj != null ? obj : (CWnd*) Module1.@new(128U);
        windows[wnd.handle] = wnd;
        wnd.parent?.children.Add(wnd);
        *(HWND__**) ((IntPtr) wnd.obj + 32) = (HWND__*) wnd.handle;
        if (kind == "listview")
            Module1.Create(null, (HWND__*) wnd.handle, 0, "header", "", 0, 0);
        return (HWND__*) wnd.handle;
    }

    /// <summary>
    /// Runs the message through the window object's message map, else gives the kind's own answer.
    /// </summary>
    internal static unsafe int SendMessageA(HWND__* hWnd, uint msg, uint wParam, int lParam)
    {
        Wnd wnd = Module1.W(hWnd);
        if (wnd == null)
            return 0;
        void* getMessageMap = Module1.Virtual(wnd.obj, 0);
        AFX_MSGMAP* map = getMessageMap == null ? null : ((delegate*<CWnd*, AFX_MSGMAP*>) getMessageMap)(wnd.obj);
        for (int i = 0; map != null && i < map->count; i++)
        {
            AFX_MSGMAP_ENTRY* entry = map->entries + i;
            if (entry->nMessage != msg || msg == 0x111 && (entry->nCode != wParam >> 16 || entry->nID != (wParam & 0xFFFF)))
                continue;
            switch (entry->nSig)
            {
                case 1:
                    ((delegate*<CWnd*, uint, uint, CScrollBar*, void>) entry->pfn)(wnd.obj, wParam & 0xFFFF, wParam >> 16, null);
                    return 0;
                case 2:
                    return ((delegate*<CWnd*, uint, short, CPoint, int>) entry->pfn)(wnd.obj, wParam & 0xFFFF, (short) (wParam >> 16), default);
                case 3:
                    ((delegate*<CWnd*, uint, int, int, void>) entry->pfn)(wnd.obj, wParam, lParam & 0xFFFF, lParam >> 16 & 0xFFFF);
                    return 0;
                default:
                    ((delegate*<CWnd*, void>) entry->pfn)(wnd.obj);
                    return 0;
            }
        }
        int old;
        switch (msg)
        {
            case 240: // BM_GETCHECK
                return wnd.check;
            case 241: // BM_SETCHECK
                wnd.check = (int) wParam;
                return 0;
            case 1030: // PBM_SETRANGE32
                wnd.lower = (int) wParam;
                wnd.upper = lParam;
                return 0;
            case 1028: // PBM_SETSTEP
                old = wnd.step;
                wnd.step = (int) wParam;
                return old;
            case 1026: // PBM_SETPOS
                old = wnd.position;
                wnd.position = (int) wParam;
                return old;
            case 4100: // LVM_GETITEMCOUNT
                return wnd.rows.Count;
            case 4105: // LVM_DELETEALLITEMS
                wnd.rows.Clear();
                return 1;
            case 0x111 when wnd.kind == "dialog" && wParam == 1: // IDOK
                Module1.UpdateData(wnd, 1);
                Module1.EndDialog(wnd, 1);
                return 0;
            case 0x111 when wnd.kind == "dialog" && wParam == 2: // IDCANCEL
            case 16 when wnd.kind == "dialog": // WM_CLOSE
                Module1.EndDialog(wnd, 2);
                return 0;
            case 16:
                return Module1.DestroyWindow(wnd.obj);
        }
        return 0;
    }

    /// <summary>
    /// Unlike Windows, which puts posted messages in the thread's queue and fails for a handle that
    /// is not a window, this stub only queues them until Pump runs, and it always returns 1.
    /// </summary>
    internal static unsafe int PostMessageA(HWND__* hWnd, uint msg, uint wParam, int lParam)
    {
        posted.Enqueue(((IntPtr) hWnd, msg, wParam, lParam));
        return 1;
    }

    internal static unsafe void Pump()
    {
        while (posted.TryDequeue(out var message))
            Module1.SendMessageA((HWND__*) message.Item1, message.Item2, message.Item3, message.Item4);
    }

    internal static unsafe int IsWindow(HWND__* hWnd) => Module1.W(hWnd) != null ? 1 : 0;

    internal static unsafe int IsWindowVisible(HWND__* hWnd) => Module1.W(hWnd) is Wnd wnd && (wnd.style & 0x10000000) != 0 ? 1 : 0;

    /// <summary>
    /// RedrawWindow and SetForegroundWindow only report whether the handle is a window. Nothing is
    /// painted or brought to the front, unlike in Windows.
    /// </summary>
    internal static unsafe int RedrawWindow(HWND__* hWnd, tagRECT* lprcUpdate, HRGN__* hrgnUpdate, uint flags) => Module1.IsWindow(hWnd);

    internal static unsafe int SetForegroundWindow(HWND__* hWnd) => Module1.IsWindow(hWnd);

    internal static unsafe int GetClientRect(HWND__* hWnd, tagRECT* rect)
    {
        // An unknown handle gives a null window and throws here, where Windows returns 0.
        Wnd wnd = Module1.W(hWnd);
        *rect = new tagRECT { right = wnd.width, bottom = wnd.height };
        return 1;
    }

    /// <summary>
    /// Windows are not placed on a screen here, so the window rectangle is the client one.
    /// </summary>
    internal static unsafe int GetWindowRect(HWND__* hWnd, tagRECT* rect) => Module1.GetClientRect(hWnd, rect);

    internal static unsafe int SetScrollInfo(HWND__* hWnd, int nBar, tagSCROLLINFO* info, int redraw)
    {
        // Unlike Windows, this stub neither clamps the new position to the range and page nor
        // redraws, and a handle that is not a window throws.
        int[] scroll = Module1.W(hWnd).scroll;
        if ((info->fMask & 1) != 0) // SIF_RANGE
        {
            scroll[nBar * 4] = info->nMin;
            scroll[nBar * 4 + 1] = info->nMax;
        }
        if ((info->fMask & 2) != 0) // SIF_PAGE
            scroll[nBar * 4 + 2] = (int) info->nPage;
        if ((info->fMask & 4) != 0) // SIF_POS
            scroll[nBar * 4 + 3] = info->nPos;
        return scroll[nBar * 4 + 3];
    }

    internal static unsafe int ScrollWindow(HWND__* hWnd, int xAmount, int yAmount, tagRECT* rect, tagRECT* clip)
    {
        // Windows moves the window's contents and children; this stub only adds the amounts to the
        // offsets and ignores both rectangles.
        Wnd wnd = Module1.W(hWnd);
        wnd.offsetX += xAmount;
        wnd.offsetY += yAmount;
        return 1;
    }

    internal static int WriteProfileInt(string section, string entry, int value)
    {
        profile[section + "\\" + entry] = value;
        return 1;
    }

    /// <summary>
    /// One user action on the innermost open dialog: click ID, type ID TEXT, hscroll CODE [POS],
    /// vscroll CODE [POS], wheel DELTA, size CX CY or close. Posted messages are handled next, and the dialog
    /// is printed.
    /// </summary>
    internal static unsafe void Input(string line)
    {
        Wnd dialog = openDialogs[^1];
        HWND__* hWnd = (HWND__*) dialog.handle;
        string[] words = line.Trim().Split(' ', 3);
        uint Arg(int i) => words.Length > i ? (uint) int.Parse(words[i]) : 0U;
        Wnd control = dialog.children.Find(c => words.Length > 1 && c.id.ToString() == words[1]);
        if (control == null && (words[0] == "click" || words[0] == "type"))
        {
            Console.WriteLine($"no control {(words.Length > 1 ? words[1] : "")}");
            return;
        }
        switch (words[0])
        {
            case "click":
                if (control.kind == "checkbox")
                    control.check = control.check == 0 ? 1 : 0;
                Module1.SendMessageA(hWnd, 0x111, (uint) control.id, (int) control.handle);
                break;
            case "type":
                control.text = words.Length > 2 ? words[2] : "";
                break;
            case "hscroll":
                Module1.SendMessageA(hWnd, 0x114, Arg(1) | Arg(2) << 16, 0);
                break;
            case "vscroll":
                Module1.SendMessageA(hWnd, 0x115, Arg(1) | Arg(2) << 16, 0);
                break;
            case "wheel":
                Module1.SendMessageA(hWnd, 0x20A, Arg(1) << 16, 0);
                break;
            case "size":
                dialog.width = (int) Arg(1);
                dialog.height = (int) Arg(2);
                Module1.SendMessageA(hWnd, 5, 0, (int) (Arg(1) | Arg(2) << 16));
                break;
            case "close":
                Module1.SendMessageA(hWnd, 16, 0, 0);
                break;
        }
        Module1.Pump();
        Module1.Print(dialog);
    }

    internal static void Print(Wnd dialog)
    {
        Console.WriteLine($"{dialog.text} {dialog.width}x{dialog.height} scroll {dialog.scroll[3]},{dialog.scroll[7]}");
        foreach (Wnd c in dialog.children)
            Console.WriteLine($"  {c.id} {c.kind} check {c.check} {(c.enabled ? "enabled" : "disabled")} \"{c.text}\"");
    }
}
