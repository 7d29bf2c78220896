/*
 * Tests process helpers and the uninstaller against copies of sh placed in a per-test temporary
 * folder. The uninstall test answers the uninstaller's dialog from a timer, then checks that both
 * copies exited and whether username.ini survived. The other tests check that ProcessUtil finds,
 * ends and starts processes.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DalriTro;
using Xunit;

namespace Tests
{
    public class Jobs
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own random folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        // A copy of sh, as Mono names a process after its executable, that takes a second to close
        // when asked, as a real program does.
        private Process StartProgram(string name)
        {
            File.Copy("/bin/sh", Path.Combine(folder, name));
            // Backgrounding sleep and then waiting lets the trap run as soon as TERM arrives; a
            // foreground sleep would hold it off until the sleep ended.
            return Process.Start(Path.Combine(folder, name), "-c \"trap 'sleep 1; kill $!; wait; exit' TERM; sleep 60 & wait\"");
        }

        [Theory]
        [InlineData(DialogResult.No, false)]
        [InlineData(DialogResult.Yes, true)]
        public void UninstallClosesTheProgramAndAsksToKeepPersonalInformation(DialogResult answer, bool kept)
        {
            string ini = Path.Combine(folder, "username.ini");
            File.WriteAllText(ini, "user");
            Process program = StartProgram("syrodor"), watcher = StartProgram("SyrodorWatcher");
            // The timer ticks only while a message loop runs, such as the modal dialog's, and
            // setting DialogResult closes that dialog with the chosen answer.
            var timer = new System.Windows.Forms.Timer { Interval = 200, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                if (Application.OpenForms.Count > 0)
                {
                    timer.Stop();
                    Application.OpenForms[0].DialogResult = answer;
                }
            };

            Uninstall.Program.Run(Path.Combine(folder, "ClassLibrary1.dll"));

            // Each copy gets five seconds, well beyond its one-second delay after TERM.
            Assert.True(program.WaitForExit(5000) && watcher.WaitForExit(5000));
            Assert.Equal(kept, File.Exists(ini));
        }

        [Fact]
        public void KillProcessEndsOnlyARunningProcess()
        {
            Process process = StartProgram("dalritroprogram");
            Assert.True(ProcessUtil.IsProcessExsists("dalritroprogram"));
            ProcessUtil.KillProcess("dalritroprogram");
            Assert.True(process.WaitForExit(5000));
            Assert.False(ProcessUtil.IsProcessExsists("dalritroprogram"));
            // Must return without throwing when no process has that name.
            ProcessUtil.KillProcess("nothingrunshere");
        }

        [Fact]
        public void StartProcessRunsTheProgramAtAPath()
        {
            string script = Path.Combine(folder, "start.sh");
            // "$0" is the script's own path, so the marker is start.sh.ran.
            File.WriteAllText(script, "#!/bin/sh\ntouch \"$0.ran\"\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            ProcessUtil.StartProcess(script);
            // Polls for at most five seconds (50 × 100 ms), as the script may not have run when
            // StartProcess returns.
            for (int i = 0; i < 50 && !File.Exists(script + ".ran"); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(script + ".ran"));
        }
    }
}
