/*
 * Holds static functions that work on native MFC objects through raw pointers and fixed byte
 * offsets, storing and reading pointers as 32-bit ints, so every layout here assumes a 32-bit
 * process. Dialog handlers enable or disable controls from a button's state and forward scroll,
 * wheel and size messages to a CScrollHelper whose pointer each dialog holds. Other functions
 * search, allocate and tear down nodes of two keyed trees, copy and read two record layouts field
 * by field, and drive a progress window's visibility, range and stepping. A second group converts
 * NTP timestamps to calendar dates through a Julian day number, and runs a list control that owns
 * a heap block per row. The only shared state visible here is the globals PayrollYearUserChoice
 * and m_gintVar07 and the objects passed in, and SetItemData must have attached a row's block
 * before FreeItemMemory, DeleteAllItems or OnDestroy touch that row.
 */
using System;
using System.Runtime.InteropServices;
using ATL;
using std;

internal partial class Module1
{
    /// <summary>
    /// Reads the state of button 1066 by sending message 240 to the window handle at offset 32 of
    /// the CWnd that GetDlgItem returns. State 0 disables control 1058 and state 1 enables it. Any
    /// other value, such as 2, leaves 1058 as it was. The GetDlgItem results are used without a
    /// null check.
    /// </summary>
    internal static unsafe void OnBnClicked1066(CPayee* payee)
    {
        int state = Module1.SendMessageA(*(HWND__**) ((IntPtr) Module1.GetDlgItem((CWnd*) payee, 1066) + 32), 240U, 0U, 0);
        if (state == 0)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1058), 0);
        else if (state == 1)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1058), 1);
    }

    /// <summary>
    /// Same pattern as OnBnClicked1066, with control 1065 driving control 1056.
    /// </summary>
    internal static unsafe void OnBnClicked1065(CPayee* payee)
    {
        int state = Module1.SendMessageA(*(HWND__**) ((IntPtr) Module1.GetDlgItem((CWnd*) payee, 1065) + 32), 240U, 0U, 0);
        if (state == 0)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1056), 0);
        else if (state == 1)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1056), 1);
    }

    /// <summary>
    /// Same pattern as OnBnClicked1066, with control 1067 driving control 1100.
    /// </summary>
    internal static unsafe void OnBnClicked1067(CPayee* payee)
    {
        int state = Module1.SendMessageA(*(HWND__**) ((IntPtr) Module1.GetDlgItem((CWnd*) payee, 1067) + 32), 240U, 0U, 0);
        if (state == 0)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1100), 0);
        else if (state == 1)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1100), 1);
    }

    /// <summary>
    /// Forwards the message unchanged to the CScrollHelper whose pointer sits at offset 7312 of the
    /// dialog, read without a null check. OnVScroll, OnMouseWheel and OnSize below use the same
    /// slot.
    /// </summary>
    internal static unsafe void OnHScroll(
      CPayee* payee,
      uint nSBCode,
      uint nPos,
      CScrollBar* pScrollBar)
    {
        Module1.OnHScroll(*(CScrollHelper**) ((IntPtr) payee + 7312), nSBCode, nPos, pScrollBar);
    }

    internal static unsafe void OnVScroll(
      CPayee* payee,
      uint nSBCode,
      uint nPos,
      CScrollBar* pScrollBar)
    {
        Module1.OnVScroll(*(CScrollHelper**) ((IntPtr) payee + 7312), nSBCode, nPos, pScrollBar);
    }

    /// <summary>
    /// Hands back the helper's int result as this handler's result.
    /// </summary>
    internal static unsafe int OnMouseWheel(CPayee* payee, uint nFlags, short zDelta, CPoint pt) =>
        Module1.OnMouseWheel(*(CScrollHelper**) ((IntPtr) payee + 7312), nFlags, zDelta, pt);

    /// <summary>
    /// Default runs on the window before the helper is told about the new size. The helper's OnSize ignores the type
    /// and size arguments and only calls UpdateScrollInfo.
    /// </summary>
    internal static unsafe void OnSize(CPayee* payee, uint nType, int cx, int cy)
    {
        Module1.Default((CWnd*) payee);
        Module1.OnSize(*(CScrollHelper**) ((IntPtr) payee + 7312), nType, cx, cy);
    }

    /// <summary>
    /// Same pattern as OnBnClicked1066, with control 1348 driving control 1273.
    /// </summary>
    internal static unsafe void OnBnClicked1348(CPayee* payee)
    {
        int state = Module1.SendMessageA(*(HWND__**) ((IntPtr) Module1.GetDlgItem((CWnd*) payee, 1348) + 32), 240U, 0U, 0);
        if (state == 0)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1273), 0);
        else if (state == 1)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1273), 1);
    }

    /// <summary>
    /// Same pattern as OnBnClicked1066, with control 1349 driving control 1274.
    /// </summary>
    internal static unsafe void OnBnClicked1349(CPayee* payee)
    {
        int state = Module1.SendMessageA(*(HWND__**) ((IntPtr) Module1.GetDlgItem((CWnd*) payee, 1349) + 32), 240U, 0U, 0);
        if (state == 0)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1274), 0);
        else if (state == 1)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1274), 1);
    }

    /// <summary>
    /// Same pattern as OnBnClicked1066, with control 1350 driving control 1275.
    /// </summary>
    internal static unsafe void OnBnClicked1350(CPayee* payee)
    {
        int state = Module1.SendMessageA(*(HWND__**) ((IntPtr) Module1.GetDlgItem((CWnd*) payee, 1350) + 32), 240U, 0U, 0);
        if (state == 0)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1275), 0);
        else if (state == 1)
            Module1.EnableWindow(Module1.GetDlgItem((CWnd*) payee, 1275), 1);
    }

    /// <summary>
    /// The base runtime class reported is the one CDialogClass returns, the same base that
    /// PayrollYear and PDSHowTo report.
    /// </summary>
    internal static unsafe CRuntimeClass* CPayer3BaseClass() => Module1.CDialogClass();

    /// <summary>
    /// Binds three controls to fields of the CPayer3 object. The combo box text of 1051 moves to
    /// and from the CString at offset 208, and controls 1018 and 1019 are attached to the CWnd
    /// members at 216 and 344, which lie 128 bytes apart.
    /// </summary>
    internal static unsafe void DoDataExchange(CPayer3* payer, CDataExchange* pDX)
    {
        Module1.DDX_CBString(pDX, 1051, (CStringT*) ((IntPtr) payer + 208));
        Module1.DDX_Control(pDX, 1018, (CWnd*) ((IntPtr) payer + 216));
        Module1.DDX_Control(pDX, 1019, (CWnd*) ((IntPtr) payer + 344));
    }

    /// <summary>
    /// Returns the static message map for CPayer3 that MFC consults when it dispatches messages to
    /// this dialog.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetMessageMap(CPayer3* payer) => Module1.CPayer3MessageMap();

    /// <summary>
    /// Reinterprets the unsigned target as int so that the int overload of Read fills it. The 32
    /// bits are kept as read, so a stored negative int shows up here as a large uint.
    /// </summary>
    internal static unsafe CArchive* Read(CArchive* archive, uint* u) => Module1.Read(archive, (int*) u);

    /// <summary>
    /// Stores the node pointer as a 32-bit value in the iterator's first field and returns the same
    /// iterator. _Plist is accepted but not stored.
    /// </summary>
    internal static unsafe PayersIterator* Construct(PayersIterator* iterator, PayersNode* _Pnode, zp* _Plist)
    {
        *(int*) iterator = (int) _Pnode;
        return iterator;
    }

    /// <summary>
    /// Finds the first node whose int key at node offset 16 is not less than *_Keyval. The tree
    /// holds the head node at offset 0, and the head's field at 4 is the root. Node fields at 0 and
    /// 8 are the left and right children, and a nonzero byte at 13 marks the head sentinel, which
    /// ends the walk. When no key qualifies, or the tree is empty so the root is the head itself,
    /// the head is returned.
    /// </summary>
    internal static unsafe PayersNode* LowerBound(PayersTree* tree, int* _Keyval)
    {
        PayersNode* pNode = (PayersNode*) *(int*) tree;
        PayersNode* pCurrent = (PayersNode*) *(int*) ((IntPtr) pNode + 4);
        if (*(sbyte*) ((IntPtr) pCurrent + 13) == 0)
        {
            int key = *_Keyval;
            do
            {
                // A smaller key moves the search right without recording the node. Otherwise the
                // node becomes the best candidate so far and the search goes left to look for a
                // smaller key that still qualifies. Example with keys 3, 5 and 8 and root 5,
                // searching for 5: 5 is not less, so it is kept and the walk goes left to 3. 3 is
                // less, so the walk goes right to the sentinel and 5 is returned. Searching for 9
                // passes every node and returns the head.
                if (*(int*) ((IntPtr) pCurrent + 16) < key)
                {
                    pCurrent = (PayersNode*) *(int*) ((IntPtr) pCurrent + 8);
                }
                else
                {
                    pNode = pCurrent;
                    pCurrent = (PayersNode*) *(int*) pCurrent;
                }
            }
            while (*(sbyte*) ((IntPtr) pCurrent + 13) == 0);
        }
        return pNode;
    }

    /// <summary>
    /// Frees only the node memory. Unlike DestroyNode, it does not destroy the stored value first.
    /// </summary>
    internal static unsafe void ReleaseNode(zq* container, PayersNode* _Pnode) => Module1.Deallocate((PayersAllocator*) container, _Pnode);

    /// <summary>
    /// The value stored after the key, at node offset 20, is destroyed before Deallocate releases the
    /// node. Reversing the order would read freed memory.
    /// </summary>
    internal static unsafe void DestroyNode(PayersTree* tree, PayersNode* _Newnode)
    {
        PayersPair* pair = (PayersPair*) ((IntPtr) _Newnode + 16);
        Module1.Destruct((CPayers*) ((IntPtr) pair + 4));
        Module1.Deallocate((PayersAllocator*) tree, _Newnode);
    }

    /// <summary>
    /// Nodes are 100 bytes each. Above 42949672 nodes the product no longer fits in 32 bits, since
    /// 42949673 × 100 = 4294967300. In that case uint.MaxValue is requested instead of a wrapped
    /// small size. Requests of 4096 bytes or more go to _Allocate_manually_vector_aligned and smaller ones to new. A count of
    /// zero returns null without allocating.
    /// </summary>
    internal static unsafe PayersNode* Allocate(PayersAllocator* allocator, uint _Count)
    {
        // The product is computed before the range check and can wrap, but it is used only when
        // _Count is at most 42949672. For example 40 nodes give 4000 bytes and go to new, while 41
        // give 4100 bytes and take the aligned path.
        uint size = _Count * 100U;
        void* memory;
        if (42949672U < _Count)
            memory = Module1._Allocate_manually_vector_aligned(uint.MaxValue);
        else if (size >= 4096U)
            memory = Module1._Allocate_manually_vector_aligned(size);
        else if (size != 0U)
            memory = Module1.@new(size);
        else
            memory = null;
        return (PayersNode*) memory;
    }

    /// <summary>
    /// The size 100 must match the node size used in Allocate.
    /// </summary>
    internal static unsafe void Deallocate(PayersAllocator* _Al, PayersNode* _Ptr)
    {
        Module1.delete(_Ptr, 100U);
    }

    internal static unsafe CRuntimeClass* PayrollYearBaseClass() => Module1.CDialogClass();

    internal static unsafe void DoDataExchange(PayrollYear* dialog, CDataExchange* pDX)
    {
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(PayrollYear* dialog) => Module1.PayrollYearMessageMap();

    /// <summary>
    /// Acts only when the click leaves 1049 checked, meaning message 240 returns 1. It then sends
    /// 241 with 0 to button 1050, unchecking it, and records 2 in PayrollYearUserChoice. A click
    /// that leaves 1049 unchecked returns with button 1050 and the recorded choice unchanged.
    /// </summary>
    internal static unsafe void OnBnClicked1049(PayrollYear* dialog)
    {
        CWnd* checkedButton = Module1.GetDlgItem((CWnd*) dialog, 1049);
        CWnd* otherButton = Module1.GetDlgItem((CWnd*) dialog, 1050);
        if (Module1.SendMessageA(*(HWND__**) ((IntPtr) checkedButton + 32), 240U, 0U, 0) != 1)
            return;
        Module1.SendMessageA(*(HWND__**) ((IntPtr) otherButton + 32), 241U, 0U, 0);
        Module1.PayrollYearUserChoice = 2;
    }

    /// <summary>
    /// Mirror of OnBnClicked1049: a checked 1050 clears 1049 and records choice 3.
    /// </summary>
    internal static unsafe void OnBnClicked1050(PayrollYear* dialog)
    {
        CWnd* otherButton = Module1.GetDlgItem((CWnd*) dialog, 1049);
        if (Module1.SendMessageA(*(HWND__**) ((IntPtr) Module1.GetDlgItem((CWnd*) dialog, 1050) + 32), 240U, 0U, 0) != 1)
            return;
        Module1.SendMessageA(*(HWND__**) ((IntPtr) otherButton + 32), 241U, 0U, 0);
        Module1.PayrollYearUserChoice = 3;
    }

    /// <summary>
    /// Both handlers record choice 1 before CDialog's OnCancel runs. The value is therefore already set for
    /// anything that reads PayrollYearUserChoice afterwards.
    /// </summary>
    internal static unsafe void OnCancel(PayrollYear* dialog)
    {
        Module1.PayrollYearUserChoice = 1;
        Module1.OnCancel((CDialog*) dialog);
    }

    internal static unsafe void OnClose(PayrollYear* dialog)
    {
        Module1.PayrollYearUserChoice = 1;
        Module1.OnCancel((CDialog*) dialog);
    }

    internal static unsafe CRuntimeClass* PDSHowToBaseClass() => Module1.CDialogClass();

    /// <summary>
    /// Attaches dialog control 2 and control 1325 to the CWnd members at offsets 208 and 336.
    /// </summary>
    internal static unsafe void DoDataExchange(PDSHowTo* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 2, (CWnd*) ((IntPtr) dialog + 208));
        Module1.DDX_Control(pDX, 1325, (CWnd*) ((IntPtr) dialog + 336));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(PDSHowTo* dialog) => Module1.PDSHowToMessageMap();

    /// <summary>
    /// Same forwarding as the CPayee handlers, except that PDSHowTo keeps its CScrollHelper pointer
    /// at offset 464.
    /// </summary>
    internal static unsafe void OnHScroll(
      PDSHowTo* dialog,
      uint nSBCode,
      uint nPos,
      CScrollBar* pScrollBar)
    {
        Module1.OnHScroll(*(CScrollHelper**) ((IntPtr) dialog + 464), nSBCode, nPos, pScrollBar);
    }

    internal static unsafe void OnVScroll(
      PDSHowTo* dialog,
      uint nSBCode,
      uint nPos,
      CScrollBar* pScrollBar)
    {
        Module1.OnVScroll(*(CScrollHelper**) ((IntPtr) dialog + 464), nSBCode, nPos, pScrollBar);
    }

    internal static unsafe int OnMouseWheel(PDSHowTo* dialog, uint nFlags, short zDelta, CPoint pt) => Module1.OnMouseWheel(*(CScrollHelper**) ((IntPtr) dialog + 464), nFlags, zDelta, pt);

    /// <summary>
    /// Default runs first here too, and the helper then recomputes its scroll information.
    /// </summary>
    internal static unsafe void OnSize(PDSHowTo* dialog, uint nType, int cx, int cy)
    {
        Module1.Default((CWnd*) dialog);
        Module1.OnSize(*(CScrollHelper**) ((IntPtr) dialog + 464), nType, cx, cy);
    }

    /// <summary>
    /// Reads an int straight into *i through the CArchive Read overload for int.
    /// </summary>
    internal static unsafe CArchive* ReadInt(CArchive* archive, int* i) => Module1.Read(archive, i);

    internal static unsafe CRuntimeClass* PermDataSetMenuBaseClass() => Module1.MenuBaseClass();

    /// <summary>
    /// Binds only control 1025, to the CWnd member at offset 208.
    /// </summary>
    internal static unsafe void DoDataExchange(PermDataSetMenu* menu, CDataExchange* pDX) => Module1.DDX_Control(pDX, 1025, (CWnd*) ((IntPtr) menu + 208));

    internal static unsafe AFX_MSGMAP* GetMessageMap(PermDataSetMenu* menu) => Module1.PermDataSetMenuMessageMap();

    /// <summary>
    /// The global m_gintVar07 is set to 4 before OpenChosenScreen(0) runs, so the value is already
    /// in place for the whole call. The menu object itself is not used.
    /// </summary>
    internal static unsafe void OnBnClicked1025(PermDataSetMenu* menu)
    {
        Module1.m_gintVar07 = 4;
        Module1.OpenChosenScreen(0);
    }

    /// <summary>
    /// PermDataSetMenu keeps its CScrollHelper pointer at offset 336, and the four scroll and size
    /// handlers here forward to it the same way the other dialogs do.
    /// </summary>
    internal static unsafe void OnHScroll(
      PermDataSetMenu* menu,
      uint nSBCode,
      uint nPos,
      CScrollBar* pScrollBar)
    {
        Module1.OnHScroll(*(CScrollHelper**) ((IntPtr) menu + 336), nSBCode, nPos, pScrollBar);
    }

    internal static unsafe void OnVScroll(
      PermDataSetMenu* menu,
      uint nSBCode,
      uint nPos,
      CScrollBar* pScrollBar)
    {
        Module1.OnVScroll(*(CScrollHelper**) ((IntPtr) menu + 336), nSBCode, nPos, pScrollBar);
    }

    internal static unsafe int OnMouseWheel(PermDataSetMenu* menu, uint nFlags, short zDelta, CPoint pt) => Module1.OnMouseWheel(*(CScrollHelper**) ((IntPtr) menu + 336), nFlags, zDelta, pt);

    internal static unsafe void OnSize(PermDataSetMenu* menu, uint nType, int cx, int cy)
    {
        Module1.Default((CWnd*) menu);
        Module1.OnSize(*(CScrollHelper**) ((IntPtr) menu + 336), nType, cx, cy);
    }

    /// <summary>
    /// Sets the first 32-bit field to 0 and returns the same pointer.
    /// </summary>
    internal static unsafe rn* Construct(rn* value)
    {
        *(int*) value = 0;
        return value;
    }

    /// <summary>
    /// Same lower-bound search over YTDNode nodes. It returns the first node whose key is
    /// not less than the key, or the head when there is none.
    /// </summary>
    internal static unsafe YTDNode* LowerBound(YTDTree* tree, int* _Keyval)
    {
        YTDNode* pNode = (YTDNode*) *(int*) tree;
        YTDNode* pCurrent = (YTDNode*) *(int*) ((IntPtr) pNode + 4);
        if (*(sbyte*) ((IntPtr) pCurrent + 13) == 0)
        {
            int key = *_Keyval;
            do
            {
                if (*(int*) ((IntPtr) pCurrent + 16) < key)
                {
                    pCurrent = (YTDNode*) *(int*) ((IntPtr) pCurrent + 8);
                }
                else
                {
                    pNode = pCurrent;
                    pCurrent = (YTDNode*) *(int*) pCurrent;
                }
            }
            while (*(sbyte*) ((IntPtr) pCurrent + 13) == 0);
        }
        return pNode;
    }

    /// <summary>
    /// Frees only the node memory, without the YTDObject destroy that DestroyNode performs.
    /// </summary>
    internal static unsafe void ReleaseNode(nq* container, YTDNode* _Pnode) => Module1.Deallocate((YTDAllocator*) container, _Pnode);

    /// <summary>
    /// The YTDObject sits 8 bytes after the key, at node offset 24. It is destroyed before Deallocate
    /// releases the node.
    /// </summary>
    internal static unsafe void DestroyNode(YTDTree* tree, YTDNode* _Newnode)
    {
        YTDPair* pair = (YTDPair*) ((IntPtr) _Newnode + 16);
        Module1.Destruct((YTDObject*) ((IntPtr) pair + 8));
        Module1.Deallocate((YTDAllocator*) tree, _Newnode);
    }

    /// <summary>
    /// Nodes are 200 bytes here. 21474836 is the largest count whose product fits in 32 bits;
    /// 21474837 × 200 = 4294967400 overflows. The remaining branches behave as for PayersNode.
    /// </summary>
    internal static unsafe YTDNode* Allocate(YTDAllocator* allocator, uint _Count)
    {
        // As with PayersNode, the product can wrap before the check but is used only when _Count
        // is at most 21474836. For example 20 nodes need 4000 bytes and use new, while 21 need
        // 4200 bytes and use the aligned path.
        uint size = _Count * 200U;
        void* memory;
        if (21474836U < _Count)
            memory = Module1._Allocate_manually_vector_aligned(uint.MaxValue);
        else if (size >= 4096U)
            memory = Module1._Allocate_manually_vector_aligned(size);
        else if (size != 0U)
            memory = Module1.@new(size);
        else
            memory = null;
        return (YTDNode*) memory;
    }

    /// <summary>
    /// Field-by-field assignment that returns at once on self-assignment. Offset 0 is never copied,
    /// so the target keeps its own first field. The field at 48 goes through the CString Assign, and every other
    /// field is copied as a plain 32-bit value. A field added to prcat needs a line here too.
    /// </summary>
    internal static unsafe prcat* Assign(prcat* target, prcat* cSource)
    {
        if (target == cSource)
            return target;
        *(int*) ((IntPtr) (void*) target + 4) = *(int*) ((IntPtr) (void*) cSource + 4);
        *(int*) ((IntPtr) (void*) target + 8) = *(int*) ((IntPtr) (void*) cSource + 8);
        *(int*) ((IntPtr) (void*) target + 12) = *(int*) ((IntPtr) (void*) cSource + 12);
        *(int*) ((IntPtr) (void*) target + 16) = *(int*) ((IntPtr) (void*) cSource + 16);
        *(int*) ((IntPtr) (void*) target + 20) = *(int*) ((IntPtr) (void*) cSource + 20);
        *(int*) ((IntPtr) (void*) target + 24) = *(int*) ((IntPtr) (void*) cSource + 24);
        *(int*) ((IntPtr) (void*) target + 28) = *(int*) ((IntPtr) (void*) cSource + 28);
        *(int*) ((IntPtr) (void*) target + 32) = *(int*) ((IntPtr) (void*) cSource + 32);
        *(int*) ((IntPtr) (void*) target + 36) = *(int*) ((IntPtr) (void*) cSource + 36);
        *(int*) ((IntPtr) (void*) target + 40) = *(int*) ((IntPtr) (void*) cSource + 40);
        *(int*) ((IntPtr) (void*) target + 44) = *(int*) ((IntPtr) (void*) cSource + 44);
        // The CString at 48 goes through its own Assign rather than a raw copy of its 32-bit
        // field.
        Module1.Assign((CStringT*) ((IntPtr) (void*) target + 48), (CStringT*) ((IntPtr) (void*) cSource + 48));
        *(int*) ((IntPtr) (void*) target + 52) = *(int*) ((IntPtr) (void*) cSource + 52);
        *(int*) ((IntPtr) (void*) target + 56) = *(int*) ((IntPtr) (void*) cSource + 56);
        *(int*) ((IntPtr) (void*) target + 60) = *(int*) ((IntPtr) (void*) cSource + 60);
        return target;
    }

    /// <summary>
    /// koe and kof read the ints at 8 and 12, two of the fields that Assign copies.
    /// </summary>
    internal static unsafe int koe(prcat* category) => *(int*) ((IntPtr) (void*) category + 8);

    internal static unsafe int kof(prcat* category) => *(int*) ((IntPtr) (void*) category + 12);

    internal static unsafe void Destruct(Prhst* history)
    {
    }

    /// <summary>
    /// Same rules as the prcat Assign: self-assignment returns unchanged and offset 0 is left alone. Ints sit at
    /// 4 through 60, doubles at 64 through 288, and ints again at 296 and 300. The accessors below
    /// read the same offsets with the same types, so moving a field means changing both places.
    /// </summary>
    internal static unsafe PrhstNew* Assign(PrhstNew* target, PrhstNew* cSource)
    {
        if (target == cSource)
            return target;
        *(int*) ((IntPtr) (void*) target + 4) = *(int*) ((IntPtr) (void*) cSource + 4);
        *(int*) ((IntPtr) (void*) target + 8) = *(int*) ((IntPtr) (void*) cSource + 8);
        *(int*) ((IntPtr) (void*) target + 12) = *(int*) ((IntPtr) (void*) cSource + 12);
        *(int*) ((IntPtr) (void*) target + 16) = *(int*) ((IntPtr) (void*) cSource + 16);
        *(int*) ((IntPtr) (void*) target + 20) = *(int*) ((IntPtr) (void*) cSource + 20);
        *(int*) ((IntPtr) (void*) target + 24) = *(int*) ((IntPtr) (void*) cSource + 24);
        *(int*) ((IntPtr) (void*) target + 28) = *(int*) ((IntPtr) (void*) cSource + 28);
        *(int*) ((IntPtr) (void*) target + 32) = *(int*) ((IntPtr) (void*) cSource + 32);
        *(int*) ((IntPtr) (void*) target + 36) = *(int*) ((IntPtr) (void*) cSource + 36);
        *(int*) ((IntPtr) (void*) target + 40) = *(int*) ((IntPtr) (void*) cSource + 40);
        *(int*) ((IntPtr) (void*) target + 44) = *(int*) ((IntPtr) (void*) cSource + 44);
        *(int*) ((IntPtr) (void*) target + 48) = *(int*) ((IntPtr) (void*) cSource + 48);
        *(int*) ((IntPtr) (void*) target + 52) = *(int*) ((IntPtr) (void*) cSource + 52);
        *(int*) ((IntPtr) (void*) target + 56) = *(int*) ((IntPtr) (void*) cSource + 56);
        *(int*) ((IntPtr) (void*) target + 60) = *(int*) ((IntPtr) (void*) cSource + 60);
        *(double*) ((IntPtr) (void*) target + 64) = *(double*) ((IntPtr) (void*) cSource + 64);
        *(double*) ((IntPtr) (void*) target + 72) = *(double*) ((IntPtr) (void*) cSource + 72);
        *(double*) ((IntPtr) (void*) target + 80) = *(double*) ((IntPtr) (void*) cSource + 80);
        *(double*) ((IntPtr) (void*) target + 88) = *(double*) ((IntPtr) (void*) cSource + 88);
        *(double*) ((IntPtr) (void*) target + 96) = *(double*) ((IntPtr) (void*) cSource + 96);
        *(double*) ((IntPtr) (void*) target + 104) = *(double*) ((IntPtr) (void*) cSource + 104);
        *(double*) ((IntPtr) (void*) target + 112) = *(double*) ((IntPtr) (void*) cSource + 112);
        *(double*) ((IntPtr) (void*) target + 120) = *(double*) ((IntPtr) (void*) cSource + 120);
        *(double*) ((IntPtr) (void*) target + 128) = *(double*) ((IntPtr) (void*) cSource + 128);
        *(double*) ((IntPtr) (void*) target + 136) = *(double*) ((IntPtr) (void*) cSource + 136);
        *(double*) ((IntPtr) (void*) target + 144) = *(double*) ((IntPtr) (void*) cSource + 144);
        *(double*) ((IntPtr) (void*) target + 152) = *(double*) ((IntPtr) (void*) cSource + 152);
        *(double*) ((IntPtr) (void*) target + 160) = *(double*) ((IntPtr) (void*) cSource + 160);
        *(double*) ((IntPtr) (void*) target + 168) = *(double*) ((IntPtr) (void*) cSource + 168);
        *(double*) ((IntPtr) (void*) target + 176) = *(double*) ((IntPtr) (void*) cSource + 176);
        *(double*) ((IntPtr) (void*) target + 184) = *(double*) ((IntPtr) (void*) cSource + 184);
        *(double*) ((IntPtr) (void*) target + 192) = *(double*) ((IntPtr) (void*) cSource + 192);
        *(double*) ((IntPtr) (void*) target + 200) = *(double*) ((IntPtr) (void*) cSource + 200);
        *(double*) ((IntPtr) (void*) target + 208) = *(double*) ((IntPtr) (void*) cSource + 208);
        *(double*) ((IntPtr) (void*) target + 216) = *(double*) ((IntPtr) (void*) cSource + 216);
        *(double*) ((IntPtr) (void*) target + 224) = *(double*) ((IntPtr) (void*) cSource + 224);
        *(double*) ((IntPtr) (void*) target + 232) = *(double*) ((IntPtr) (void*) cSource + 232);
        *(double*) ((IntPtr) (void*) target + 240) = *(double*) ((IntPtr) (void*) cSource + 240);
        *(double*) ((IntPtr) (void*) target + 248) = *(double*) ((IntPtr) (void*) cSource + 248);
        *(double*) ((IntPtr) (void*) target + 256) = *(double*) ((IntPtr) (void*) cSource + 256);
        *(double*) ((IntPtr) (void*) target + 264) = *(double*) ((IntPtr) (void*) cSource + 264);
        *(double*) ((IntPtr) (void*) target + 272) = *(double*) ((IntPtr) (void*) cSource + 272);
        *(double*) ((IntPtr) (void*) target + 280) = *(double*) ((IntPtr) (void*) cSource + 280);
        *(double*) ((IntPtr) (void*) target + 288) = *(double*) ((IntPtr) (void*) cSource + 288);
        *(int*) ((IntPtr) (void*) target + 296) = *(int*) ((IntPtr) (void*) cSource + 296);
        *(int*) ((IntPtr) (void*) target + 300) = *(int*) ((IntPtr) (void*) cSource + 300);
        return target;
    }

    /// <summary>
    /// The int accessors read offsets 8 and 20 through 44, plus 296 and 300 further down. The ints
    /// at 4, 12, 16 and 48 through 60 are copied by Assign but have no accessor here.
    /// </summary>
    internal static unsafe int kom(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 8);

    internal static unsafe int kon(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 20);

    internal static unsafe int koo(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 24);

    internal static unsafe int kop(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 28);

    internal static unsafe int koq(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 32);

    internal static unsafe int kor(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 36);

    internal static unsafe int kos(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 40);

    internal static unsafe int kot(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 44);

    /// <summary>
    /// The double accessors cover offsets 88 to 272. The doubles at 64, 72, 80, 280 and 288 are
    /// copied by Assign but have no accessor here.
    /// </summary>
    internal static unsafe double kou(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 88);

    internal static unsafe double kov(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 96);

    internal static unsafe double kow(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 104);

    internal static unsafe double kox(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 112);

    internal static unsafe double koy(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 120);

    internal static unsafe double koz(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 128);

    internal static unsafe double kpa(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 136);

    internal static unsafe double kpb(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 144);

    internal static unsafe double kpc(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 152);

    internal static unsafe double kpd(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 160);

    internal static unsafe double kpe(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 168);

    internal static unsafe double kpf(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 176);

    internal static unsafe double kpg(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 184);

    internal static unsafe double kph(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 192);

    internal static unsafe double kpi(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 200);

    internal static unsafe double kpj(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 208);

    internal static unsafe double kpk(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 216);

    internal static unsafe double kpl(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 224);

    internal static unsafe double kpm(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 232);

    internal static unsafe double kpn(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 240);

    internal static unsafe double kpo(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 248);

    internal static unsafe double kpp(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 256);

    internal static unsafe double kpq(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 264);

    internal static unsafe double kpr(PrhstNew* history) => *(double*) ((IntPtr) (void*) history + 272);

    /// <summary>
    /// kps and kpt read the two ints that directly follow the last double, which ends at offset
    /// 296.
    /// </summary>
    internal static unsafe int kps(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 296);

    internal static unsafe int kpt(PrhstNew* history) => *(int*) ((IntPtr) (void*) history + 300);

    /// <summary>
    /// Writes cx at offset 0 and cy at 4, then returns the same CSize.
    /// </summary>
    internal static unsafe CSize* Construct(CSize* size, int initCX, int initCY)
    {
        *(int*) size = initCX;
        *(int*) ((IntPtr) size + 4) = initCY;
        return size;
    }

    /// <summary>
    /// Returns null for a null wnd. Otherwise it returns the window handle at offset 32, the slot
    /// that every handler in this file reads.
    /// </summary>
    internal static unsafe HWND__* GetSafeHwnd(CWnd* wnd) => wnd == null ? null : *(HWND__**) ((IntPtr) wnd + 32);

    /// <summary>
    /// Acts only on a live, visible window. 268435456 is 0x10000000, the WS_VISIBLE style bit,
    /// handed to ModifyStyle after ShowWindow runs.
    /// </summary>
    internal static unsafe void Hide(CProgressWnd* progress)
    {
        // The handle is read only after progress has been checked for null. IsWindowVisible reads
        // it again only when IsWindow has returned nonzero, because the || stops at the first true
        // test.
        int isWindow = Module1.IsWindow(progress == null ? null : *(HWND__**) ((IntPtr) progress + 32));
        if (isWindow == 0 || Module1.IsWindowVisible(*(HWND__**) ((IntPtr) progress + 32)) == 0)
            return;
        Module1.ShowWindow((CWnd*) progress, 0);
        Module1.ModifyStyle((CWnd*) progress, 268435456U, 0U, 0U);
    }

    internal static unsafe void Show(CProgressWnd* progress)
    {
        // Acts only when the window is live and hidden, the opposite test to Hide. The style bit
        // 268435456 is added before ShowWindow with 8. RedrawWindow, given a null rectangle and
        // region and flags 1285, then repaints the whole window.
        if (Module1.IsWindow(progress == null ? null : *(HWND__**) ((IntPtr) progress + 32)) == 0 || Module1.IsWindowVisible(*(HWND__**) ((IntPtr) progress + 32)) != 0)
            return;
        Module1.ModifyStyle((CWnd*) progress, 0U, 268435456U, 0U);
        Module1.ShowWindow((CWnd*) progress, 8);
        Module1.RedrawWindow(*(HWND__**) ((IntPtr) progress + 32), (tagRECT*) 0, (HRGN__*) 0, 1285U);
    }

    /// <summary>
    /// Does nothing unless the progress window is live. The range goes by message 1030 to the
    /// control whose handle is at offset 328, separate from the window's own handle at 32, with the
    /// lower bound as wParam and the upper bound as lParam. The object then keeps upper at 156,
    /// lower at 160 and step at 152, and the step is also sent to the control with message 1028.
    /// </summary>
    internal static unsafe void SetRange(CProgressWnd* progress, int nLower, int nUpper, int nStep)
    {
        if (Module1.IsWindow(progress == null ? null : *(HWND__**) ((IntPtr) progress + 32)) == 0)
            return;
        Module1.SendMessageA(*(HWND__**) ((IntPtr) progress + 328), 1030U, (uint) nLower, nUpper);
        *(int*) ((IntPtr) progress + 156) = nUpper;
        *(int*) ((IntPtr) progress + 160) = nLower;
        *(int*) ((IntPtr) progress + 152) = nStep;
        Module1.SendMessageA(*(HWND__**) ((IntPtr) progress + 328), 1028U, (uint) nStep, 0);
    }

    /// <summary>
    /// When the window is not live, the int at 144 is returned unchanged and nothing is shown.
    /// Otherwise the window is shown first, and SetPos receives the int at 144 plus the step at
    /// 152. For example, 40 plus a step of 10 asks for 50, and the method returns whatever SetPos
    /// returns.
    /// </summary>
    internal static unsafe int StepIt(CProgressWnd* progress)
    {
        if (Module1.IsWindow(progress == null ? null : *(HWND__**) ((IntPtr) progress + 32)) == 0)
            return *(int*) ((IntPtr) progress + 144);
        Module1.Show(progress);
        return Module1.SetPos(progress, *(int*) ((IntPtr) progress + 152) + *(int*) ((IntPtr) progress + 144));
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CProgressWnd* progress) => Module1.CProgressWndMessageMap();

    /// <summary>
    /// Settings are saved when the flag at 140 is nonzero, and then the int at 132 is set to 1. The
    /// window is hidden, and message 16 is posted to the window itself when the flag at 136 is
    /// nonzero. Last, the main window is brought to the foreground if it exists and is live.
    /// PostMessageA only queues the message, so it is handled after OnCancel returns.
    /// </summary>
    internal static unsafe void OnCancel(CProgressWnd* progress)
    {
        if (*(int*) ((IntPtr) progress + 140) != 0)
            Module1.SaveSettings(progress);
        *(int*) ((IntPtr) progress + 132) = 1;
        Module1.Hide(progress);
        if (*(int*) ((IntPtr) progress + 136) != 0)
            Module1.PostMessageA(*(HWND__**) ((IntPtr) progress + 32), 16U, 0U, 0);
        CWnd* cwnd = Module1.AfxGetMainWnd();
        if (cwnd == null || Module1.IsWindow(*(HWND__**) ((IntPtr) cwnd + 32)) == 0)
            return;
        Module1.SetForegroundWindow(*(HWND__**) ((IntPtr) cwnd + 32));
    }

    /// <summary>
    /// The flag at 136 is cleared before EnableWindow(parent, 1), so a second call does not repeat that
    /// step. The parent pointer at 128 may be null and is then skipped.
    /// </summary>
    internal static unsafe int DestroyWindow(CProgressWnd* progress)
    {
        // Saves settings under the same flag at 140 that OnCancel checks, before the window is
        // destroyed.
        if (*(int*) ((IntPtr) progress + 140) != 0)
            Module1.SaveSettings(progress);
        if (*(int*) ((IntPtr) progress + 136) != 0)
        {
            *(int*) ((IntPtr) progress + 136) = 0;
            Module1.AfxGetMainWnd();
            CWnd* parent = (CWnd*) *(int*) ((IntPtr) progress + 128);
            if (parent != null)
                Module1.EnableWindow(parent, 1);
        }
        // Returns the base CWnd DestroyWindow result once the cleanup above is done.
        return Module1.DestroyWindow((CWnd*) progress);
    }

    /// <summary>
    /// Sets the first int of the cipher object to 1. The destructor below does nothing.
    /// </summary>
    internal static unsafe Rijndael* Construct(Rijndael* cipher)
    {
        *(int*) cipher = 1;
        return cipher;
    }

    internal static unsafe void Destruct(Rijndael* cipher)
    {
    }

    /// <summary>
    /// Construct clears the field at offset 0, and AttachWnd later stores the window pointer there
    /// as a 32-bit value.
    /// </summary>
    internal static unsafe void Construct(CScrollHelper* helper) => *(int*) helper = 0;

    internal static unsafe void AttachWnd(CScrollHelper* helper, CWnd* pWnd) => *(int*) helper = (int) pWnd;

    internal static unsafe void OnSize(CScrollHelper* helper, uint nType, int cx, int cy) => Module1.UpdateScrollInfo(helper);

    internal static unsafe void Destruct(set1* settings)
    {
    }

    /// <summary>
    /// An NTP time is one 64-bit value whose upper 32 bits count whole seconds and whose lower 32
    /// bits hold a fraction of a second, which is how Subtract, ToSystemTime and ToPacket read it.
    /// Construct sets both halves to 0.
    /// </summary>
    internal static unsafe CNtpTime* Construct(CNtpTime* ntpTime)
    {
        *(long*) ntpTime = 0L;
        return ntpTime;
    }

    /// <summary>
    /// Turns a Gregorian date into a day number by counting from a year that starts in March, so
    /// that February, with any leap day, is the last month. Example 2000-03-01: month 0, year 2000
    /// and century 20 give 0 + 1 + 0 + 730485 + 1721119 = 2451605. That is 60 days after the
    /// 2451545 of 2000-01-01.
    /// </summary>
    internal static int GetJulianDay(ushort Year, ushort Month, ushort Day)
    {
        int year = Year;
        int month = Month;
        int day = Day;
        if (month > 2)
        {
            // March to December become months 0 to 9.
            month = month - 3;
        }
        else
        {
            // January and February become months 10 and 11 of the previous year, so 2000-01
            // becomes month 10 of 1999.
            month = month + 9;
            --year;
        }
        int century = year / 100;
        // (153 * month + 2) / 5 counts the days before the month, giving 31 for April at month 1
        // and 306 for January at month 10. The 1461 / 4 term adds 365.25 days per year of the
        // century and the 146097 / 4 term adds 36524.25 days per century, each rounded down, which
        // carries the leap-year rules.
        return (153 * month + 2) / 5 + day + (year - century * 100) * 1461 / 4 + century * 146097 / 4 + 1721119;
    }

    /// <summary>
    /// Inverse of GetJulianDay: 2451545 gives back 2000-01-01. Months come out March-based with 0 for March,
    /// so 10 and 11 become January and February of the following year.
    /// </summary>
    internal static unsafe void GetGregorianDate(int JD, ushort* Year, ushort* Month, ushort* Day)
    {
        // For 2451545 the steps give dayNumber 730426, century 19, dayOfCentury 145860,
        // yearOfCentury 99, dayOfYear 1535, month 10, day 1 and year 1999. The month correction
        // below turns that into 2000-01-01.
        int dayNumber = JD - 1721119;
        int century = (dayNumber * 4 - 1) / 146097;
        // dayOfCentury holds four times a day count, rounded down to a multiple of 4, and
        // dayOfYear holds five times one. That scaling lets integer division by 1461 and by 153
        // pick the year and the month.
        int dayOfCentury = (dayNumber * 4 - century * 146097 - 1) / 4 * 4;
        int yearOfCentury = (dayOfCentury + 3) / 1461;
        int dayOfYear = (dayOfCentury - yearOfCentury * 1461 + 7) / 4 * 5;
        int month = (dayOfYear - 3) / 153;
        int day = (dayOfYear - month * 153 + 2) / 5;
        int year = century * 100 + yearOfCentury;
        if (month < 10)
        {
            month = month + 3;
        }
        else
        {
            month = month - 9;
            year = year + 1;
        }
        *(short*) Year = (short) year;
        *(short*) Month = (short) month;
        *(short*) Day = (short) day;
    }

    /// <summary>
    /// Returns ntpTime minus time in seconds, as a signed value. The two are compared as unsigned
    /// 64-bit numbers and the smaller is subtracted from the larger, so the subtraction never
    /// wraps, and the sign is applied afterwards. Whole seconds come from the upper half, and the
    /// lower half is multiplied by the reciprocal of 4294967295. A difference with upper half 1 and
    /// lower half 2147483648 therefore gives about 1.5.
    /// </summary>
    internal static unsafe double Subtract(CNtpTime* ntpTime, CNtpTime* time)
    {
        ulong value = (ulong) *(long*) ntpTime;
        ulong other = (ulong) *(long*) time;
        if (value >= other)
        {
            ulong difference = value - other;
            return (double) (uint) (difference >> 32) + (double) (uint) difference * 2.3283064370807974E-10;
        }
        ulong negativeDifference = other - value;
        return -((double) (uint) (negativeDifference >> 32) + (double) (uint) negativeDifference * 2.3283064370807974E-10);
    }

    internal static unsafe _SYSTEMTIME* ToSystemTime(CNtpTime* ntpTime, _SYSTEMTIME* systemTime)
    {
        // Only the whole seconds drive the date and time fields, split by repeated division. For
        // example, 90061 seconds give second 1, minute 1, hour 1 and day 1.
        uint seconds = (uint) (*(long*) ntpTime >> 32);
        uint minutes = seconds / 60U;
        *(short*) ((IntPtr) systemTime + 12) = (short) ((int) seconds - (int) minutes * 60);
        uint hours = minutes / 60U;
        *(short*) ((IntPtr) systemTime + 10) = (short) ((int) minutes - (int) hours * 60);
        uint days = hours / 24U;
        *(short*) ((IntPtr) systemTime + 8) = (short) ((int) hours - (int) days * 24);
        // 2415021 is what GetJulianDay returns for 1900-01-01, so day 0 of the count maps to that
        // date. Year, month and day are then written at SYSTEMTIME offsets 0, 2 and 6. The weekday
        // at offset 4 is (JD + 1) % 7, which gives 1 for 1900-01-01 and 6 for 2000-01-01, with 0
        // meaning Sunday.
        int JD = (int) days + 2415021;
        *(short*) ((IntPtr) systemTime + 4) = (short) ((JD + 1) % 7);
        Module1.GetGregorianDate(JD, (ushort*) systemTime, (ushort*) ((IntPtr) systemTime + 2), (ushort*) ((IntPtr) systemTime + 6));
        // The fraction is scaled by 1000 / 4294967295 and rounded half up to milliseconds, so
        // 2147483648 gives 500. Only the low 16 bits are stored.
        uint milliseconds = (uint) ((double) (uint) *(long*) ntpTime * 2.3283064370807974E-07 + 0.5);
        *(short*) ((IntPtr) systemTime + 14) = (short) ((int) milliseconds & 65535);
        return systemTime;
    }

    /// <summary>
    /// Writes the seconds half at offset 0 and the fraction at 4, each put into network byte order
    /// by htonl, giving the 8-byte big-endian timestamp used in NTP packets.
    /// </summary>
    internal static unsafe CNtpTimePacket* ToPacket(CNtpTime* ntpTime, CNtpTimePacket* packet)
    {
        uint seconds = (uint) (*(long*) ntpTime >> 32);
        *(int*) packet = (int) Module1.htonl(seconds);
        uint fraction = (uint) *(long*) ntpTime;
        *(int*) ((IntPtr) packet + 4) = (int) Module1.htonl(fraction);
        return packet;
    }

    internal static unsafe void Destruct(CSNTPClient* client)
    {
    }

    /// <summary>
    /// Inserts a row through the full InsertItem overload, with mask 1 and every other field zero,
    /// and returns that call's result.
    /// </summary>
    internal static unsafe int InsertItem(CListCtrl* list, int nItem, sbyte* lpszItem) => Module1.InsertItem(list, 1U, nItem, lpszItem, 0U, 0U, 0, 0);

    internal static unsafe AFX_MSGMAP* GetMessageMap(CSortListCtrl* list) => Module1.CSortListCtrlMessageMap();

    /// <summary>
    /// The base PreSubclassWindow runs first. The list's header control is then subclassed into the
    /// CWnd member at offset 128, with a null handle passed when GetHeaderCtrl returns null.
    /// </summary>
    internal static unsafe void PreSubclassWindow(CSortListCtrl* list)
    {
        Module1.PreSubclassWindow((CWnd*) list);
        CWnd* header = (CWnd*) Module1.GetHeaderCtrl((CListCtrl*) list);
        Module1.SubclassWindow((CWnd*) ((IntPtr) list + 128), header == null ? null : *(HWND__**) ((IntPtr) header + 32));
    }

    /// <summary>
    /// Releases the block that SetItemData attached to row iItem. Each string in the array is freed
    /// with deleteArray, with the count taken from the int at list offset 264 and read again on
    /// every pass. The array itself is freed next, then the 8-byte ItemData. A count of 0 or less
    /// frees no strings but still frees the array. Finally SetItem with mask 4 sets the row's
    /// lParam to 0, so the row no longer refers to the freed block.
    /// </summary>
    internal static unsafe void FreeItemMemory(CSortListCtrl* list, int iItem)
    {
        ItemData* itemData = Module1.GetItemData((CListCtrl*) list, iItem);
        sbyte** texts = *(sbyte***) itemData;
        int index = 0;
        if (0 < *(int*) ((IntPtr) list + 264))
        {
            do
            {
                Module1.deleteArray(texts[index]);
                index = index + 1;
            }
            while (index < *(int*) ((IntPtr) list + 264));
        }
        Module1.deleteArray(texts);
        Module1.delete(itemData, 8U);
        Module1.SetItem((CListCtrl*) list, iItem, 0, 4U, 0, 0, 0U, 0U, 0);
    }

    /// <summary>
    /// Frees every row's data while the rows still exist, since FreeItemMemory needs GetItemData on
    /// the row. Only then does it send 4105 to remove the rows and return that result. The row
    /// count from message 4100 is asked again on every pass, and an empty list skips the loop but
    /// still sends 4105.
    /// </summary>
    internal static unsafe int DeleteAllItems(CSortListCtrl* list)
    {
        int item = 0;
        if (0 < Module1.SendMessageA(*(HWND__**) ((IntPtr) list + 32), 4100U, 0U, 0))
        {
            do
            {
                Module1.FreeItemMemory(list, item);
                item = item + 1;
            }
            while (item < Module1.SendMessageA(*(HWND__**) ((IntPtr) list + 32), 4100U, 0U, 0));
        }
        return Module1.SendMessageA(*(HWND__**) ((IntPtr) list + 32), 4105U, 0U, 0);
    }

    /// <summary>
    /// An empty string has length 0, skips the loop and counts as a number. "12a" fails at index 2,
    /// and a sign or a decimal point fails too.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNumber(sbyte* pszText)
    {
        int index = 0;
        int length = Module1.lstrlenA(pszText);
        if (0 < length)
        {
            do
            {
                if (Module1.isdigit(pszText[index]) == 0)
                    return false;
                index = index + 1;
            }
            while (index < length);
        }
        return true;
    }

    /// <summary>
    /// Checks only the shape of the text: exactly 10 characters, digits at positions 0, 1, 3, 4 and
    /// 6 to 9, and character code 47, "/", at positions 2 and 5. "12/31/2024" passes and "1/2/2024"
    /// fails on length. The digits are not range-checked, so "99/99/0000" passes as well.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDate(sbyte* pszText)
    {
        return Module1.lstrlenA(pszText) == 10 && Module1.isdigit(*pszText) != 0 && (Module1.isdigit(*(sbyte*) ((IntPtr) pszText + 1)) != 0 && *(sbyte*) ((IntPtr) pszText + 2) == 47 && (Module1.isdigit(*(sbyte*) ((IntPtr) pszText + 3)) != 0 && Module1.isdigit(*(sbyte*) ((IntPtr) pszText + 4)) != 0 && (*(sbyte*) ((IntPtr) pszText + 5) == 47 && Module1.isdigit(*(sbyte*) ((IntPtr) pszText + 6)) != 0)) && Module1.isdigit(*(sbyte*) ((IntPtr) pszText + 7)) != 0 && (Module1.isdigit(*(sbyte*) ((IntPtr) pszText + 8)) != 0 && Module1.isdigit(*(sbyte*) ((IntPtr) pszText + 9)) != 0));
    }

    /// <summary>
    /// Same per-row cleanup as DeleteAllItems, followed by OnDestroy instead of deleting the items.
    /// </summary>
    internal static unsafe void OnDestroy(CSortListCtrl* list)
    {
        int item = 0;
        if (0 < Module1.SendMessageA(*(HWND__**) ((IntPtr) list + 32), 4100U, 0U, 0))
        {
            do
            {
                Module1.FreeItemMemory(list, item);
                item = item + 1;
            }
            while (item < Module1.SendMessageA(*(HWND__**) ((IntPtr) list + 32), 4100U, 0U, 0));
        }
        Module1.OnDestroy((CWnd*) list);
    }

    /// <summary>
    /// Inserts a row whose lParam (mask 4, LVIF_PARAM) points to a new 8-byte ItemData holding
    /// arrpsz, with its second field zeroed. FreeItemMemory later hands arrpsz and each of its strings to deleteArray,
    /// so they must stay valid until that row is cleared.
    /// </summary>
    internal static unsafe int SetItemData(CSortListCtrl* list, int iItem, sbyte** arrpsz)
    {
        ItemData* pVoid = (ItemData*) Module1.@new(8U);
        bool flag = false;
        ItemData* itemData;
        try
        {
            if (pVoid != null)
            {
                *(int*) pVoid = 0;
                *(int*) ((IntPtr) pVoid + 4) = 0;
                itemData = pVoid;
                flag = true;
            }
            else
            {
                itemData = (ItemData*) null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
                Module1.delete(pVoid, 8U);
        }
        *(int*) itemData = (int) arrpsz;
        // SetItem with mask 4 stores the new block's address as the row's lParam, where
        // FreeItemMemory finds it again through GetItemData. The method returns SetItem's result.
        return Module1.SetItem((CListCtrl*) list, iItem, 0, 4U, 0, 0, 0U, 0U, (int) itemData);
    }
}
