// Stand-in for the MFC library: window objects, message maps, data exchange, dialogs from templates and the
// modal loop, which reads the user's input lines from standard input.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ATL;

namespace ATL
{
    /// <summary>
    /// CString: the 32-bit address of a NUL-terminated string in the heap, 0 when empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CStringT { }
}

[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CWnd { }
[StructLayout(LayoutKind.Sequential, Size = 208)] internal struct CDialog { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CListCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CHeaderCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CScrollBar { }
internal struct CPoint { public int x, y; }
internal struct CSize { public int cx, cy; }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _SYSTEMTIME { }
internal unsafe struct CArchive { public byte* m_lpBufCur, m_lpBufMax; }
internal unsafe struct CDataExchange { public int m_bSaveAndValidate; public CWnd* m_pDlgWnd; }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CRuntimeClass { }
internal unsafe struct AFX_MSGMAP_ENTRY { public uint nMessage, nCode, nID, nSig; public void* pfn; }
internal unsafe struct AFX_MSGMAP { public int count; public AFX_MSGMAP_ENTRY* entries; }

internal partial class Module1
{
    private static unsafe CRuntimeClass* dialogClass, menuBaseClass;
    private static unsafe CWnd* m_pMainWnd;

    internal static unsafe sbyte* Str(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        byte* copy = (byte*) Module1.@new((uint) bytes.Length + 1U);
        bytes.CopyTo(new Span<byte>(copy, bytes.Length));
        return (sbyte*) copy;
    }

    internal static string Text(int address) => address == 0 ? "" : Marshal.PtrToStringUTF8((IntPtr) address);

    /// <summary>
    /// Points the object's first field to a table of the virtuals MFC calls: GetMessageMap, DoDataExchange and
    /// PreSubclassWindow. A null slot is MFC's default.
    /// </summary>
    internal static unsafe void Vtbl(CWnd* wnd, void* getMessageMap, void* doDataExchange, void* preSubclassWindow)
    {
        void** table = (void**) Module1.@new(24U);
        table[0] = getMessageMap;
        table[1] = doDataExchange;
        table[2] = preSubclassWindow;
        *(void***) wnd = table;
    }

    /// <summary>
    /// The object's virtual in that slot of its table, null for MFC's default.
    /// </summary>
    internal static unsafe void* Virtual(CWnd* wnd, int slot) => *(void***) wnd == null ? null : (*(void***) wnd)[slot];

    internal static unsafe AFX_MSGMAP* MsgMap(params AFX_MSGMAP_ENTRY[] entries)
    {
        AFX_MSGMAP* map = (AFX_MSGMAP*) Module1.@new(16U);
        map->count = entries.Length;
        map->entries = (AFX_MSGMAP_ENTRY*) Module1.@new((uint) (entries.Length * sizeof(AFX_MSGMAP_ENTRY)));
        entries.CopyTo(new Span<AFX_MSGMAP_ENTRY>(map->entries, entries.Length));
        return map;
    }

    internal static unsafe AFX_MSGMAP_ENTRY ON_BN_CLICKED(uint id, void* pfn) => new AFX_MSGMAP_ENTRY { nMessage = 0x111, nID = id, pfn = pfn };

    internal static unsafe AFX_MSGMAP_ENTRY ON_WM_HSCROLL(void* pfn) => new AFX_MSGMAP_ENTRY { nMessage = 0x114, nSig = 1, pfn = pfn };

    internal static unsafe AFX_MSGMAP_ENTRY ON_WM_VSCROLL(void* pfn) => new AFX_MSGMAP_ENTRY { nMessage = 0x115, nSig = 1, pfn = pfn };

    internal static unsafe AFX_MSGMAP_ENTRY ON_WM_MOUSEWHEEL(void* pfn) => new AFX_MSGMAP_ENTRY { nMessage = 0x20A, nSig = 2, pfn = pfn };

    internal static unsafe AFX_MSGMAP_ENTRY ON_WM_SIZE(void* pfn) => new AFX_MSGMAP_ENTRY { nMessage = 5, nSig = 3, pfn = pfn };

    internal static unsafe AFX_MSGMAP_ENTRY ON_WM_CLOSE(void* pfn) => new AFX_MSGMAP_ENTRY { nMessage = 16, pfn = pfn };

    internal static unsafe AFX_MSGMAP_ENTRY ON_WM_DESTROY(void* pfn) => new AFX_MSGMAP_ENTRY { nMessage = 2, pfn = pfn };

    /// <summary>
    /// Creates the dialog from its template (name, client size, controls as id and kind) and loads its data.
    /// </summary>
    internal static unsafe void CreateDlg(CWnd* dialog, string name, int width, int height, params (int id, string kind)[] controls)
    {
        HWND__* hWnd = Module1.Create(dialog, null, 0, "dialog", name, width, height);
        foreach ((int id, string kind) in controls)
            Module1.Create(null, hWnd, id, kind, "", 0, 0);
        Module1.openDialogs.Add(Module1.W(hWnd));
        Module1.UpdateData(Module1.W(hWnd), 0);
    }

    internal static unsafe void UpdateData(Wnd dialog, int save)
    {
        CDataExchange exchange = new CDataExchange { m_bSaveAndValidate = save, m_pDlgWnd = dialog.obj };
        if (Module1.Virtual(dialog.obj, 1) != null)
            ((delegate*<CWnd*, CDataExchange*, void>) Module1.Virtual(dialog.obj, 1))(dialog.obj, &exchange);
    }

    internal static void EndDialog(Wnd dialog, int result)
    {
        dialog.ended = true;
        dialog.result = result;
    }

    /// <summary>
    /// Shows the dialog and hands it input lines until it ends; the end of input ends it with IDCANCEL. The
    /// dialog's window is then destroyed.
    /// </summary>
    internal static unsafe int DoModal(CWnd* dialog)
    {
        Wnd wnd = Module1.W(Module1.GetSafeHwnd((CWnd*) dialog));
        Module1.Print(wnd);
        while (!wnd.ended)
        {
            string line = Console.In.ReadLine();
            if (line == null)
                Module1.EndDialog(wnd, 2);
            else
                Module1.Input(line);
        }
        Module1.DestroyWindow(dialog);
        return wnd.result;
    }

    /// <summary>
    /// The object of the child window with this id.
    /// </summary>
    internal static unsafe CWnd* GetDlgItem(CWnd* wnd, int nID)
    {
        Wnd child = Module1.W(Module1.GetSafeHwnd(wnd))?.children.Find(c => c.id == nID);
        return child == null ? null : child.obj;
    }

    /// <summary>
    /// Returns whether the window was disabled.
    /// </summary>
    internal static unsafe int EnableWindow(CWnd* wnd, int bEnable)
    {
        Wnd window = Module1.W(Module1.GetSafeHwnd(wnd));
        bool wasDisabled = !window.enabled;
        window.enabled = bEnable != 0;
        return wasDisabled ? 1 : 0;
    }

    /// <summary>
    /// CWnd::Default: no default window procedure here.
    /// </summary>
    internal static unsafe int Default(CWnd* wnd) => 0;

    internal static unsafe int OnDestroy(CWnd* wnd) => 0;

    /// <summary>
    /// CWnd::PreSubclassWindow does nothing.
    /// </summary>
    internal static unsafe void PreSubclassWindow(CWnd* wnd)
    {
    }

    internal static unsafe CRuntimeClass* CDialogClass() => dialogClass != null ? dialogClass : (dialogClass = (CRuntimeClass*) Module1.@new(8U));

    internal static unsafe CRuntimeClass* MenuBaseClass() => menuBaseClass != null ? menuBaseClass : (menuBaseClass = (CRuntimeClass*) Module1.@new(8U));

    /// <summary>
    /// DDX_Control: the first exchange subclasses the child window into the member.
    /// </summary>
    internal static unsafe void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
    {
        if (Module1.GetSafeHwnd(rControl) == null)
            Module1.SubclassWindow(rControl, Module1.GetSafeHwnd(Module1.GetDlgItem(pDX->m_pDlgWnd, nIDC)));
    }

    internal static unsafe void DDX_CBString(CDataExchange* pDX, int nIDC, CStringT* value)
    {
        Wnd comboBox = Module1.W(Module1.GetSafeHwnd(Module1.GetDlgItem(pDX->m_pDlgWnd, nIDC)));
        if (pDX->m_bSaveAndValidate == 0)
        {
            comboBox.text = Module1.Text(*(int*) value);
            return;
        }
        int old = *(int*) value;
        *(int*) value = (int) Module1.Str(comboBox.text);
        Module1.deleteArray((void*) old);
    }

    /// <summary>
    /// Reads 4 little-endian bytes; reading past the end of the data throws.
    /// </summary>
    internal static unsafe CArchive* Read(CArchive* archive, int* i)
    {
        if (archive->m_lpBufMax - archive->m_lpBufCur < 4)
            throw new EndOfStreamException("read past the end of the archive");
        *i = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(archive->m_lpBufCur, 4));
        archive->m_lpBufCur += 4;
        return archive;
    }

    /// <summary>
    /// CString assignment: the text is copied into a new heap block and the old one released.
    /// </summary>
    internal static unsafe CStringT* Assign(CStringT* target, CStringT* source)
    {
        sbyte* text = (sbyte*) *(int*) source;
        int length = Module1.lstrlenA(text);
        sbyte* copy = text == null ? null : (sbyte*) Module1.@new((uint) length + 1U);
        if (copy != null)
            Buffer.MemoryCopy(text, copy, length, length);
        Module1.deleteArray((void*) *(int*) target);
        *(int*) target = (int) copy;
        return target;
    }

    /// <summary>
    /// Returns whether the window was visible.
    /// </summary>
    internal static unsafe int ShowWindow(CWnd* wnd, int nCmdShow)
    {
        Wnd window = Module1.W(Module1.GetSafeHwnd(wnd));
        int wasVisible = (int) (window.style >> 28 & 1U);
        window.style = nCmdShow == 0 ? window.style & ~0x10000000U : window.style | 0x10000000U;
        return wasVisible;
    }

    internal static unsafe int ModifyStyle(CWnd* wnd, uint dwRemove, uint dwAdd, uint nFlags)
    {
        Wnd window = Module1.W(Module1.GetSafeHwnd(wnd));
        window.style = window.style & ~dwRemove | dwAdd;
        return 1;
    }

    /// <summary>
    /// WM_DESTROY goes through the message map, then the children go too.
    /// </summary>
    internal static unsafe int DestroyWindow(CWnd* wnd)
    {
        Wnd window = Module1.W(Module1.GetSafeHwnd(wnd));
        if (window == null)
            return 0;
        Module1.SendMessageA((HWND__*) window.handle, 2U, 0U, 0);
        foreach (Wnd child in window.children.ToArray())
            Module1.DestroyWindow(child.obj);
        Module1.windows.Remove(window.handle);
        Module1.openDialogs.Remove(window);
        window.parent?.children.Remove(window);
        *(HWND__**) ((IntPtr) window.obj + 32) = null;
        return 1;
    }

    internal static unsafe CWnd* AfxGetMainWnd() => m_pMainWnd;

    /// <summary>
    /// CListCtrl::GetHeaderCtrl.
    /// </summary>
    internal static unsafe CHeaderCtrl* GetHeaderCtrl(CListCtrl* list)
    {
        Wnd header = Module1.W(Module1.GetSafeHwnd((CWnd*) list)).children.Find(c => c.kind == "header");
        return header == null ? null : (CHeaderCtrl*) header.obj;
    }

    /// <summary>
    /// The object takes the window over and its PreSubclassWindow runs.
    /// </summary>
    internal static unsafe int SubclassWindow(CWnd* wnd, HWND__* hWnd)
    {
        Wnd window = Module1.W(hWnd);
        if (window == null)
            return 0;
        *(HWND__**) ((IntPtr) wnd + 32) = hWnd;
        window.obj = wnd;
        if (Module1.Virtual(wnd, 2) != null)
            ((delegate*<CWnd*, void>) Module1.Virtual(wnd, 2))(wnd);
        return 1;
    }

    /// <summary>
    /// CListCtrl::GetItemData: the row's lParam.
    /// </summary>
    internal static unsafe ItemData* GetItemData(CListCtrl* list, int nItem) => (ItemData*) Module1.W(Module1.GetSafeHwnd((CWnd*) list)).rows[nItem].data;

    /// <summary>
    /// CListCtrl::SetItem: mask 1 (LVIF_TEXT) sets the text, mask 4 (LVIF_PARAM) the lParam.
    /// </summary>
    internal static unsafe int SetItem(CListCtrl* list, int nItem, int nSubItem, uint nMask, int lpszItem, int nImage, uint nState, uint nStateMask, int lParam)
    {
        Wnd window = Module1.W(Module1.GetSafeHwnd((CWnd*) list));
        if (nItem < 0 || nItem >= window.rows.Count)
            return 0;
        (string text, int data) row = window.rows[nItem];
        window.rows[nItem] = ((nMask & 1U) != 0 ? Module1.Text(lpszItem) : row.text, (nMask & 4U) != 0 ? lParam : row.data);
        return 1;
    }

    /// <summary>
    /// CListCtrl::InsertItem: returns the new row's index.
    /// </summary>
    internal static unsafe int InsertItem(CListCtrl* list, uint nMask, int nItem, sbyte* lpszItem, uint nState, uint nStateMask, int nImage, int lParam)
    {
        Wnd window = Module1.W(Module1.GetSafeHwnd((CWnd*) list));
        nItem = Math.Clamp(nItem, 0, window.rows.Count);
        window.rows.Insert(nItem, ((nMask & 1U) != 0 ? Module1.Text((int) lpszItem) : "", (nMask & 4U) != 0 ? lParam : 0));
        return nItem;
    }

    /// <summary>
    /// CDialog::OnCancel: ends the dialog with IDCANCEL.
    /// </summary>
    internal static unsafe void OnCancel(CDialog* dialog) => Module1.EndDialog(Module1.W(Module1.GetSafeHwnd((CWnd*) dialog)), 2);
}
