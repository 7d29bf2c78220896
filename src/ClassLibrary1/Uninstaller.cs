/*
 * Stops the program's processes and optionally deletes the user's saved login file when an
 * installer-based uninstall runs. `[RunInstaller(true)]` lets installer tooling find and run this
 * class. Before any files are removed, it stops "syrodor" and "SyrodorWatcher", then asks whether
 * to keep personal information. Failures in either step are swallowed so the uninstall still goes
 * ahead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Windows.Forms;

namespace ClassLibrary1
{
    [RunInstaller(true)]
    public class Uninstaller : Installer
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        public Uninstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs before the base uninstall removes files, so the processes are already gone and the
        /// user is asked while the install folder still exists.
        /// </summary>
        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            base.OnBeforeUninstall(savedState);
            try
            {
                // A program that can't be closed still leaves the question to the user.
                try
                {
                    CloseSyrodorExe();
                }
                catch (Exception)
                {
                }
                // The dialog asks whether to keep personal information; any result other than Yes
                // deletes username.ini.
                DialogResult result = MessageBox.Show("是否保留个人信息？", "提示", MessageBoxButtons.YesNo);
                if (result != DialogResult.Yes) { 
                    CleanUp();
                }
               
            }
            catch (Exception)
            {
               
            }
        }
        public override void Uninstall(IDictionary savedState)
        {
            
            base.Uninstall(savedState);
        }
        private void CleanUp() { 
            string assemblypath = Context.Parameters["assemblypath"];
            // The install folder is found by cutting the DLL name out of the assembly path, e.g.
            // "C:\App\ClassLibrary1.dll" gives "C:\App".
            string parentPath = assemblypath.Replace("\\ClassLibrary1.dll", "");
            System.IO.File.Delete(parentPath + "\\username.ini");
        }

        private void CloseSyrodorExe() {
            // The main program is stopped before its watcher.
            DalriTro.ProcessUtil.KillProcess("syrodor");
            DalriTro.ProcessUtil.KillProcess("SyrodorWatcher");
            // The watcher may still be listed after its first close request, so the second pass
            // forces it to end.
            if (DalriTro.ProcessUtil.IsProcessExsists("SyrodorWatcher"))
            {
                foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName("SyrodorWatcher"))
                {
                    process.Kill();
                    process.Dispose();
                }
            }

        }
    }
}
