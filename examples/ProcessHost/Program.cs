// Example host: stands in for the phone-manager program that loads the process plug-in.
// It makes a stand-in phone, the host's services and a window that shows the control.
using System;
using System.Diagnostics;
using System.Windows;
using PriviZo.Process;
using Provider.UI;
using S60Interface;
using WPFUILib;

namespace ProcessHost
{
    class HostApplication : IApplication
    {
    }

    class LanguageService : ILanguageService
    {
        public string GetLanguageString(string key, string defaultValue)
        {
            // Every key resolves to its default text, so the control shows its built-in strings.
            return defaultValue;
        }
    }

    class LogService : ILogService
    {
        public void WriteMessage(string message)
        {
            Trace.WriteLine(message);
        }

        public void WriteException(Exception exp)
        {
            Trace.WriteLine(exp);
        }
    }

    class DeviceService : IDeviceService
    {
        /// <summary>
        /// The setter goes beyond what IDeviceService requires, so that Main can attach the
        /// MemoryDevice through an object initializer.
        /// </summary>
        public IDevice CurrentDevice { get; set; }
    }

    static class Program
    {
        /// <summary>
        /// WPF requires the UI thread to be a single-threaded apartment, and creating the
        /// Application or a window on any other thread throws.
        /// </summary>
        [STAThread]
        static void Main()
        {
            MemoryDevice device = new MemoryDevice();
            // The task entries added below use PIDs 4 and 3, so each sample task belongs to a
            // process in this list.
            device.Processes.Add(new ProcessInfo { PID = 1, Name = "nk.exe", Path = @"\Windows\nk.exe" });
            device.Processes.Add(new ProcessInfo { PID = 2, Name = "gwes.exe", Path = @"\Windows\gwes.exe" });
            device.Processes.Add(new ProcessInfo { PID = 3, Name = "device.exe", Path = @"\Windows\device.exe" });
            device.Processes.Add(new ProcessInfo { PID = 4, Name = "notes.exe", Path = @"\Program Files\Notes\notes.exe" });
            // ProcessProvider's KillTask and DisplayTask look tasks up by these HWND values (101
            // and 102), and ForegroundWindow starts at 0.
            device.Tasks.Add(new TaskInfo { HWND = 101, PID = 4, Name = "Notes", Path = @"\Program Files\Notes\notes.exe" });
            device.Tasks.Add(new TaskInfo { HWND = 102, PID = 3, Name = "Settings", Path = @"\Windows\device.exe" });

            Application app = new Application();
            ProcessControl control = new ProcessControl();
            control.Application = new HostApplication();
            control.LanguageService = new LanguageService();
            control.LogService = new LogService();
            control.DeviceService = new DeviceService { CurrentDevice = device };

            WPFBaseForm form = new WPFBaseForm();
            form.Title = "ProcessHost";
            form.Width = 900;
            form.Height = 500;
            form.Content = control;
            // Run shows the form and blocks until the application shuts down, by default when the
            // last window closes.
            app.Run(form);
        }
    }
}
