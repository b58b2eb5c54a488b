/*
 * Runs the built Hypnogram2Marking program through dotnet inside a given folder, so that relative
 * input paths and output files resolve there, and returns what the program printed. NewFolder
 * gives each test its own empty folder under the temp path.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ZaltaNor.Tests
{
    /// <summary>
    /// Runs the converter as a program, in the given working folder.
    /// </summary>
    internal static class Hypnogram2MarkingRunner
    {
        public static string Run(string workingDirectory, string path)
        {
            var startInfo = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = true
            };
            startInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Hypnogram2Marking.dll"));
            startInfo.ArgumentList.Add(path);
            using var process = Process.Start(startInfo);
            // Reading all of the output before waiting keeps a full pipe from blocking the child
            // process.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
