using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The games run in real time, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnitTests
{
    /// <summary>
    /// Starts the game host on one scenario in a process of its own (a second game in one process
    /// crashes) and in a fresh working folder, and checks that every check in it passed.
    /// </summary>
    public static class Host
    {
        public static string Run(string scenario, int seconds = 60)
        {
            string folder = Path.Combine(Path.GetTempPath(), "farmfury-" + scenario + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GameHost.dll") + "\" " + scenario + " " + seconds);
            info.WorkingDirectory = folder;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.Environment["ALSOFT_DRIVERS"] = "null";
            using (Process process = Process.Start(info))
            {
                string output = "";
                process.OutputDataReceived += (o, e) => output += e.Data + "\n";
                process.ErrorDataReceived += (o, e) => output += e.Data + "\n";
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                if (!process.WaitForExit((seconds + 60) * 1000))
                    process.Kill(true);
                process.WaitForExit();
                Assert.True(process.ExitCode == 0 && output.Contains("PASSED"), scenario + " failed:\n" + output);
                return folder;
            }
        }
    }
}
