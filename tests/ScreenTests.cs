/*
 * Drives dialogs through the stub's Input lines and through direct messages, then checks control
 * records, screen results and fields at fixed offsets. Input acts on the innermost open dialog, so
 * each test creates its screen before sending input and destroys it at the end.
 */
using System;
using System.IO;
using Xunit;

public unsafe class ScreenTests
{
    /// <summary>
    /// Finds the stub window record of the dialog's control with this ID.
    /// </summary>
    internal static Wnd Control(void* screen, int id) => Module1.W(Module1.GetSafeHwnd(Module1.GetDlgItem((CWnd*) screen, id)));

    internal static Wnd Screen(void* screen) => Module1.W(Module1.GetSafeHwnd((CWnd*) screen));

    [Fact]
    public void PayeeBoxesEnableTheirFields()
    {
        CPayee* payee = Module1.NewCPayee();
        // Each pair is a check box and the field that the box enables.
        foreach ((int box, int field) in new[] { (1065, 1056), (1066, 1058), (1067, 1100), (1348, 1273), (1349, 1274), (1350, 1275) })
        {
            // An Input click flips a check box's state and then sends its command, so the first
            // click enables the field and the second disables it.
            Module1.Input($"click {box}");
            Assert.True(Control(payee, field).enabled);
            Module1.Input($"click {box}");
            Assert.False(Control(payee, field).enabled);
            // A check state of 2, followed directly by its command, leaves the field disabled:
            // only state 1 enables it.
            Module1.SendMessageA(Module1.GetSafeHwnd(Module1.GetDlgItem((CWnd*) payee, box)), 241U, 2U, 0);
            Module1.SendMessageA(Module1.GetSafeHwnd((CWnd*) payee), 0x111U, (uint) box, 0);
            Assert.False(Control(payee, field).enabled);
        }
        Module1.DestroyWindow((CWnd*) payee);
    }

    [Fact]
    public void PayrollYearRecordsTheChoice()
    {
        PayrollYear* year = Module1.NewPayrollYear();
        // Clicking 1049 sets the choice to 2 and clears 1050; clicking 1050 sets the choice to 3
        // and clears 1049.
        Module1.Input("click 1049");
        Assert.Equal((2, 0), (Module1.PayrollYearUserChoice, Control(year, 1050).check));
        Module1.Input("click 1050");
        Assert.Equal((3, 0), (Module1.PayrollYearUserChoice, Control(year, 1049).check));
        Module1.Input("click 1049");
        Module1.SendMessageA((HWND__*) Control(year, 1050).handle, 241U, 1U, 0);
        // This second click leaves 1049 unchecked and 1050 as the message set it, with the choice
        // still 2.
        Module1.Input("click 1049");
        Assert.Equal((2, 0, 1), (Module1.PayrollYearUserChoice, Control(year, 1049).check, Control(year, 1050).check));
        // OK ends the dialog with result 1. Cancel or close, below, end it with result 2 and
        // choice 1.
        Module1.Input("click 1");
        Assert.Equal((2, 1, true), (Module1.PayrollYearUserChoice, Screen(year).result, Screen(year).ended));
        Module1.DestroyWindow((CWnd*) year);
        foreach (string line in new[] { "click 2", "close" })
        {
            year = Module1.NewPayrollYear();
            Module1.Input(line);
            Assert.Equal((1, 2, true), (Module1.PayrollYearUserChoice, Screen(year).result, Screen(year).ended));
            Module1.DestroyWindow((CWnd*) year);
        }
    }

    [Fact]
    public void PayerKeepsTheTypedNameOnlyAfterOk()
    {
        CPayer3* payer = Module1.NewCPayer3();
        *(int*) ((IntPtr) payer + 208) = (int) Module1.Str("Acme");
        CDataExchange load = new CDataExchange { m_pDlgWnd = (CWnd*) payer };
        Module1.DoDataExchange(payer, &load);
        Assert.Equal("Acme", Control(payer, 1051).text);
        // The members at offsets 216 and 344 are bound to controls 1018 and 1019.
        Assert.True(Module1.GetSafeHwnd((CWnd*) ((IntPtr) payer + 216)) == (HWND__*) Control(payer, 1018).handle);
        Assert.True(Module1.GetSafeHwnd((CWnd*) ((IntPtr) payer + 344)) == (HWND__*) Control(payer, 1019).handle);
        Module1.Input("type 1051 Beta Ltd");
        // Cancel discards the typed name, while OK stores it back through offset 208.
        Module1.Input("click 2");
        Assert.Equal("Acme", Module1.Text(*(int*) ((IntPtr) payer + 208)));
        Module1.DestroyWindow((CWnd*) payer);
        payer = Module1.NewCPayer3();
        Module1.Input("type 1051 Beta Ltd");
        Module1.Input("click 1");
        Assert.Equal((1, "Beta Ltd"), (Screen(payer).result, Module1.Text(*(int*) ((IntPtr) payer + 208))));
        Module1.DestroyWindow((CWnd*) payer);
    }

    [Fact]
    public void MenuOpensTheHowToScreen()
    {
        PermDataSetMenu* menu = Module1.NewPermDataSetMenu();
        TextWriter output = Console.Out;
        StringWriter shown = new StringWriter();
        Console.SetOut(shown);
        // The how-to screen opened by the click reads its own lines from Console.In, so this
        // single close line ends it, and its print goes to the captured output.
        Console.SetIn(new StringReader("close\n"));
        try
        {
            Module1.Input("click 1025");
        }
        finally
        {
            // Console.Out is restored even if the click throws, so later tests still print to the
            // console.
            Console.SetOut(output);
        }
        Assert.Equal(4, Module1.m_gintVar07);
        Assert.StartsWith("PDSHowTo 320x400", shown.ToString());
        // After the nested screen ends, the menu is the innermost dialog again.
        Assert.Same(Screen(menu), Module1.openDialogs[^1]);
        Module1.DestroyWindow((CWnd*) menu);
    }

    [Fact]
    public void HowToBindsItsControls()
    {
        PDSHowTo* howTo = Module1.NewPDSHowTo();
        // GetDlgItem returns the member objects embedded at offsets 208 and 336 for IDs 2 and
        // 1325.
        Assert.True(Module1.GetDlgItem((CWnd*) howTo, 2) == (CWnd*) ((IntPtr) howTo + 208));
        Assert.True(Module1.GetDlgItem((CWnd*) howTo, 1325) == (CWnd*) ((IntPtr) howTo + 336));
        Module1.DestroyWindow((CWnd*) howTo);
    }
}
