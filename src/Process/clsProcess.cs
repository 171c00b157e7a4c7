/*
 * Wraps the handheld's device services behind one shared object, reached through Instance: Windows
 * CE keyboard and input-panel calls from Coredll.dll, settings from IniFileCF.clsInfoPar, barcode
 * scanning and sound, GPRS dialing, and web-service login and data transfer. Most methods catch
 * exceptions, log them through Log.Logger, and return a fallback (false, null, -1 or 0) instead of
 * throwing. putTable and getData log and then rethrow, so their callers must handle failures.
 */
using System;
using System.IO;
using System.Runtime.InteropServices; 

namespace Process
{
    public class clsProcess
    {
        /// <summary>
        /// Holds the directory part of the executing assembly's code base.
        /// </summary>
        private string sysPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
        public clsProcess()
        {
            try
            {
                barcode = string.Empty;
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
        }
        /// <summary>
        /// Instance creates the object on its first read and returns that same object after that.
        /// The constructor is public, so separate instances can still be made.
        /// </summary>
        private static clsProcess instance = null;
        public static clsProcess Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new clsProcess();
                }
                return instance;
            }
        }
        #region 透過鍵盤輸入
        [DllImport("Coredll.dll")]
        private static extern int SipShowIM(int flags);
        public void SendKeys(byte bVk)
        {
            try
            {
                // Flags of 0 send a key-down event for bVk, and flags of 2 (KEYEVENTF_KEYUP) the
                // key-up that releases it.
                keybd_event(bVk, 0, 0, 0);
                keybd_event(bVk, 0, 2, 0);
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
        }
        [DllImport("Coredll.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, Int32 dwFlags, Int32 dwExtraInfo);
        /// <summary>
        /// 13 is the virtual-key code of the Enter key.
        /// </summary>
        private const int vk_Return = 13;
        [DllImport("Coredll.dll")]
        private static extern short GetAsyncKeyState(int vKey);
        public short GetKeyState()
        {
            try
            {
                // Polls the Enter key (vk_Return). Returns 0 if the call throws.
                return GetAsyncKeyState(vk_Return);
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
            return 0;
        }
        public int ShowKeyboard()
        {
            try
            {
                // Passes SipShowIM's own return value through, and gives -1 only when the call
                // throws.
                return SipShowIM(1);
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
            return -1;
        }
        public int HideKeyboard()
        {
            try
            {
                return SipShowIM(0);
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
            return -1;
        }
        #endregion
        /// <summary>
        /// Reads the settings singleton on each access, so later changes to its values show up
        /// here.
        /// </summary>
        public string GetCompany
        {
            get { return IniFileCF.clsInfoPar.Instance.Company; }
        }
        public string GetTransMode
        {
            get { return IniFileCF.clsInfoPar.Instance.TransMode; }
        }
        #region 掃描功能
        private string barcode;
        private int iscancount;
        /// <summary>
        /// Plain stored counter; nothing shown in this class changes it.
        /// </summary>
        public int ScanCount
        {
            get
            {
                return iscancount;
            }
            set
            {
                iscancount = value;
            }
        }
        /// <summary>
        /// Write-only; the stored value is not read by ScanBarcode.
        /// </summary>
        public string BarCode
        {
            set { barcode = value; }
        }
        /// <summary>
        /// Delegates to the 1D barcode scanner. If doScan throws, the out value is set to null and
        /// the method returns false.
        /// </summary>
        public Boolean ScanBarcode(out string barcode)
        {
            try
            {
                return Barcode1D.clsBarcode.Instance.doScan(out barcode);
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
            barcode = null;
            return false;
        }
        #endregion

        #region GPRS
        public void GPRSOff()
        {
            // The result of HangupAll is not checked here.
            GPRS.classGPRS.HangupAll(); 
        }
        /// <summary>
        /// Hangs up every connection first and returns false at once if that fails. It then makes
        /// up to 5 attempts, and each one dials only if the SIM is ready and also registered. For
        /// example, if the SIM is unregistered on tries 1 and 2 and the dial succeeds on try 3, the
        /// loop stops there and returns true.
        /// </summary>
        public bool GPRSOn(out string msg)
        {
            bool flag = false;
            // msg keeps the text set by the last SIM check or dial, and stays empty when the
            // hangup fails.
            msg = "";
            if (GPRS.classGPRS.HangupAll())
            {
                for (int i = 0; i < 5; i++)
                {
                    if (GPRS.classGPRS.isSIMReady(out msg) && GPRS.classGPRS.isSIMReg(out msg))
                        flag = GPRS.classGPRS.Dial(out msg);
                    if (flag)
                        break;
                }
            }
            return flag;
        }
        public bool isConnect()
        {
            return GPRS.classGPRS.isConnect();
        }
        #endregion

        #region SOUND
        public void PlaySound()
        {
            try
            {
                Barcode1D.clsBarcode.Instance.PlaySound();
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
        }
        #endregion

        #region 帳號登入
        public string[] Logon(string userName, string userpassword)
        {
            try
            {
                // The URL is set again from the settings before every login, so a changed
                // WebServiceUrl is used on the next call.
                Service.clsWebService.Instance.SetUrl = IniFileCF.clsInfoPar.Instance.WebServiceUrl;
                // Returns LoginNew's string array unchanged, or null if any step throws.
                return Service.clsWebService.Instance.LoginNew(userName, userpassword);
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
            }
            return null;
        }
        #endregion

        #region put & get Data

        public string putTable(string cmdType, string cmdData)
        {
            try
            {
                #region web services
                return Service.clsWebService.Instance.putTable(cmdType, cmdData);
                #endregion
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
                // Rethrows after logging, so upload failures reach the caller.
                throw ex;
            }
        }

        public string getData(int curPg, out int result, out int totalPg, out int nextPg, out string tableName)
        {
            try
            {
                #region web services
                // The page number goes to the service, and the result code, page counts and table
                // name come back unchanged.
                return Service.clsWebService.Instance.getData(curPg, out result, out totalPg, out nextPg, out tableName);
                #endregion
            }
            catch (Exception ex)
            {
                Log.Logger.Instance.LogException(ex);
                throw ex;
            }
        }
        #endregion
    }
}
