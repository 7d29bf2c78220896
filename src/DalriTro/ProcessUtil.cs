/*
 * Static helpers for starting, stopping and looking up processes by name, built on
 * System.Diagnostics.Process. Each helper disposes every Process object it gets.
 */
using System.Diagnostics;

namespace DalriTro
{
    public class ProcessUtil
    {

        /// <summary>
        /// 关闭进程
        /// </summary>
        /// <param name="processName">进程名称</param>
        public static void KillProcess(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            foreach (Process process in processes)
            {
                if (!process.HasExited)
                {
                    // CloseMainWindow only sends a close request and returns true once it is sent,
                    // even if the process keeps running. That is why callers may check for the
                    // process again. Kill runs only when there is no main window to ask.
                    if (!process.CloseMainWindow())
                    {
                        process.Kill();
                    }
                }
                process.Dispose();
            }
        }
        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="path">进程路径</param>
        public static void StartProcess(string path)
        {
            Process.Start(path);
        }


        /// <summary>
        /// Compares each running process name exactly, without ".exe". After a match it keeps
        /// looping so that every Process gets disposed.
        /// </summary>
        public static bool IsProcessExsists(string processName){
            Process[] processes = Process.GetProcesses();
            bool exists = false;
            for (int i = 0; i < processes.Length; i++)
            {
                if (processes[i].ProcessName == processName)
                {
                    exists = true;
                 
                }
                processes[i].Dispose();
            }
            return exists;
        }
    }
}
