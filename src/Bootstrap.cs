using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

// Entry-point shim: finds the PowerShell already on the machine and hands it
// the embedded Setup.ps1 — nothing is reimplemented here.
class Bootstrap
{
    static int Main()
    {
        // The "N" GUID gives each run its own folder, so concurrent runs never share a script.
        string work = Path.Combine(Path.GetTempPath(), "LorneRex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(work);
        try
        {
            var script = Path.Combine(work, "Setup.ps1");
            // A missing resource yields a null stream, so CopyTo throws and lands in the catch
            // below.
            using (var embedded = Assembly.GetExecutingAssembly().GetManifestResourceStream("Setup.ps1"))
            using (var file = File.Create(script))
                embedded.CopyTo(file);

            // Absolute path, not PATH lookup: the point is not depending on PATH.
            var ps = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System),
                                  @"WindowsPowerShell\v1.0\powershell.exe");
            var start = new ProcessStartInfo(ps,
                "-NoLogo -NoProfile -ExecutionPolicy Bypass -File \"" + script + "\"");
            start.UseShellExecute = false;   // child inherits the console, so its output shows here
            var run = Process.Start(start);
            // Must wait here: ExitCode is only valid after exit, and the finally block would
            // otherwise delete the script while PowerShell still reads it.
            run.WaitForExit();
            return run.ExitCode;
        }
        catch
        {
            Console.WriteLine("Setup could not start. Download it again from downloads.example/install.");
            // Pause only when interactive; redirected input would block or end immediately.
            if (!Console.IsInputRedirected) Console.ReadLine();
            return 1;
        }
        finally
        {
            // Cleanup errors are swallowed so a locked file cannot replace the script's exit code
            // already chosen for return.
            try { Directory.Delete(work, true); } catch { }
        }
    }
}
