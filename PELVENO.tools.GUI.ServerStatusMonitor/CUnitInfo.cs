/*
 * Tracks one unit that is served by a main (A) and a backup (B) controller, each reached over FTP.
 * UpdateUnitState downloads the state file from both controllers into per-unit cache files.
 * ReadMpuStatus then parses the first line of each file into state, error and mode integers, which
 * the Get methods turn into localized resource strings. SwOverUnit takes those cached lines, puts
 * a new character at position 3 and writes the results to temp files. It uploads the temp files to
 * the controllers and then deletes them. procFlag is raised during both operations, and
 * UpdateUnitState returns at once while it is set.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using CALRIVEX.Lib.WriteLog;
using PELVENO.tools.Lib.FtpClient;

namespace PELVENO.tools.GUI.ServerStatusMonitor
{
    public class CUnitInfo
    {
        /// <summary>
        /// Folder under Application.StartupPath that holds every cache and temp file built in the
        /// constructor.
        /// </summary>
        private const string CACHE_PATH = "cache";

        /// <summary>
        /// Remote file name used on both controllers, as the download source and as the upload
        /// target.
        /// </summary>
        private const string _stateIniFile = "mpustate.ini";
        private const string _ftpuserid = "admin";
        private const string _ftppasswd = "<ftp-password>";

        /// <summary>
        /// Set to true for the whole of SwOverUnit and UpdateUnitState; only UpdateUnitState checks
        /// it and skips its work when it is set.
        /// </summary>
        private bool procFlag;
        private ClsOutputLog m_log;

        /// <summary>
        /// Downloaded copies of each controller's state file. SwOverUnit reads these again, so they
        /// must come from an earlier UpdateUnitState.
        /// </summary>
        private string _mainStatFile;
        private string _backupStatFile;
        /// <summary>
        /// Rewritten state lines waiting for upload; SwOverUnit deletes them before and after each
        /// run.
        /// </summary>
        private string _mainStatTemp;
        private string _backupStatTemp;

        public int _unitId { get; set; }
        public string _unitName { get; set; }
        public string _mainIPA { get; set; }
        public string _backupIPA { get; set; }
        /// <summary>
        /// State codes from ReadMpuStatus: 0 for letter A, 1 for S, 2 for B, and -1 when unknown or
        /// not yet read.
        /// </summary>
        public int _mainState { get; set; }
        public int _backupState { get; set; }
        public int _mainMode { get; set; }
        public int _backupMode { get; set; }
        /// <summary>
        /// -1 after a failed FTP transfer, 0 after a successful one; otherwise the digit at
        /// position 1 of the state line. A value of 3 makes the Get*State methods show the startup
        /// text.
        /// </summary>
        public int _mainErrState { get; set; }
        public int _backupErrState { get; set; }

        public CUnitInfo(int id, string unitname, string mainIPA, string backupIPA)
        {
            this._unitId = id;
            this._unitName = unitname;
            this._mainIPA = mainIPA;
            this._backupIPA = backupIPA;

            procFlag = false;
            // Starting at -1 makes GetMainState, GetBackupState and GetOpeMode return "" until the
            // first good read.
            this._mainState = this._backupState = -1;
            this._mainMode = this._backupMode = -1;
            this._mainErrState = this._backupErrState = 0;


            // D2 pads the id to two digits, so id 7 gives cache\07A-mpustate.ini and
            // cache\07B-mpustate.tmp; ids of 100 or more give three digits.
            string strFileDir = Application.StartupPath + "\\" + CACHE_PATH +"\\";
            this._mainStatFile = strFileDir + string.Format("{0:D2}{1}-mpustate.ini", this._unitId, "A");
            this._backupStatFile = strFileDir + String.Format("{0:D2}{1}-mpustate.ini", this._unitId, "B");
            this._mainStatTemp = strFileDir + string.Format("{0:D2}{1}-mpustate.tmp", this._unitId, "A");
            this._backupStatTemp = strFileDir + String.Format("{0:D2}{1}-mpustate.tmp", this._unitId, "B");

            this.m_log = new ClsOutputLog();

        }

        public string GetUnitId()
        {
            return this._unitId.ToString();
        }

        /// <summary>
        /// An error digit of 3 takes priority over the state code. Otherwise state -1, or any value
        /// other than 0–2, yields "".
        /// </summary>
        public string GetMainState()
        {
            if (this._mainErrState == 3)                            // on booting
            {
                return Properties.Message.status_startup_string;
            }
            else
                return createStateString(this._mainState);
            
        }

        public string GetBackupState()
        {
            if (this._backupErrState == 3)                     // on booting
            {
                return Properties.Message.status_startup_string;
            }
            else
                return createStateString(this._backupState);
        }

        /// <summary>
        /// Uses the main controller's mode unless main is not active (state not 0) and backup is
        /// active (state 0). For example, main 1 with backup 0 reads _backupMode. A mode other than
        /// 0 or 1 gives "".
        /// </summary>
        public string GetOpeMode()
        {
            if (this._mainState == 0 || this._backupState != 0)
            {
                switch (this._mainMode)
                {
                    case 0:
                        return Properties.Message.mode_manual_string;
                    case 1:
                        return Properties.Message.mode_auto_string;
                }
            }
            else
            {
                switch (this._backupMode)
                {
                    case 0:
                        return Properties.Message.mode_manual_string;
                    case 1:
                        return Properties.Message.mode_auto_string;
                }
            }
            return "";
        }

        public int GetMainErrState()
        {
            return this._mainErrState;
        }

        public int GetBackupErrState()
        {
            return this._backupErrState;
        }

        /// <summary>
        /// newStateA and newStateB are written at position 3 of each side's cached line. Each side
        /// is handled on its own, so one can succeed while the other fails. errMessage collects
        /// msg_0002 for main and msg_0003 for backup, and the method returns true only when neither
        /// error state is negative.
        /// </summary>
        public bool SwOverUnit(string newStateA, string newStateB, out string errMessage)
        {
            m_log.OutputLog("[CunitInfo]SwOverUnit", LogLevel.FUNCTION);

            string strRet = "";
            this.procFlag = true;

            // Clears temps from an earlier run, so a side that UpdateNextStatus skips is not
            // uploaded with a stale file. Exceptions are swallowed.
            try
            {
                File.Delete(_mainStatTemp);
                File.Delete(_backupStatTemp);
            }
            catch (Exception)
            {
            }
            // A temp file is created only for a side whose error state is not negative and whose
            // cached line has at least 4 characters. A missing temp below therefore counts as a
            // failure for that side. An exception from reading a cache file is not caught here and
            // leaves this method.
            this.UpdateNextStatus(newStateA, newStateB);

            if (File.Exists(_mainStatTemp))
            {
                FtpClientClass ftpClient = new FtpClientClass(this._mainIPA, _ftpuserid, _ftppasswd);
                bool ret = ftpClient.UploadFile(_mainStatTemp, _stateIniFile);
                if (!ret)
                {
                    // -1 is the failure mark that the final check reads, and it makes GetMainState
                    // fall back to the state code.
                    this._mainErrState = -1;
                    strRet += Properties.Message.msg_0002_string;
                    m_log.OutputLog("[CunitInfo]SwOverUnit upload error. id:" + this._unitId + " ipa:" + this._mainIPA, LogLevel.ERROR);
                    m_log.OutputLog("[CunitInfo]SwOverUnit upload error. :" + ftpClient.GetLastStatusDescription(), LogLevel.ERROR);
                }
                else
                {
                    this._mainErrState = 0;
                    m_log.OutputLog("[CunitInfo]SwOverUnit upload success. id:" + this._unitId + " ipa:" + this._mainIPA, LogLevel.FUNCTION);
                }
            }
            else
            {
                // No temp file means nothing was prepared for main, which is reported the same as
                // a failed upload.
                this._mainErrState = -1;
                strRet += Properties.Message.msg_0002_string;
            }

            if (File.Exists(_backupStatTemp))
            {
                FtpClientClass ftpClient = new FtpClientClass(this._backupIPA, _ftpuserid, _ftppasswd);
                bool ret = ftpClient.UploadFile(_backupStatTemp, _stateIniFile);
                if (!ret)
                {
                    this._backupErrState = -1;
                    // Puts a line break between main's message and this one when main has already
                    // failed.
                    if (this._mainErrState < 0)
                    {
                        strRet += "\n";
                    }
                    strRet += Properties.Message.msg_0003_string;
                    m_log.OutputLog("[CunitInfo]SwOverUnit upload error. id:" + this._unitId + " ipa:" + this._backupIPA, LogLevel.ERROR);
                    m_log.OutputLog("[CunitInfo]SwOverUnit upload error. :" + ftpClient.GetLastStatusDescription(), LogLevel.ERROR);
                }
                else
                {
                    this._backupErrState = 0;
                    m_log.OutputLog("[CunitInfo]SwOverUnit upload success. id:" + this._unitId + " ipa:" + this._backupIPA, LogLevel.FUNCTION);
                }
            }
            else
            {
                this._backupErrState = -1;
                strRet += Properties.Message.msg_0003_string;
                m_log.OutputLog("[CunitInfo]SwOverUnit upload error. id:" + this._unitId + " ipa:" + this._backupIPA, LogLevel.ERROR);
            }

            this.procFlag = false;

            // Temps are removed whatever the upload result, so they never outlive one call.
            try
            {
                File.Delete(_mainStatTemp);
                File.Delete(_backupStatTemp);
            }
            catch (Exception)
            {
            }

            // Success requires both error states to be non-negative.
            if (this._mainErrState < 0 || this._backupErrState < 0)
            {
                errMessage = strRet;
                return false;
            }
            errMessage = "";
            return true;
        }

        /// <summary>
        /// Each controller is downloaded independently and its error state is set to 0 or -1.
        /// ReadMpuStatus then parses only the sides whose error state is not negative. A side that
        /// failed keeps its previous state and mode values, and only its error state becomes -1.
        /// </summary>
        public void UpdateUnitState()
        {
            m_log.OutputLog("[CunitInfo]UpdateUnitState", LogLevel.FUNCTION);

            if (this.procFlag == true)
            {
                return;
            }
            this.procFlag = true;

            FtpClientClass ftpClient = new FtpClientClass(this._mainIPA, _ftpuserid, _ftppasswd);
            bool ret = ftpClient.DownloadFile(_stateIniFile, _mainStatFile);
            if (!ret)
            {
                this._mainErrState = -1;
                m_log.OutputLog("[CunitInfo]UpdateUnitState download error. id:" + this._unitId + " ipa:" + this._mainIPA, LogLevel.ERROR);
                m_log.OutputLog("[CunitInfo]UpdateUnitState download error. :" + ftpClient.GetLastStatusDescription(), LogLevel.ERROR);
            }
            else
            {
                this._mainErrState = 0;
                m_log.OutputLog("[CunitInfo]UpdateUnitState download success. id:" + this._unitId + " ipa:" + this._mainIPA, LogLevel.FUNCTION);
            }

            FtpClientClass ftpClient2 = new FtpClientClass(this._backupIPA, _ftpuserid, _ftppasswd);
            bool ret2 = ftpClient2.DownloadFile(_stateIniFile, _backupStatFile);
            if (!ret2)
            {
                this._backupErrState = -1;
                m_log.OutputLog("[CunitInfo]UpdateUnitState download error. id:" + this._unitId + " ipa:" + this._backupIPA, LogLevel.ERROR);
                m_log.OutputLog("[CunitInfo]UpdateUnitState download error. :" + ftpClient2.GetLastStatusDescription(), LogLevel.ERROR);
            }
            else
            {
                this._backupErrState = 0;
                m_log.OutputLog("[CunitInfo]UpdateUnitState download success. id:" + this._unitId + " ipa:" + this._backupIPA, LogLevel.FUNCTION);
            }

            // Must run after both downloads, because the error states set above decide which cache
            // files it parses.
            this.ReadMpuStatus();

            this.procFlag = false;
        }

        /// <summary>
        /// Maps 0, 1 and 2 to the active, standby and startup texts; -1 and every other value give
        /// "".
        /// </summary>
        private string createStateString(int unitState)
        {
            string strRet = "";
            switch (unitState)
            {
                case 0:
                    strRet = Properties.Message.status_active_string;
                    break;
                case 1:
                    strRet = Properties.Message.status_standby_string;
                    break;
                case 2:
                    strRet = Properties.Message.status_startup_string;
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// Returns only the first line. It returns null for a zero-byte file and "" for a file that
        /// starts with a line break. FileMode.Open throws if the file is missing.
        /// </summary>
        private string ReadMpuStatusFile(string statFilePath)
        {
            string strStatus;
            using (FileStream fs = new FileStream(statFilePath, FileMode.Open))
            {
                // Code page 932 must match the encoding the controllers write; WriteMpuStatusFile
                // writes it back the same way.
                using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.GetEncoding(932)))
                {
                    try
                    {
                        strStatus = sr.ReadLine();
                        if (strStatus != null)
                        {
                            Console.WriteLine(strStatus);
                        }
                    }
                    finally
                    {
                        sr.Close();
                        fs.Close();
                    }
                }
            }
            return strStatus;
        }

        /// <summary>
        /// FileMode.OpenOrCreate does not truncate, so an existing longer file would keep its tail.
        /// SwOverUnit deletes the temps first, so here each write starts on a new file. The method
        /// always returns true, and I/O exceptions pass to the caller.
        /// </summary>
        private bool WriteMpuStatusFile(string statFilePath, string strStatus)
        {
            using (FileStream fs = new FileStream(statFilePath, FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.GetEncoding(932)))
                {
                    try
                    {
                        sw.WriteLine(strStatus);
                    }
                    finally
                    {
                        sw.Close();
                        fs.Close();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each side is parsed in its own try block, so an error on main still lets backup be read.
        /// A null line from an empty file throws at the Length check and is only logged. A line
        /// shorter than 3 characters throws inside Substring after some fields may already have
        /// changed.
        /// </summary>
        private void ReadMpuStatus()
        {
            String strVal, strBuff1, strBuff2, strBuff3;

            m_log.OutputLog("[CunitInfo]ReadMpuStatus", LogLevel.FUNCTION);

            try
            {
                if (this._mainErrState >= 0)
                {
                    strVal = this.ReadMpuStatusFile(this._mainStatFile);
                    // An empty first line resets the state and mode to unknown and clears the
                    // error, so the Get methods return "".
                    if (strVal.Length == 0)
                    {
                        this._mainState = -1;
                        this._mainMode = -1;
                        this._mainErrState = 0;
                    }
                    else
                    {
                        // For example, "A01" gives state 0, error 0 and mode 1, which displays as
                        // active and auto. "B3x" gives state 2, error 3, then throws on 'x' while
                        // the mode is unchanged.
                        strBuff1 = strVal.Substring(0, 1);
                        switch (strBuff1)
                        {
                            case "A":
                                this._mainState = 0;
                                break;
                            case "S":
                                this._mainState = 1;
                                break;
                            case "B":
                                this._mainState = 2;
                                break;
                            default:
                                this._mainState = -1;
                                break;
                        }
                        strBuff3 = strVal.Substring(1, 1);
                        // Int32.Parse throws on a non-digit. The exception is caught below, and
                        // the state set above stays in place.
                        this._mainErrState = Int32.Parse(strBuff3);
                        strBuff2 = strVal.Substring(2, 1);
                        this._mainMode = Int32.Parse(strBuff2);
                    }
                    m_log.OutputLog("[CunitInfo]ReadMpuStatus id:" + this._unitId + " A: " + strVal, LogLevel.FUNCTION);
                }
            }
            catch (Exception ex)
            {
                m_log.OutputLog("[CunitInfo]ReadMpuStatus read state error. id:" + this._unitId + " ipa:" + this._mainIPA, LogLevel.ERROR);
                m_log.OutputLog("[CunitInfo]ReadMpuStatus exception :" + ex.Message, LogLevel.ERROR);
            }

            try
            {
                if (this._backupErrState >= 0)
                {
                    strVal = this.ReadMpuStatusFile(this._backupStatFile);
                    if (strVal.Length == 0)
                    {
                        this._backupState = -1;
                        this._backupMode = -1;
                        this._backupErrState = 0;
                    }
                    else
                    {
                        strBuff1 = strVal.Substring(0, 1);
                        switch (strBuff1)
                        {
                            case "A":
                                this._backupState = 0;
                                break;
                            case "S":
                                this._backupState = 1;
                                break;
                            case "B":
                                this._backupState = 2;
                                break;
                            default:
                                this._backupState = -1;
                                break;
                        }
                        strBuff3 = strVal.Substring(1, 1);
                        this._backupErrState = Int32.Parse(strBuff3);
                        strBuff2 = strVal.Substring(2, 1);
                        this._backupMode = Int32.Parse(strBuff2);
                    }
                    // strVal is logged only after a full parse or the empty-line reset; a thrown
                    // exception skips this line.
                    m_log.OutputLog("[CunitInfo]ReadMpuStatus id:" + this._unitId + " B: " + strVal, LogLevel.FUNCTION);
                }
            }
            catch (Exception ex)
            {
                m_log.OutputLog("[CunitInfo]ReadMpuStatus read state error. id:" + this._unitId + " ipa:" + this._backupIPA, LogLevel.ERROR);
                m_log.OutputLog("[CunitInfo]ReadMpuStatus exception :" + ex.Message, LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Works only from the cache files of the last UpdateUnitState and never contacts the
        /// controllers. The same state character is spliced into main and backup independently. A
        /// missing cache file makes ReadMpuStatusFile throw, and nothing here catches it.
        /// </summary>
        private void UpdateNextStatus(string newStateA, string newStateB)
        {
            m_log.OutputLog("[CunitInfo]UpdateNextStatus", LogLevel.FUNCTION);

            string strVal, strBuff1, strBuff2 ;
            if (this._mainErrState >= 0)
            {
                strVal = this.ReadMpuStatusFile(this._mainStatFile);
                // An empty file (null), or a line too short to hold char 3, gets no temp file.
                if (strVal != null && strVal.Length >= 4)
                {
                    // Layout of a state line: char 0 is the state letter, char 1 the error digit,
                    // char 2 the mode digit, and char 3 is dropped here and replaced by newStateA.
                    // For "A01xREST" with newStateA "S" the result is "A01SREST".
                    strBuff1 = strVal.Substring(0, 3);
                    strBuff2 = strVal.Substring(4);
                    m_log.OutputLog("[CunitInfo]UpdateNextStatus id:" + this._unitId + " old-A: " + strVal, LogLevel.FUNCTION);
                    strVal = strBuff1 + newStateA + strBuff2;
                    m_log.OutputLog("[CunitInfo]UpdateNextStatus id:" + this._unitId + " new-A: " + strVal, LogLevel.FUNCTION);
                    this.WriteMpuStatusFile(this._mainStatTemp, strVal);
                }
            }

            // Runs even when main was skipped, so the backup temp file can exist without a main
            // temp file.
            if (this._backupErrState >= 0)
            {
                strVal = this.ReadMpuStatusFile(this._backupStatFile);
                if (strVal != null && strVal.Length >= 4)
                {
                    strBuff1 = strVal.Substring(0, 3);
                    strBuff2 = strVal.Substring(4);
                    m_log.OutputLog("[CunitInfo]UpdateNextStatus id:" + this._unitId + " old-B: " + strVal, LogLevel.FUNCTION);
                    strVal = strBuff1 + newStateB + strBuff2;
                    m_log.OutputLog("[CunitInfo]UpdateNextStatus id:" + this._unitId + " new-B: " + strVal, LogLevel.FUNCTION);
                    this.WriteMpuStatusFile(this._backupStatTemp, strVal);
                }
            }
        }
    }
}
