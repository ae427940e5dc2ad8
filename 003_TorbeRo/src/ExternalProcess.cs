/*
 * Each static method makes a fresh instance, whose constructor hands the executing assembly's path
 * to A. It then formats an argument string from localized table entries and an owner value, passes
 * that string to a, calls A with 1000 or 2000, and returns C's result. The methods differ only in
 * the format and table entries, whether they pass a window's Handle or a raw pointer, and that
 * number.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

internal class ExternalProcess : ProcessRunnerBase
{
    public ExternalProcess() : base() 
    {
        // Location is the file path of the assembly that contains this class.
        A(Assembly.GetExecutingAssembly().Location);
    }

    public static bool RunWithFlag(IWin32Window owner, bool flag)
    {
        ExternalProcess g = new ExternalProcess();
        // The flag is written into the string as 1 for true and 0 for false.
        g.a(String.Format(Localization.StringTable.PO(), Localization.StringTable.oR(), Localization.StringTable.oj(), owner.Handle, Localization.StringTable.os(), (flag ? 1 : 0)));
        g.A(2000);
        return g.C();
    }

    public static bool RunByHandle(IntPtr owner)
    {
        ExternalProcess g = new ExternalProcess();
        g.a(String.Format(Localization.StringTable.Po(), Localization.StringTable.oQ(), Localization.StringTable.oj(), owner));
        g.A(2000);
        return g.C();
    }
    public static bool RunByProcessId(IntPtr owner)
    {
        ExternalProcess g = new ExternalProcess();
        g.a(String.Format(Localization.StringTable.Po(), Localization.StringTable.oP(), Localization.StringTable.oj(), owner));
        g.A(2000);
        return g.C();
    }

    public static bool RunOnWindow(IWin32Window owner)
    {
        ExternalProcess g = new ExternalProcess();
        g.a(String.Format(Localization.StringTable.Po(), Localization.StringTable.om(), Localization.StringTable.oj(), owner.Handle));
        // The two window methods without a flag pass 1000 here; every other method passes 2000.
        g.A(1000);
        return g.C();
    }

    public static bool RunOnWindowTimed(IWin32Window owner)
    {
        ExternalProcess g = new ExternalProcess();
        g.a(String.Format(Localization.StringTable.Po(), Localization.StringTable.oL(), Localization.StringTable.oj(), owner.Handle));
        g.A(1000);
        return g.C();
    }
    public static bool RunByThreadId(IntPtr owner)
    {
        ExternalProcess g = new ExternalProcess();
        g.a(String.Format(Localization.StringTable.Po(), Localization.StringTable.oO(), Localization.StringTable.oj(), owner));
        g.A(2000);
        return g.C();
    }
}
