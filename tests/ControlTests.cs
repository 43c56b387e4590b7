/*
 * Tests the progress window, its modal cancel path and the sorting list control through Module1's
 * functions. They read object fields at fixed offsets and window state from the stub's window
 * records.
 */
using System;
using Xunit;

public unsafe class ControlTests
{
    private static int Field(void* obj, int offset) => *(int*) ((IntPtr) obj + offset);

    [Fact]
    public void ProgressStepsFromItsPosition()
    {
        CProgressWnd* progress = Module1.NewProgressWnd(null);
        // The bar's handle is read from the control embedded at offset 328. A new window starts
        // with range 0 to 100 and step 1.
        Wnd bar = Module1.W(*(HWND__**) ((IntPtr) progress + 328));
        Assert.Equal((0, 100, 1), (bar.lower, bar.upper, bar.step));
        Module1.SetRange(progress, 0, 200, 10);
        Module1.SetPos(progress, 40);
        // StepIt returns the position before the step, which is 40. It moves the position by the
        // step of 10 to 50, both in the field at 144 and on the bar.
        Assert.Equal(40, Module1.StepIt(progress));
        Assert.Equal((50, 50, 200, 10), (Field(progress, 144), bar.position, bar.upper, bar.step));
        Module1.Hide(progress);
        Assert.Equal(0, Module1.IsWindowVisible(Module1.GetSafeHwnd((CWnd*) progress)));
        Module1.Show(progress);
        Assert.Equal(1, Module1.IsWindowVisible(Module1.GetSafeHwnd((CWnd*) progress)));
        Module1.DestroyWindow((CWnd*) progress);
        // After the window is destroyed, SetRange leaves the upper bound 200 at offset 156 and the
        // step 10 at offset 152 unchanged, and StepIt reports 50.
        Module1.SetRange(progress, 5, 6, 7);
        Assert.Equal((50, 200, 10), (Module1.StepIt(progress), Field(progress, 156), Field(progress, 152)));
    }

    [Fact]
    public void CancelClosesAModalProgressWindow()
    {
        PayrollYear* parent = Module1.NewPayrollYear();
        CProgressWnd* progress = Module1.NewProgressWnd((CWnd*) parent);
        HWND__* hWnd = Module1.GetSafeHwnd((CWnd*) progress);
        Module1.GoModal(progress);
        Assert.False(ScreenTests.Screen(parent).enabled);
        // A command with ID 10 and code 0 sets the field at 132 to 1 and hides the window. The
        // window stays a window until Pump delivers the posted messages.
        Module1.SendMessageA(hWnd, 0x111U, 10U, 0);
        Assert.Equal((1, 0, 1), (Field(progress, 132), Module1.IsWindowVisible(hWnd), Module1.IsWindow(hWnd)));
        Module1.Pump();
        Assert.Equal(0, Module1.IsWindow(hWnd));
        // The first DestroyWindow re-enables the parent and clears the field at 136. A later one
        // leaves a parent that was disabled again as it is.
        Module1.DestroyWindow(progress);
        Assert.True(ScreenTests.Screen(parent).enabled);
        Assert.Equal(0, Field(progress, 136));
        Module1.EnableWindow((CWnd*) parent, 0);
        Module1.DestroyWindow(progress);
        Assert.False(ScreenTests.Screen(parent).enabled);
        Module1.DestroyWindow((CWnd*) parent);
    }

    /// <summary>
    /// Binds a new sort list to a stub list view, which gets a header child, and sets the int at
    /// 264 to 2. It then adds three rows whose item data is a 16-byte block of string pointers; row
    /// returns the last block.
    /// </summary>
    private static CSortListCtrl* List(out sbyte** row)
    {
        CSortListCtrl* list = Module1.NewSortListCtrl();
        Module1.SubclassWindow((CWnd*) list, Module1.Create(null, null, 0, "listview", "", 200, 100));
        *(int*) ((IntPtr) list + 264) = 2;
        row = null;
        for (int i = 0; i < 3; i++)
        {
            row = (sbyte**) Module1.@new(16U);
            row[0] = Module1.Str("Smith");
            row[1] = Module1.Str("1200");
            Assert.Equal(i, Module1.InsertItem((CListCtrl*) list, i, row[0]));
            Module1.SetItemData(list, i, row);
        }
        return list;
    }

    [Fact]
    public void SortListReleasesItsRows()
    {
        CSortListCtrl* list = List(out sbyte** row);
        Wnd wnd = Module1.W(Module1.GetSafeHwnd((CWnd*) list));
        Assert.Equal("Smith", wnd.rows[2].text);
        Assert.True(Module1.GetItemData((CListCtrl*) list, 2) is var data && *(int*) data == (int) row);
        void* name = row[1];
        Module1.DeleteAllItems(list);
        Assert.Empty(wnd.rows);
        // Deleting all items frees each row block and the strings it holds, checked here on the
        // last block and its second string.
        Assert.False(Module1.IsLive(row) || Module1.IsLive(name));
        Module1.DestroyWindow((CWnd*) list);
        list = List(out row);
        // The window embedded at offset 128 is bound to the list view's header child.
        Assert.True(Module1.GetSafeHwnd((CWnd*) ((IntPtr) list + 128)) == (HWND__*) Module1.W(Module1.GetSafeHwnd((CWnd*) list)).children[0].handle);
        Module1.DestroyWindow((CWnd*) list);
        // DestroyWindow alone also frees the rows.
        Assert.False(Module1.IsLive(row));
    }
}
