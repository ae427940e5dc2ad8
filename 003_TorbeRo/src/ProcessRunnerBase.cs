using System.Diagnostics;

/// <summary>
/// Runs a program with arguments and tells whether it ended with the exit code that means success: elevated on
/// Windows, through mono elsewhere.
/// </summary>
internal class ProcessRunnerBase
{
    private string path;
    private string arguments;
    private int successCode;

    /// <summary>The program to run.</summary>
    protected void A(string path)
    {
        this.path = path;
    }

    /// <summary>Its arguments.</summary>
    protected void a(string arguments)
    {
        this.arguments = arguments;
    }

    /// <summary>The exit code that means success (the console's 1000 or 2000).</summary>
    protected void A(int successCode)
    {
        this.successCode = successCode;
    }

    /// <summary>
    /// Runs the program and waits for its end; true if it exited with the success code, compared in the low 8 bits,
    /// all that Linux keeps.
    /// </summary>
    protected bool C()
    {
        ProcessStartInfo info = FeatureFlags.IsWindows()
            ? new ProcessStartInfo(path, arguments) { UseShellExecute = true, Verb = "runas" }
            : new ProcessStartInfo("mono", "\"" + path + "\" " + arguments) { UseShellExecute = false };
        using (Process process = Process.Start(info))
        {
            process.WaitForExit();
            return (process.ExitCode & 0xFF) == (successCode & 0xFF);
        }
    }
}
