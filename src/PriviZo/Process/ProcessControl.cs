/*
 * Shows a device's processes and tasks in two switchable lists and lets the user refresh them, end
 * one or all of them, or show a selected task on the device. The constructor loads the XAML layout
 * and builds a table of process descriptions. It also creates six commands and wires them to
 * toolbar buttons, context menus and the Delete key. No device data is read until the
 * DeviceService setter finds a current device; InitData then runs once, creating the provider
 * through ProcessProviderFactory, binding two observable collections to the lists and filling
 * them. Every refresh and kill goes through that provider and copies its ProcessInfo and TaskInfo
 * results into ProcessItem and TaskItem rows, and exceptions inside the handlers are logged
 * through the optional log service instead of being rethrown.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Markup;

using S60Interface;
using WPFUILib;
using WPFUILib.Controls;
using Provider.UI;

namespace PriviZo.Process
{
    /// <summary>
    /// 任务Item对象
    /// </summary>
    public class TaskItem
    {
        /// <summary>
        /// Window handle of the task; KillTaskHandler and DisplayTaskHandler pass this value, not
        /// the PID, to the provider.
        /// </summary>
        public int HWND
        {
            get { return iHWND; }
            set { iHWND = value; }
        }

        public int PID
        {
            get { return iPID; }
            set { iPID = value; }
        }

        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }

        public string Path
        {
            get { return strPath; }
            set { strPath = value; }
        }

        #region 任务信息
        /// <summary>
        /// 任务句柄
        /// </summary>
        private int iHWND = 0;
        /// <summary>
        /// 进程PID
        /// </summary>
        private int iPID = 0;
        /// <summary>
        /// 进程名
        /// </summary>
        private string strName = string.Empty;
        /// <summary>
        /// 文件路径
        /// </summary>
        private string strPath = string.Empty;
        #endregion
    }

    /// <summary>
    /// Row of the process list, filled from a ProcessInfo by RefreshProcessHandler; its PID is the
    /// value KillProcessHandler hands to the provider.
    /// </summary>
    public class ProcessItem
    {
        public int PID
        {
            get { return iPID; }
            set { iPID = value; }
        }
        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }

        public string Path
        {
            get { return strPath; }
            set { strPath = value; }
        }

        /// <summary>
        /// Holds the description-table entry when the process name matches a key, otherwise the
        /// empty string it starts with.
        /// </summary>
        public string Describe
        {
            get { return strDescribe; }
            set { strDescribe = value; }
        }

        #region 进程信息
        /// <summary>
        /// 进程PID
        /// </summary>
        private int iPID = 0;
        /// <summary>
        /// 文件名
        /// </summary>
        private string strName = string.Empty;
        /// <summary>
        /// 文件路径
        /// </summary>
        private string strPath = string.Empty;
        /// <summary>
        /// 文件描述
        /// </summary>
        private string strDescribe = string.Empty;
        #endregion
    }

    public class ProcessProviderFactory
    {
        /// <summary>
        /// Each call returns a new S60Interface.ProcessProvider bound to the given device; InitData
        /// calls it at most once, so the control keeps a single provider.
        /// </summary>
        public static IProcessProvider ProcessProvider(IDevice Device)
        {
            return new S60Interface.ProcessProvider(Device);
        }
    }

    public partial class ProcessControl : UserControl
    {
        private WPFBaseForm _OwnerForm;

        #region 界面控件
        /// <summary>
        /// These fields are assigned by InitializeComponent from the named elements of
        /// ProcessControl.xaml; FindName returns null for a name the layout lacks, and the first
        /// use of such a field would then throw.
        /// </summary>
        internal TextBlock lblProcessHeader;
        internal StackPanel tlbTask;
        internal RichCommandButton btnKillTask;
        internal RichCommandButton btnRefreshTask;
        internal RichCommandButton btnDisplayTask;
        internal RichCommandButton btnKillAllTask;
        internal StackPanel tlbProcess;
        internal RichCommandButton btnKillProcess;
        internal RichCommandButton btnRefreshProcess;
        /// <summary>
        /// The Tag of the item selected in this tree decides which of the task and process views is
        /// visible.
        /// </summary>
        internal WPFTreeView tvwGroupList;
        /// <summary>
        /// Bound to mlstProcess in InitData; its SelectedItem is the process the kill command acts
        /// on.
        /// </summary>
        internal ListView lstProcess;
        internal GridViewColumn clhProName;
        internal GridViewColumn clhProPath;
        internal GridViewColumn clhProDesc;
        /// <summary>
        /// Bound to mlstTask in InitData; its SelectedItem is the task the kill and display
        /// commands act on.
        /// </summary>
        internal ListView lstTask;
        internal GridViewColumn clhTskName;
        internal GridViewColumn clhTskPath;
        #endregion

        #region 宿主服务
        /// <summary>
        /// 宿主程序
        /// </summary>
        private IApplication mApplication;
        /// <summary>
        /// 语言服务
        /// </summary>
        private ILanguageService mLanguageService;
        /// <summary>
        /// 日志服务
        /// </summary>
        private ILogService mLogService;
        /// <summary>
        /// 设备服务
        /// </summary>
        private IDeviceService _DeviceService;
        /// <summary>
        /// 当前设备
        /// </summary>
        private IDevice mDevice;
        #endregion

        /// <summary>
        /// 进程ProcessProvider
        /// </summary>
        private IProcessProvider mProcessProvider;

        /// <summary>
        /// 进程信息列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ProcessItem> mlstProcess;
        /// <summary>
        /// 任务信息列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TaskItem> mlstTask;
        /// <summary>
        /// 进程描述表
        /// </summary>
        private System.Collections.Hashtable mlstProcessDescribe;

        /// <summary>
        /// 判断是否初始化数据
        /// </summary>
        private bool mIsInitData;

        #region 关于进程右键菜单对象
        /// <summary>
        /// 进程右键菜单对象
        /// </summary>
        private System.Windows.Controls.ContextMenu mProcessContextMenu;
        /// <summary>
        /// 右键刷新进程菜单
        /// </summary>
        private MenuItem mniRefreshProcess;
        /// <summary>
        /// 右键结束进程菜单
        /// </summary>
        private MenuItem mniKillProcess;
        #endregion

        #region 任务右键菜单对象
        /// <summary>
        /// 任务右键菜单对象
        /// </summary>
        private System.Windows.Controls.ContextMenu mTaskContextMenu;
        /// <summary>
        /// 右键刷新任务菜单
        /// </summary>
        private MenuItem mniRefreshTask;
        /// <summary>
        /// 右键结束任务菜单
        /// </summary>
        private MenuItem mniKillTask;
        /// <summary>
        /// 右键结束所有任务菜单
        /// </summary>
        private MenuItem mniKillAllTask;
        /// <summary>
        /// 右键显示任务列表菜单
        /// </summary>
        private MenuItem mniDisplayTask;
        #endregion

        #region 关于命令对象
        /// <summary>
        /// 刷新进程命令对象
        /// </summary>
        private DefaultCommand RefreshProcessCommand;

        /// <summary>
        /// 刷新任务命令对象
        /// </summary>
        private DefaultCommand RefreshTaskCommand;

        /// <summary>
        /// 显示任务命令对象
        /// </summary>
        private DefaultCommand DisplayTaskCommand;

        /// <summary>
        /// 结束进程命令对象
        /// </summary>
        private DefaultCommand KillProcessCommand;

        /// <summary>
        /// 结束任务命令对象
        /// </summary>
        private DefaultCommand KillTaskCommand;

        /// <summary>
        /// 结束所有任务命令对象
        /// </summary>
        private DefaultCommand KillAllTaskCommand;
        #endregion

        protected WPFBaseForm OwnerForm
        {
            get { return _OwnerForm; }
        }

        /// <summary>
        /// 宿主程序
        /// </summary>
        public IApplication Application
        {
            get { return mApplication; }
            set { mApplication = value; }
        }

        /// <summary>
        /// 语言服务
        /// </summary>
        public ILanguageService LanguageService
        {
            get { return mLanguageService; }
            set { mLanguageService = value; }
        }

        /// <summary>
        /// 日志服务
        /// </summary>
        public ILogService LogService
        {
            get { return mLogService; }
            set { mLogService = value; }
        }

        /// <summary>
        /// 设备服务,设置后取得当前设备并初始化
        /// </summary>
        public IDeviceService DeviceService
        {
            get { return _DeviceService; }
            set
            {
                // Assigning the service reads its CurrentDevice at that moment; only a non-null
                // device starts initialisation.
                _DeviceService = value;
                mDevice = value == null ? null : value.CurrentDevice;
                // Because InitData runs only once, assigning another service or device later
                // changes mDevice but keeps the provider built for the first device, and assigning
                // null leaves the lists and provider untouched.
                if (mDevice != null)
                    InitialControl();
            }
        }

        /// <summary>
        /// 当前设备
        /// </summary>
        public IDevice Device
        {
            get { return mDevice; }
        }

        /// <summary>
        /// 初始化ProcessControl
        /// 替换原来的构造函数,属性设置完毕后再初始化
        /// </summary>
        private void InitialControl()
        {
            // Called only from the DeviceService setter after it has checked that mDevice is not
            // null, which ProcessProviderFactory receives.
            InitData();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProcessControl()
        {
            // With every service null, GetLanguageString returns its defaults and WriteMessage and
            // WriteException do nothing until the host assigns the properties.
            mApplication = null;
            mLanguageService = null;
            mLogService = null;
            _DeviceService = null;
            mDevice = null;

            mProcessProvider = null;

            mlstProcess = null;
            mlstTask = null;
            mlstProcessDescribe = null;

            // Stays false until InitData runs; the two refresh predicates return it, so refreshing
            // is unavailable before a device is set.
            mIsInitData = false;

            mProcessContextMenu = null;
            mniRefreshProcess = null;
            mniKillProcess = null;

            mTaskContextMenu = null;
            mniRefreshTask = null;
            mniKillTask = null;
            mniKillAllTask = null;
            mniDisplayTask = null;

            RefreshProcessCommand = null;
            RefreshTaskCommand = null;
            DisplayTaskCommand = null;
            KillProcessCommand = null;
            KillTaskCommand = null;
            KillAllTaskCommand = null;

            // Must run before the wiring below, which dereferences the button and list fields it
            // assigns.
            InitializeComponent();

			try
			{
				// Maps a process file name to a description; RefreshProcessHandler looks up each
				// process name as an exact, case-sensitive key.
				mlstProcessDescribe = new Hashtable();
                // The constructor finishes before any property setter can run, so mLanguageService
                // is still null here and every entry takes its default text.
                mlstProcessDescribe.Add("nk.exe", GetLanguageString("PlugIn.Process.Process.NK","系统内核"));
                mlstProcessDescribe.Add("filesys.exe", GetLanguageString("PlugIn.Process.Process.FileSys","系统进程,ROM 文件系统,配合filesys.dll,注册表，文件系统和属性数据库"));
                mlstProcessDescribe.Add("shell32.exe", GetLanguageString("PlugIn.Process.Process.Shell32","系统进程，动态链接库函数启动器"));
                mlstProcessDescribe.Add("device.exe", GetLanguageString("PlugIn.Process.Process.Device","设备管理器，也是所有驱动程序所运行的进程"));
                mlstProcessDescribe.Add("cprog.exe", GetLanguageString("PlugIn.Process.Process.Cprog","电话程序"));
                mlstProcessDescribe.Add("rapiclnt", GetLanguageString("PlugIn.Process.Process.Rapiclnt","系统进程，同步管理类，同步后自动打开"));
                mlstProcessDescribe.Add("tmail.exe", GetLanguageString("PlugIn.Process.Process.Tmail","消息服务，管理短信、Email等消息"));
                mlstProcessDescribe.Add("poutlook.exe", GetLanguageString("PlugIn.Process.Process.Poutlook","短信，邮件，联系人等的启动项，预启动加速用的"));
                mlstProcessDescribe.Add("gwes.exe", GetLanguageString("PlugIn.Process.Process.Gwes","GUI支持，负责所有图形输出"));
                mlstProcessDescribe.Add("services.exe", GetLanguageString("PlugIn.Process.Process.Services","系统服务的宿主进程"));
                mlstProcessDescribe.Add("repllog.exe", GetLanguageString("PlugIn.Process.Process.Repllog","使用串口进行同步，ActiveSync时用到"));
                mlstProcessDescribe.Add("connmgr.exe", GetLanguageString("PlugIn.Process.Process.Connmgr","连接管理器，管理红外/蓝牙/无线/之类的"));
                mlstProcessDescribe.Add("stk.exe", GetLanguageString("PlugIn.Process.Process.Stk","SIM Toolkit，SIM卡应用相关的"));
                mlstProcessDescribe.Add("udp2tcp.exe", GetLanguageString("PlugIn.Process.Process.Udp2tcp","系统进程，用户数据服务协议"));
                mlstProcessDescribe.Add("rnaapp.exe", GetLanguageString("PlugIn.Process.Process.Rnaapp","系统进程，管理拨号"));
                mlstProcessDescribe.Add("ucweb.exe", GetLanguageString("PlugIn.Process.Process.Ucweb","UCWeb浏览器"));
                mlstProcessDescribe.Add("panda reader.exe", GetLanguageString("PlugIn.Process.Process.Panda","91熊猫看书"));
			}
			catch (Exception exp)
			{
                // Hashtable.Add throws on a repeated key, leaving the entries added before it in
                // place; no log service can be set yet, so these two calls write nothing.
                WriteMessage("ProcessControl(ProcessControl):" + exp.Message);
                WriteException(exp);
			}

            //异步命令实现
            RefreshProcessCommand = new DefaultCommand(RefreshProcessHandler, CanExecutedRefreshProcess);
            // Each command pairs a handler with a predicate: the refresh predicates return
            // mIsInitData, the kill and display predicates check the current selection, and
            // kill-all checks that the task list has rows.
            RefreshTaskCommand = new DefaultCommand(RefreshTaskHandler, CanExecutedRefreshTask);
            DisplayTaskCommand = new DefaultCommand(DisplayTaskHandler, CanExecutedDisplayTask);
            KillProcessCommand = new DefaultCommand(KillProcessHandler, CanExecutedKillProcess);
            KillTaskCommand = new DefaultCommand(KillTaskHandler, CanExecutedKillTask);
            KillAllTaskCommand = new DefaultCommand(KillAllTaskHandler, CanExecutedKillAllTask);

            //把命令对象和UI相关联
            btnRefreshTask.OperateCommand = RefreshTaskCommand;
            // Buttons, menu items and key bindings hold the same command instances, so each route
            // reaches one handler and one predicate.
            btnDisplayTask.OperateCommand = DisplayTaskCommand;
            btnKillTask.OperateCommand = KillTaskCommand;
            btnKillAllTask.OperateCommand = KillAllTaskCommand;

            btnRefreshProcess.OperateCommand = RefreshProcessCommand;
            btnKillProcess.OperateCommand = KillProcessCommand;

            //将对象的Delete键绑定到相关命令上
            lstTask.InputBindings.Add(new KeyBinding(KillTaskCommand, Key.Delete, ModifierKeys.None));
            // Delete on a focused list runs the same kill command as the toolbar button for that
            // list.
            lstProcess.InputBindings.Add(new KeyBinding(KillProcessCommand, Key.Delete, ModifierKeys.None));

            //初始化右键菜单
            InitContextMenu();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Stops a second initialisation when the DeviceService setter runs again with a
            // device.
            if (mIsInitData)
                return;

            mProcessProvider = ProcessProviderFactory.ProcessProvider(mDevice);

            mlstTask = new System.Collections.ObjectModel.ObservableCollection<TaskItem>();
            mlstProcess = new System.Collections.ObjectModel.ObservableCollection<ProcessItem>();
            // Binding the observable collections lets Clear and Add in the refresh handlers update
            // the lists without rebinding ItemsSource.
            lstTask.ItemsSource = mlstTask;
            lstProcess.ItemsSource = mlstProcess;

            // Set before the first refresh so the refresh predicates already report true; the
            // refresh handlers themselves do not read this flag.
            mIsInitData = true;
            // Passing null works because neither refresh handler reads its CommandItem.
            RefreshTaskHandler(null);
            RefreshProcessHandler(null);
        }

        /// <summary>
        /// 载入界面
        /// </summary>
        private void InitializeComponent()
        {
            FrameworkElement root = (FrameworkElement)System.Windows.Application.LoadComponent(
                new Uri("/PriviZo.Process;component/Process/ProcessControl.xaml", UriKind.Relative));
            Content = root;

            lblProcessHeader = (TextBlock)root.FindName("lblProcessHeader");
            tlbTask = (StackPanel)root.FindName("tlbTask");
            btnKillTask = (RichCommandButton)root.FindName("btnKillTask");
            btnRefreshTask = (RichCommandButton)root.FindName("btnRefreshTask");
            btnDisplayTask = (RichCommandButton)root.FindName("btnDisplayTask");
            btnKillAllTask = (RichCommandButton)root.FindName("btnKillAllTask");
            tlbProcess = (StackPanel)root.FindName("tlbProcess");
            btnKillProcess = (RichCommandButton)root.FindName("btnKillProcess");
            btnRefreshProcess = (RichCommandButton)root.FindName("btnRefreshProcess");
            tvwGroupList = (WPFTreeView)root.FindName("tvwGroupList");
            lstProcess = (ListView)root.FindName("lstProcess");
            clhProName = (GridViewColumn)root.FindName("clhProName");
            clhProPath = (GridViewColumn)root.FindName("clhProPath");
            clhProDesc = (GridViewColumn)root.FindName("clhProDesc");
            lstTask = (ListView)root.FindName("lstTask");
            clhTskName = (GridViewColumn)root.FindName("clhTskName");
            clhTskPath = (GridViewColumn)root.FindName("clhTskPath");

            tvwGroupList.SelectedItemChanged += tvwGroupList_SelectedItemChanged;
        }

        /// <summary>
        /// 切换任务/进程分组
        /// </summary>
        private void tvwGroupList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem item = e.NewValue as TreeViewItem;
            if (item == null)
                return;

            // Tag is compared as an object, so only a string equal to "Task" selects the task
            // view; any other tag, null included, shows the process view.
            bool isTask = "Task".Equals(item.Tag);
            // Example: Tag "Task" makes tlbTask and lstTask visible and collapses tlbProcess and
            // lstProcess; any other tag does the reverse.
            Visibility taskVisibility = isTask ? Visibility.Visible : Visibility.Collapsed;
            Visibility processVisibility = isTask ? Visibility.Collapsed : Visibility.Visible;
            tlbTask.Visibility = taskVisibility;
            lstTask.Visibility = taskVisibility;
            tlbProcess.Visibility = processVisibility;
            lstProcess.Visibility = processVisibility;

            // The header follows the same choice, localised only when a language service is
            // present at the time of the switch.
            lblProcessHeader.Text = isTask
                ? GetLanguageString("PlugIn.Process.Header.Task", "任务")
                : GetLanguageString("PlugIn.Process.Header.Process", "进程");
        }

        /// <summary>
        /// 初始化右键菜单
        /// </summary>
        private void InitContextMenu()
        {
            // Runs from the constructor, before a language service can be assigned, so every menu
            // header takes its default text.
            mniRefreshProcess = CreateMenuItem("PlugIn.Process.Menu.RefreshProcess", "刷新进程", RefreshProcessCommand);
            mniKillProcess = CreateMenuItem("PlugIn.Process.Menu.KillProcess", "结束进程", KillProcessCommand);
            mProcessContextMenu = new System.Windows.Controls.ContextMenu();
            mProcessContextMenu.Items.Add(mniRefreshProcess);
            mProcessContextMenu.Items.Add(mniKillProcess);
            // Each list gets its own menu holding only the commands that act on that list.
            lstProcess.ContextMenu = mProcessContextMenu;

            mniRefreshTask = CreateMenuItem("PlugIn.Process.Menu.RefreshTask", "刷新任务", RefreshTaskCommand);
            mniKillTask = CreateMenuItem("PlugIn.Process.Menu.KillTask", "结束任务", KillTaskCommand);
            mniKillAllTask = CreateMenuItem("PlugIn.Process.Menu.KillAllTask", "结束所有任务", KillAllTaskCommand);
            mniDisplayTask = CreateMenuItem("PlugIn.Process.Menu.DisplayTask", "显示任务", DisplayTaskCommand);
            mTaskContextMenu = new System.Windows.Controls.ContextMenu();
            mTaskContextMenu.Items.Add(mniRefreshTask);
            mTaskContextMenu.Items.Add(mniKillTask);
            mTaskContextMenu.Items.Add(mniKillAllTask);
            mTaskContextMenu.Items.Add(mniDisplayTask);
            lstTask.ContextMenu = mTaskContextMenu;
        }

        /// <summary>
        /// 创建绑定命令的菜单项
        /// </summary>
        private MenuItem CreateMenuItem(string key, string defaultText, DefaultCommand command)
        {
            MenuItem item = new MenuItem();
            // The header is resolved once here; a language service assigned later does not change
            // it.
            item.Header = GetLanguageString(key, defaultText);
            item.Command = command;
            return item;
        }

        #region 进程命令
        /// <summary>
        /// 刷新进程
        /// </summary>
        private void RefreshProcessHandler(CommandItem item)
        {
            try
            {
                // Clearing first means an exception while reading the provider leaves only the
                // rows copied before it.
                mlstProcess.Clear();
                foreach (ProcessInfo info in mProcessProvider.GetProcessList())
                {
                    ProcessItem process = new ProcessItem();
                    process.PID = info.PID;
                    process.Name = info.Name;
                    process.Path = info.Path;
                    // Lookup is by exact name: a process named device.exe gets that table entry,
                    // while DEVICE.EXE or a name with no entry keeps Describe empty.
                    if (mlstProcessDescribe.ContainsKey(info.Name))
                        process.Describe = (string)mlstProcessDescribe[info.Name];
                    mlstProcess.Add(process);
                }
            }
            catch (Exception exp)
            {
                WriteMessage("ProcessControl(RefreshProcessHandler):" + exp.Message);
                WriteException(exp);
            }
        }

        private bool CanExecutedRefreshProcess(CommandItem item)
        {
            // Refreshing needs the provider and collections that InitData creates.
            return mIsInitData;
        }

        /// <summary>
        /// 结束选中的进程
        /// </summary>
        private void KillProcessHandler(CommandItem item)
        {
            try
            {
                // The selection is read when the command runs; with no selection the cast yields
                // null, reading PID throws, and the catch below logs it.
                mProcessProvider.KillProcess(((ProcessItem)lstProcess.SelectedItem).PID);
            }
            catch (Exception exp)
            {
                WriteMessage("ProcessControl(KillProcessHandler):" + exp.Message);
                WriteException(exp);
            }
            // The refresh runs whether or not the kill threw, so the list is reread from the
            // device either way.
            RefreshProcessHandler(item);
        }

        private bool CanExecutedKillProcess(CommandItem item)
        {
            // A selected row is required, so the button, menu item and Delete key share this
            // selection rule.
            return lstProcess.SelectedItem != null;
        }
        #endregion

        #region 任务命令
        /// <summary>
        /// 刷新任务
        /// </summary>
        private void RefreshTaskHandler(CommandItem item)
        {
            try
            {
                // As in the process refresh, an exception midway leaves only the rows copied so
                // far.
                mlstTask.Clear();
                foreach (TaskInfo info in mProcessProvider.GetTaskList())
                {
                    TaskItem task = new TaskItem();
                    task.HWND = info.HWND;
                    task.PID = info.PID;
                    task.Name = info.Name;
                    task.Path = info.Path;
                    mlstTask.Add(task);
                }
            }
            catch (Exception exp)
            {
                WriteMessage("ProcessControl(RefreshTaskHandler):" + exp.Message);
                WriteException(exp);
            }
        }

        private bool CanExecutedRefreshTask(CommandItem item)
        {
            return mIsInitData;
        }

        /// <summary>
        /// 结束选中的任务
        /// </summary>
        private void KillTaskHandler(CommandItem item)
        {
            try
            {
                // Tasks are ended by window handle, not by process id.
                mProcessProvider.KillTask(((TaskItem)lstTask.SelectedItem).HWND);
            }
            catch (Exception exp)
            {
                WriteMessage("ProcessControl(KillTaskHandler):" + exp.Message);
                WriteException(exp);
            }
            // Reread whether or not the kill succeeded, so an ended task disappears and a
            // surviving one stays.
            RefreshTaskHandler(item);
        }

        private bool CanExecutedKillTask(CommandItem item)
        {
            return lstTask.SelectedItem != null;
        }

        /// <summary>
        /// 结束所有任务
        /// </summary>
        private void KillAllTaskHandler(CommandItem item)
        {
            try
            {
                // No rows are passed; the provider alone decides which tasks end, and the list is
                // reread afterwards.
                mProcessProvider.KillAllTask();
            }
            catch (Exception exp)
            {
                WriteMessage("ProcessControl(KillAllTaskHandler):" + exp.Message);
                WriteException(exp);
            }
            RefreshTaskHandler(item);
        }

        private bool CanExecutedKillAllTask(CommandItem item)
        {
            // mlstTask is null until InitData runs, so the null check keeps this predicate from
            // throwing before a device is set; an empty list also disables the command.
            return mlstTask != null && mlstTask.Count > 0;
        }

        /// <summary>
        /// 在设备上显示选中的任务
        /// </summary>
        private void DisplayTaskHandler(CommandItem item)
        {
            try
            {
                // Unlike the kill handlers, no refresh follows, so the task list keeps its rows
                // and selection.
                mProcessProvider.DisplayTask(((TaskItem)lstTask.SelectedItem).HWND);
            }
            catch (Exception exp)
            {
                WriteMessage("ProcessControl(DisplayTaskHandler):" + exp.Message);
                WriteException(exp);
            }
        }

        private bool CanExecutedDisplayTask(CommandItem item)
        {
            return lstTask.SelectedItem != null;
        }
        #endregion

        #region 语言与日志
        /// <summary>
        /// 取得语言字符串,没有语言服务时返回默认值
        /// </summary>
        private string GetLanguageString(string key, string defaultValue)
        {
            // Without a language service the built-in default is returned; otherwise the service
            // receives the same default to use for a missing key.
            if (mLanguageService == null)
                return defaultValue;
            return mLanguageService.GetLanguageString(key, defaultValue);
        }

        /// <summary>
        /// 写日志信息
        /// </summary>
        private void WriteMessage(string message)
        {
            // Without a log service the message is dropped.
            if (mLogService != null)
                mLogService.WriteMessage(message);
        }

        /// <summary>
        /// 写异常日志
        /// </summary>
        private void WriteException(Exception exp)
        {
            // Without a log service the exception is dropped; the handlers call this after
            // WriteMessage so both the context text and the exception reach the log.
            if (mLogService != null)
                mLogService.WriteException(exp);
        }
        #endregion
    }
}
