// Stands in for InstallUtil /u: hands the installed ClassLibrary1.dll's path to the real
// Uninstaller and runs its uninstall steps as that host does.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

namespace Uninstall
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Run(args[0]);
        }

        public static void Run(string assemblyPath)
        {
            ClassLibrary1.Uninstaller installer = new ClassLibrary1.Uninstaller();
            installer.Context = new InstallContext();
            // The host hands the full path in Windows form.
            installer.Context.Parameters["assemblypath"] = Path.GetFullPath(assemblyPath).Replace('/', '\\');
            IDictionary savedState = new Hashtable();
            // Protected, so the host reaches it by reflection.
            typeof(Installer).GetMethod("OnBeforeUninstall", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(installer, new object[] { savedState });
            installer.Uninstall(savedState);
        }
    }
}
