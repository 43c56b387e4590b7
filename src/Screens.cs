/*
 * Builds the program's dialog screens and runs one of them from the command line. Each New
 * function allocates a block of the screen's size and installs its virtuals with Vtbl before
 * calling CreateDlg, because CreateDlg ends by running the data exchange through that table.
 * Screens that scroll then get a scroll helper, once their window exists. Message maps are built
 * on the first request and cached in static fields; they bind control ids and window messages to
 * handlers. Main picks a screen by name, makes it the main window, runs it modally on standard
 * input, then prints the result and the two static ints below.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Main reads this once the modal loop returns; it stays 0 unless a handler assigns it.
    /// </summary>
    internal static int PayrollYearUserChoice;
    /// <summary>
    /// OpenChosenScreen opens a screen only when this is 4, and Main prints its value after the
    /// dialog ends.
    /// </summary>
    internal static int m_gintVar07;
    /// <summary>
    /// Each map is allocated on the first call of its accessor, and every later call returns the
    /// same map.
    /// </summary>
    private static unsafe AFX_MSGMAP* payeeMap, payer3Map, payrollYearMap, howToMap, menuMap;

    internal static unsafe AFX_MSGMAP* GetMessageMap(CPayee* payee) => Module1.CPayeeMessageMap();

    /// <summary>
    /// Binds the six checkbox ids (1065-1067 and 1348-1350) to their click handlers, and routes
    /// scroll, wheel and size messages to the CPayee overloads.
    /// </summary>
    internal static unsafe AFX_MSGMAP* CPayeeMessageMap() => payeeMap != null ? payeeMap : (payeeMap = Module1.MsgMap(
        Module1.ON_BN_CLICKED(1066U, (delegate*<CPayee*, void>) &Module1.OnBnClicked1066),
        Module1.ON_BN_CLICKED(1065U, (delegate*<CPayee*, void>) &Module1.OnBnClicked1065),
        Module1.ON_BN_CLICKED(1067U, (delegate*<CPayee*, void>) &Module1.OnBnClicked1067),
        Module1.ON_BN_CLICKED(1348U, (delegate*<CPayee*, void>) &Module1.OnBnClicked1348),
        Module1.ON_BN_CLICKED(1349U, (delegate*<CPayee*, void>) &Module1.OnBnClicked1349),
        Module1.ON_BN_CLICKED(1350U, (delegate*<CPayee*, void>) &Module1.OnBnClicked1350),
        Module1.ON_WM_HSCROLL((delegate*<CPayee*, uint, uint, CScrollBar*, void>) &Module1.OnHScroll),
        Module1.ON_WM_VSCROLL((delegate*<CPayee*, uint, uint, CScrollBar*, void>) &Module1.OnVScroll),
        Module1.ON_WM_MOUSEWHEEL((delegate*<CPayee*, uint, short, CPoint, int>) &Module1.OnMouseWheel),
        Module1.ON_WM_SIZE((delegate*<CPayee*, uint, int, int, void>) &Module1.OnSize)));

    /// <summary>
    /// CPayer3 handles no messages of its own, so its map has count 0.
    /// </summary>
    internal static unsafe AFX_MSGMAP* CPayer3MessageMap() => payer3Map != null ? payer3Map : (payer3Map = Module1.MsgMap());

    /// <summary>
    /// Id 2 is the Cancel button (IDCANCEL), so clicking it reaches OnCancel, while WM_CLOSE goes
    /// to OnClose.
    /// </summary>
    internal static unsafe AFX_MSGMAP* PayrollYearMessageMap() => payrollYearMap != null ? payrollYearMap : (payrollYearMap = Module1.MsgMap(
        Module1.ON_BN_CLICKED(1049U, (delegate*<PayrollYear*, void>) &Module1.OnBnClicked1049),
        Module1.ON_BN_CLICKED(1050U, (delegate*<PayrollYear*, void>) &Module1.OnBnClicked1050),
        Module1.ON_BN_CLICKED(2U, (delegate*<PayrollYear*, void>) &Module1.OnCancel),
        Module1.ON_WM_CLOSE((delegate*<PayrollYear*, void>) &Module1.OnClose)));

    internal static unsafe AFX_MSGMAP* PDSHowToMessageMap() => howToMap != null ? howToMap : (howToMap = Module1.MsgMap(
        Module1.ON_WM_HSCROLL((delegate*<PDSHowTo*, uint, uint, CScrollBar*, void>) &Module1.OnHScroll),
        Module1.ON_WM_VSCROLL((delegate*<PDSHowTo*, uint, uint, CScrollBar*, void>) &Module1.OnVScroll),
        Module1.ON_WM_MOUSEWHEEL((delegate*<PDSHowTo*, uint, short, CPoint, int>) &Module1.OnMouseWheel),
        Module1.ON_WM_SIZE((delegate*<PDSHowTo*, uint, int, int, void>) &Module1.OnSize)));

    internal static unsafe AFX_MSGMAP* PermDataSetMenuMessageMap() => menuMap != null ? menuMap : (menuMap = Module1.MsgMap(
        Module1.ON_BN_CLICKED(1025U, (delegate*<PermDataSetMenu*, void>) &Module1.OnBnClicked1025),
        Module1.ON_WM_HSCROLL((delegate*<PermDataSetMenu*, uint, uint, CScrollBar*, void>) &Module1.OnHScroll),
        Module1.ON_WM_VSCROLL((delegate*<PermDataSetMenu*, uint, uint, CScrollBar*, void>) &Module1.OnVScroll),
        Module1.ON_WM_MOUSEWHEEL((delegate*<PermDataSetMenu*, uint, short, CPoint, int>) &Module1.OnMouseWheel),
        Module1.ON_WM_SIZE((delegate*<PermDataSetMenu*, uint, int, int, void>) &Module1.OnSize)));

    internal static unsafe CPayee* NewCPayee()
    {
        // 7320 equals CPayee's declared size; the last 8 bytes, from offset 7312, hold the scroll
        // helper pointer.
        CPayee* payee = (CPayee*) Module1.@new(7320U);
        Module1.Vtbl((CWnd*) payee, (delegate*<CPayee*, AFX_MSGMAP*>) &Module1.GetMessageMap, null, null);
        Module1.CreateDlg((CWnd*) payee, "CPayee", 480, 640, (1065, "checkbox"), (1066, "checkbox"), (1067, "checkbox"),
            (1348, "checkbox"), (1349, "checkbox"), (1350, "checkbox"), (1056, "edit"), (1058, "edit"), (1100, "edit"),
            (1273, "edit"), (1274, "edit"), (1275, "edit"));
        // This must follow CreateDlg, because NewScrollHelper reads the client rectangle of the
        // window just created to set the display size.
        Module1.NewScrollHelper((CWnd*) payee, 7312);
        return payee;
    }

    internal static unsafe CPayer3* NewCPayer3()
    {
        CPayer3* payer = (CPayer3*) Module1.@new(472U);
        // DoDataExchange goes in before CreateDlg, which runs it once with save 0 to load the
        // controls from the object.
        Module1.Vtbl((CWnd*) payer, (delegate*<CPayer3*, AFX_MSGMAP*>) &Module1.GetMessageMap, (delegate*<CPayer3*, CDataExchange*, void>) &Module1.DoDataExchange, null);
        Module1.CreateDlg((CWnd*) payer, "CPayer3", 320, 200, (1051, "combobox"), (1018, "static"), (1019, "static"), (1, "button"), (2, "button"));
        return payer;
    }

    internal static unsafe PayrollYear* NewPayrollYear()
    {
        // 208 bytes is the same size as CDialog.
        PayrollYear* dialog = (PayrollYear*) Module1.@new(208U);
        Module1.Vtbl((CWnd*) dialog, (delegate*<PayrollYear*, AFX_MSGMAP*>) &Module1.GetMessageMap, (delegate*<PayrollYear*, CDataExchange*, void>) &Module1.DoDataExchange, null);
        Module1.CreateDlg((CWnd*) dialog, "PayrollYear", 240, 160, (1049, "checkbox"), (1050, "checkbox"), (1, "button"), (2, "button"));
        return dialog;
    }

    internal static unsafe PDSHowTo* NewPDSHowTo()
    {
        PDSHowTo* dialog = (PDSHowTo*) Module1.@new(472U);
        Module1.Vtbl((CWnd*) dialog, (delegate*<PDSHowTo*, AFX_MSGMAP*>) &Module1.GetMessageMap, (delegate*<PDSHowTo*, CDataExchange*, void>) &Module1.DoDataExchange, null);
        Module1.CreateDlg((CWnd*) dialog, "PDSHowTo", 320, 400, (2, "button"), (1325, "static"));
        // 464 is 472 less 8, the pointer slot at the end of the object.
        Module1.NewScrollHelper((CWnd*) dialog, 464);
        return dialog;
    }

    internal static unsafe PermDataSetMenu* NewPermDataSetMenu()
    {
        PermDataSetMenu* menu = (PermDataSetMenu*) Module1.@new(344U);
        Module1.Vtbl((CWnd*) menu, (delegate*<PermDataSetMenu*, AFX_MSGMAP*>) &Module1.GetMessageMap, (delegate*<PermDataSetMenu*, CDataExchange*, void>) &Module1.DoDataExchange, null);
        Module1.CreateDlg((CWnd*) menu, "PermDataSetMenu", 320, 240, (1025, "button"));
        // 336 is 344 less 8, so the helper pointer fills the last 8 bytes.
        Module1.NewScrollHelper((CWnd*) menu, 336);
        return menu;
    }

    /// <summary>
    /// Opens, as a modal dialog, the screen that m_gintVar07 chose: 4 is the how-to screen.
    /// </summary>
    internal static unsafe void OpenChosenScreen(int nParam)
    {
        // Any other value opens nothing, and the dialog's result is not kept.
        if (Module1.m_gintVar07 == 4)
            Module1.DoModal((CWnd*) Module1.NewPDSHowTo());
    }

    /// <summary>
    /// Opens the screen named by the first argument (PermDataSetMenu when none) as the main window, runs it on
    /// the input lines, then prints what it leaves for its caller.
    /// </summary>
    internal static unsafe void Main(string[] args)
    {
        // With no argument, the menu screen runs.
        string name = args.Length > 0 ? args[0] : "PermDataSetMenu";
        CWnd* screen = name switch
        {
            "CPayee" => (CWnd*) Module1.NewCPayee(),
            "CPayer3" => (CWnd*) Module1.NewCPayer3(),
            "PayrollYear" => (CWnd*) Module1.NewPayrollYear(),
            "PDSHowTo" => (CWnd*) Module1.NewPDSHowTo(),
            "PermDataSetMenu" => (CWnd*) Module1.NewPermDataSetMenu(),
            _ => null
        };
        // Unknown names fall through the switch to null.
        if (screen == null)
        {
            Console.WriteLine($"unknown screen {name}: CPayee, CPayer3, PayrollYear, PDSHowTo or PermDataSetMenu");
            // A nonzero exit code lets a caller tell a bad name apart from a dialog that ran.
            Environment.ExitCode = 2;
            return;
        }
        // This is set before DoModal, so AfxGetMainWnd returns this screen to handlers while it
        // runs.
        Module1.m_pMainWnd = screen;
        // DoModal returns when a handler ends the dialog or when standard input runs out; running
        // out gives 2, IDCANCEL.
        int result = Module1.DoModal(screen);
        // Only 1 prints IDOK; any other result, not just 2, prints IDCANCEL.
        Console.WriteLine($"result {(result == 1 ? "IDOK" : "IDCANCEL")}");
        Console.WriteLine($"PayrollYearUserChoice {Module1.PayrollYearUserChoice}");
        Console.WriteLine($"m_gintVar07 {Module1.m_gintVar07}");
        // Offset 208 is the first byte past the CDialog base (208 bytes). The int stored there is
        // read as a CString address, and Text gives an empty string for 0.
        if (name == "CPayer3")
            Console.WriteLine($"CPayer3 string \"{Module1.Text(*(int*) ((IntPtr) screen + 208))}\"");
    }
}
