// Stand-in for S60Interface, the phone layer, which cannot be had here; the phone is not rebuilt.
// MemoryDevice holds a phone's processes and tasks in memory, and ProcessProvider works on it.
using System;
using System.Collections.Generic;

namespace S60Interface
{
    public class ProcessInfo
    {
        public int PID { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public class TaskInfo
    {
        public int HWND { get; set; }
        public int PID { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
    }

    /// <summary>
    /// A phone.
    /// </summary>
    public interface IDevice
    {
        List<ProcessInfo> Processes { get; }
        List<TaskInfo> Tasks { get; }
        /// <summary>
        /// Handle of the window in front.
        /// </summary>
        int ForegroundWindow { get; set; }
    }

    /// <summary>
    /// A phone whose processes and tasks are held in memory.
    /// </summary>
    public class MemoryDevice : IDevice
    {
        private readonly List<ProcessInfo> mProcesses = new List<ProcessInfo>();
        private readonly List<TaskInfo> mTasks = new List<TaskInfo>();

        public List<ProcessInfo> Processes { get { return mProcesses; } }
        public List<TaskInfo> Tasks { get { return mTasks; } }
        public int ForegroundWindow { get; set; }
    }

    public interface IProcessProvider
    {
        List<ProcessInfo> GetProcessList();
        void KillProcess(int pid);
        List<TaskInfo> GetTaskList();
        void KillTask(int hwnd);
        void KillAllTask();
        void DisplayTask(int hwnd);
    }

    /// <summary>
    /// Lists and ends the processes and tasks of a phone.
    /// </summary>
    public class ProcessProvider : IProcessProvider
    {
        private readonly IDevice mDevice;

        public ProcessProvider(IDevice device)
        {
            if (device == null)
                throw new ArgumentNullException("device");
            mDevice = device;
        }

        public List<ProcessInfo> GetProcessList()
        {
            return new List<ProcessInfo>(mDevice.Processes);
        }

        public void KillProcess(int pid)
        {
            if (mDevice.Processes.RemoveAll(p => p.PID == pid) == 0)
                throw new ArgumentException("No process with PID " + pid);
        }

        public List<TaskInfo> GetTaskList()
        {
            return new List<TaskInfo>(mDevice.Tasks);
        }

        public void KillTask(int hwnd)
        {
            mDevice.Tasks.Remove(FindTask(hwnd));
        }

        public void KillAllTask()
        {
            mDevice.Tasks.Clear();
        }

        public void DisplayTask(int hwnd)
        {
            mDevice.ForegroundWindow = FindTask(hwnd).HWND;
        }

        private TaskInfo FindTask(int hwnd)
        {
            TaskInfo task = mDevice.Tasks.Find(t => t.HWND == hwnd);
            if (task == null)
                throw new ArgumentException("No task with window handle " + hwnd);
            return task;
        }
    }
}
