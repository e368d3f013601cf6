// Runs the game as a player would: the host program, a fresh prefs file, typed commands.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public sealed class Play : IDisposable
    {
        public readonly string Prefs = Path.Combine(Path.GetTempPath(), "traingame-test-" + Guid.NewGuid().ToString("N") + ".txt");
        /// <summary>More of the host's options, such as --debug.</summary>
        public string Options = "";

        /// <summary>Starts the host on this prefs file, types the commands and returns what it printed.</summary>
        public string Run(params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Host.dll")}\" --prefs \"{Prefs}\" {Options}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (var p = Process.Start(info))
            {
                var output = p.StandardOutput.ReadToEndAsync();
                foreach (string c in commands) p.StandardInput.WriteLine(c);
                p.StandardInput.Close();
                Assert.True(p.WaitForExit(120000), "the game did not end");
                return output.Result.Replace("\r", "");
            }
        }

        public void Dispose() { File.Delete(Prefs); }
    }
}
