/*
 * Shows a fixed-width window whose grid lists units and the states of their main and backup sides,
 * loaded from a pair of structure servers and kept current by two loops. On login,
 * initializeUnitList asks the primary server, falling back to the secondary, then createUnitList
 * parses the XML into unitInfoList and FillDGV copies it row by row into the grid. updtThreadStart
 * then runs two loops: a background thread (UpdateStatusLoop) that polls each unit's state and
 * hands the grid updates to the UI thread through BeginInvoke, and a UI timer that reloads the
 * unit list every few minutes. Any step that rebuilds unitInfoList or opens a modal dialog first
 * calls updtThreadStop, which halts the timer and joins the thread, and calls updtThreadStart
 * afterwards. bLoginFlag ties these together: while it is false, the server entries are rebuilt
 * from settings and a login dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Linq;
using System.Threading;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using PELVENO.tools.Lib.FtpClient;
using CALRIVEX.control.Lib.ASC970ServerInfo;
using CALRIVEX.Lib.WriteLog;

namespace PELVENO.tools.GUI.ServerStatusMonitor
{
    public class MainForm : Form
    {
        /// <summary>
        /// No colors are set on the default, startup, active and standby styles, so their cells
        /// fall back to the grid's own colors. Only the not-found and fatal styles set colors.
        /// </summary>
        private DataGridViewCellStyle defaultCellStyle;
        private DataGridViewCellStyle activeCellStyle;
        private DataGridViewCellStyle standbyCellStyle;
        private DataGridViewCellStyle startupCellStyle;
        private DataGridViewCellStyle notfoundCellStyle;
        private DataGridViewCellStyle fatalerrCellStyle;
        /// <summary>
        /// Holds the units from the last structure list, in XML order. Entry i is shown in grid row
        /// i, and getTargetUnitInfo depends on that match.
        /// </summary>
        private List <CUnitInfo>    unitInfoList;
        /// <summary>
        /// Set to true through setLogin after a structure list loads. While it is false,
        /// initializeUnitList rebuilds both server entries, and the start, setup and refresh paths
        /// show the login dialog.
        /// </summary>
        private bool                bLoginFlag;
        /// <summary>
        /// Stop signal for the status thread. updtThreadStop sets it, updtThreadStart clears it,
        /// and UpdateStatusLoop checks it after every 500 ms sleep and before each unit.
        /// </summary>
        private bool                bStateProcEnd;
        /// <summary>
        /// Null while no status thread runs. updtThreadStart creates a thread only when this is
        /// null, and updtThreadStop sets it back to null after the join.
        /// </summary>
        private Thread              updateStatusthread;
        /// <summary>
        /// Copied into both server entries whenever initializeUnitList builds them.
        /// </summary>
        private int                 m_userid;
        private int                 m_password;
        private ClsOutputLog        m_log;
        public  bool                bLoginCancel;
        /// <summary>
        /// Minutes between unit list reloads, read from settings in updtThreadStart.
        /// </summary>
        public  int                 m_upListInt;
        /// <summary>
        /// Status poll interval; UpdateStatusLoop counts it in 500 ms steps, so a value of N gives
        /// a poll every N+1 seconds.
        /// </summary>
        public  int                 m_upStateInt;
        public  XMLServerInfo       m_ServerInfoA;
        public XMLServerInfo        m_ServerInfoB;
        /// <summary>
        /// The primary is asked first. initializeUnitList swaps the two after the primary fails and
        /// the secondary answers.
        /// </summary>
        XMLServerInfo               m_PrimarySvr;
        XMLServerInfo               m_SecondarySvr;
        /// <summary>
        /// Stays null unless the language setting is English or Chinese. When set, it is also given
        /// to the status thread so that thread runs under the form's UI culture.
        /// </summary>
        private CultureInfo         currentCultureInfo;
        
        private IContainer components;
        private MenuStrip mainMenuStrip;
        private ToolStripMenuItem unitToolStripMenuItem;
        private ToolStripMenuItem menuUnitUpdtUnitList;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuUnitExit;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private StatusStrip mainStatusStrip;
        private Panel panel1;
        private DataGridView unitStatusGrid;
        private ToolStripMenuItem menuUnitSetup;
        private System.Windows.Forms.Timer timerUpdateUnitList;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem switchOverToolStripMenuItem;
        private System.Windows.Forms.Timer timerUpdateUnitState;


        /// <summary>
        /// Sets the window size and UI language before the designer code runs, then opens the setup
        /// dialog on a first run.
        /// </summary>
        public MainForm()
        {
            m_log = new ClsOutputLog();
            m_log.OutputLog("[CALL]MainForm", LogLevel.CALL);

            // The minimum and maximum widths equal the window width, so the user can change only
            // the height: from 100 up to the tallest window the system allows.
            this.Width = 455;
            this.MinimumSize = new System.Drawing.Size(this.Width, 100);
            this.MaximumSize = new System.Drawing.Size(this.Width,
                System.Windows.Forms.SystemInformation.MaxWindowTrackSize.Height);

            // 言語を設定する
            // ・Form初期化前に実施する。
            // ・パスワードパラメータが０固定の為、それ以外で判定する。
            String lang = Properties.Settings.Default.Language;
            String ipaddr = Properties.Settings.Default.MainIPA;

            if (ipaddr == null || ipaddr == "0.0.0.0")
            {
                if (Thread.CurrentThread.CurrentUICulture.ToString()  == "zh-CN")
                {
                    lang = PELVENO.tools.GUI.ServerStatusMonitor.Properties.zh_CN.Settings.Default.Language;
                }
            }

            // Any other language value leaves the thread's UI culture unchanged and
            // currentCultureInfo null.
            if (lang == "English")
            {
                currentCultureInfo = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = currentCultureInfo;
            }
            else if (lang == "Chinese")
            {
                currentCultureInfo = new CultureInfo("zh-CN");
                Thread.CurrentThread.CurrentUICulture = currentCultureInfo;
            }

            // デザイナーサポートに必要なメソッドです。
            InitializeComponent();

            // These fields are set after InitializeComponent. Nothing in it reads them, and the
            // timers it creates are not started until updtThreadStart.
            unitInfoList     = new List<CUnitInfo>();
            bStateProcEnd   = false;
            bLoginFlag      = false;
            updateStatusthread = null;
            
            // Shared style objects: every cell that uses one style refers to the same instance, so
            // changing a color here recolors all of those cells at once.
            defaultCellStyle = new DataGridViewCellStyle();
            startupCellStyle = new DataGridViewCellStyle();

            activeCellStyle  = new DataGridViewCellStyle();
            standbyCellStyle = new DataGridViewCellStyle();

            notfoundCellStyle = new DataGridViewCellStyle();
            notfoundCellStyle.BackColor           = Color.Yellow;
            notfoundCellStyle.SelectionBackColor  = Color.Orange;

            fatalerrCellStyle = new DataGridViewCellStyle();
            fatalerrCellStyle.BackColor          = Color.Red;
            fatalerrCellStyle.SelectionBackColor = Color.Red;

            // 値が規定値の場合は、IPアドレスの入力画面を表示する。
            if (ipaddr == null || ipaddr == "0.0.0.0")
            {
                // Opened modally inside the constructor, so the main window is not yet visible
                // while the address is entered.
                SetupForm setupform = new SetupForm(true);
                setupform.setParentForm(this);
                setupform.ShowDialog();
            }
        }

        // unitStatusGridの初期化
        private void InitializeDGV()
        {
            // Called once, from MainForm_Load. A second call would append five more columns and 64
            // more rows.
            m_log.OutputLog("[CALL]InitializeDGV", LogLevel.CALL);

            DataGridViewTextBoxColumn colmn1 = new DataGridViewTextBoxColumn();
            colmn1.HeaderText  = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.colmn1string;
            colmn1.Width       = 50;
            colmn1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colmn1.SortMode    = DataGridViewColumnSortMode.NotSortable;

            DataGridViewTextBoxColumn colmn2 = new DataGridViewTextBoxColumn();
            colmn2.HeaderText  = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.colmn2string;
            colmn2.Width       = 100;
            colmn2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            colmn2.SortMode    = DataGridViewColumnSortMode.NotSortable;

            DataGridViewTextBoxColumn colmn3 = new DataGridViewTextBoxColumn();
            colmn3.HeaderText  = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.colmn3string;
            colmn3.Width       = 100;
            colmn3.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colmn3.SortMode    = DataGridViewColumnSortMode.NotSortable;

            DataGridViewTextBoxColumn colmn4 = new DataGridViewTextBoxColumn();
            colmn4.HeaderText  = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.colmn4string;
            colmn4.Width       = 100;
            colmn4.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colmn4.SortMode    = DataGridViewColumnSortMode.NotSortable;

            DataGridViewTextBoxColumn colmn5 = new DataGridViewTextBoxColumn();
            colmn5.HeaderText  = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.colmn5string;
            colmn5.Width       = 80;
            colmn5.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colmn5.SortMode    = DataGridViewColumnSortMode.NotSortable;

            unitStatusGrid.Columns.Add(colmn1);
            unitStatusGrid.Columns.Add(colmn2);
            unitStatusGrid.Columns.Add(colmn3);
            unitStatusGrid.Columns.Add(colmn4);
            unitStatusGrid.Columns.Add(colmn5);

            unitStatusGrid.RowHeadersVisible = false;
            unitStatusGrid.AllowUserToResizeColumns  = false;
            unitStatusGrid.AllowUserToResizeRows     = false;
            unitStatusGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            unitStatusGrid.MultiSelect = false;

            // Rowを設定
            for(int i = 0; i < 64; i++)
            {
                // The grid keeps exactly 64 rows, because MainForm_Load turns off
                // AllowUserToAddRows before this runs. Units after the 64th are never shown.
                unitStatusGrid.Rows.Add();
            }
        }

        // unitStatusGridにデータをセット
        private void FillDGV()
        {
            // Rewrites every row from unitInfoList by index. For example, with 3 units, rows 0 to
            // 2 are filled and rows 3 to 63 are blanked. State cells go back to the default style;
            // their colors return only when UpdateGridData runs for that unit.
            m_log.OutputLog("[CALL]FillDGV", LogLevel.CALL);

            // 全てのRowに対して繰り返す
            for(int i = 0; i < unitStatusGrid.Rows.Count; i++)
            {
                // Rows past the end of the list get empty strings. getTargetUnitInfo and the
                // context menu treat these rows as having no unit.
                if(i < unitInfoList.Count)
                {
                    unitStatusGrid.Rows[i].Cells[0].Value = unitInfoList[i].GetUnitId();
                    unitStatusGrid.Rows[i].Cells[1].Value = unitInfoList[i]._unitName;
                    unitStatusGrid.Rows[i].Cells[1].ToolTipText = unitInfoList[i]._unitName;
                    unitStatusGrid.Rows[i].Cells[2].Value = unitInfoList[i].GetMainState();
                    unitStatusGrid.Rows[i].Cells[2].Style = defaultCellStyle;
                    unitStatusGrid.Rows[i].Cells[3].Value = unitInfoList[i].GetBackupState();
                    unitStatusGrid.Rows[i].Cells[3].Style = defaultCellStyle;
                    unitStatusGrid.Rows[i].Cells[4].Value = unitInfoList[i].GetOpeMode();
                }
                else
                {
                    unitStatusGrid.Rows[i].Cells[0].Value = "";
                    unitStatusGrid.Rows[i].Cells[1].Value = "";
                    unitStatusGrid.Rows[i].Cells[1].ToolTipText = "";
                    unitStatusGrid.Rows[i].Cells[2].Value = "";
                    unitStatusGrid.Rows[i].Cells[2].Style = defaultCellStyle;
                    unitStatusGrid.Rows[i].Cells[3].Value = "";
                    unitStatusGrid.Rows[i].Cells[3].Style = defaultCellStyle;
                    unitStatusGrid.Rows[i].Cells[4].Value = "";
                }
            }
        }

        // ログイン情報の設定
        public void setLoginInfo(int iUserid, int iPassword)
        {
            m_log.OutputLog("[CALL]setLoginInfo", LogLevel.CALL);
            // The values are only stored here. They take effect the next time initializeUnitList
            // builds the server entries, that is, while not logged in or when an entry is null.
            m_userid    = iUserid;
            m_password  = iPassword;
        }


        // ユニットリスト初期化
        public int initializeUnitList()
        {
            // Reloads the unit list from whichever server answers. Returns 0 when a list was
            // loaded, -1 when none was loaded, or the negative check code when both servers fail.
            m_log.OutputLog("[CALL]initializeUnitList", LogLevel.CALL);
            int     iResult = -1;

            // While not logged in, each call rebuilds both entries from settings. A new login
            // therefore always starts from the stored addresses, with A as primary.
            if ( m_ServerInfoA == null || bLoginFlag != true)
            {
                m_ServerInfoA = new XMLServerInfo();
                m_ServerInfoA.IpAddr     = Properties.Settings.Default.MainIPA;
                // Both servers are contacted on port 9090.
                m_ServerInfoA.PortNo     = 9090;
                m_ServerInfoA.UserID     = m_userid;
                m_ServerInfoA.Password   = m_password;
                m_ServerInfoA.makePathXMLFiles();

                m_PrimarySvr    = m_ServerInfoA;
                m_SecondarySvr  = m_ServerInfoB; 
            }

            if ( m_ServerInfoB == null || bLoginFlag != true)
            {
                m_ServerInfoB = new XMLServerInfo();
                m_ServerInfoB.IpAddr     = Properties.Settings.Default.BackupIPA;
                m_ServerInfoB.PortNo     = 9090;
                m_ServerInfoB.UserID     = m_userid;
                m_ServerInfoB.Password   = m_password;
                m_ServerInfoB.makePathXMLFiles();

                m_PrimarySvr    = m_ServerInfoA;
                m_SecondarySvr  = m_ServerInfoB; 
            }

            // isLatest results: negative means the server could not be checked, 0 means the list
            // must be fetched, and positive means the shown list is current.
            int iCheckResult = m_PrimarySvr.isLatest();
            if ( iCheckResult < 0)
            {
                m_log.OutputLog("[MainForm]initializeUnitList " 
                                + m_PrimarySvr.IpAddr + ": error.[" + iCheckResult + "]", LogLevel.ERROR);

                // Any non-negative answer from the secondary, including a positive one, leads to a
                // fetch from it.
                iCheckResult = m_SecondarySvr.isLatest();
                if ( iCheckResult < 0)
                {
                    m_log.OutputLog("[MainForm]initializeUnitList " 
                                + m_SecondarySvr.IpAddr + ": error.[" + iCheckResult + "]", LogLevel.ERROR);

                    // 両方のサーバーにいずれにもアクセスできない場合エラーを返す
                    updtThreadStop();

                    // Stopping first also halts the list timer, so this box does not reappear on
                    // every tick.
                    string strTitle   = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.title_0001_string;
                    string strMessage = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.msg_0008_string;

                    System.Windows.Forms.MessageBox.Show(
                        this,
                        strMessage,
                        strTitle,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return iCheckResult;
                }
                else
                {
                    m_log.OutputLog("[MainForm]initializeUnitList " 
                                + m_SecondarySvr.IpAddr + ": [LatestCheck.OLD] Update unit list.", LogLevel.INFO);

                    ResultData resultDat = m_SecondarySvr.getStructureList();
                    if ( resultDat.XmlData != null)
                    {
                        m_log.OutputLog("[MainForm]initializeUnitList "+m_SecondarySvr.IpAddr+": XML::"+resultDat.XmlData, LogLevel.INFO);
                        iResult = 0;

                        // The status thread enumerates unitInfoList, which createUnitList clears,
                        // so the thread is stopped around the rebuild. On the first login the flag
                        // is still false here, so no stop happens. setLogin(true) then makes the
                        // later test true, and that first load starts the thread and the timer.
                        if(bLoginFlag == true)  updtThreadStop();
                        createUnitList(resultDat.XmlData);
                        FillDGV();
                        setLogin(true);
                       if(bLoginFlag == true)  updtThreadStart();
                    }

                    // 使用中のサーバを入れ替える。
                    XMLServerInfo tmpServer = m_SecondarySvr;
                    m_SecondarySvr  = m_PrimarySvr;
                    m_PrimarySvr    = tmpServer;
                }
            }
            else if ( iCheckResult == 0)
            {
                // Same rebuild as the fallback branch, but from the primary, with no swap.
                m_log.OutputLog("[MainForm]initializeUnitList " + m_PrimarySvr.IpAddr + ": [LatestCheck.OLD] Update unit list.", LogLevel.INFO);

                ResultData resultDat = m_PrimarySvr.getStructureList();
                if ( resultDat.XmlData != null)
                {
                    m_log.OutputLog("[MainForm]initializeUnitList "+m_PrimarySvr.IpAddr+": XML::"+resultDat.XmlData, LogLevel.INFO);
                    iResult = 0;

                    // Stops the thread before the rebuild, for the same reason as the fallback
                    // branch above.
                    if(bLoginFlag == true)  updtThreadStop();
                    createUnitList(resultDat.XmlData);
                    FillDGV();
                    setLogin(true);
                    if(bLoginFlag == true)  updtThreadStart();
                }
            }
            else
            {
                // With a positive check result, the list and grid stay as they are, and the method
                // returns -1.
                m_log.OutputLog("[MainForm]initializeUnitList " + m_PrimarySvr.IpAddr + ": [LatestCheck.LAST]", LogLevel.CALL);
            }

            // timerUpdateUnitList_Tick and menuUnitUpdtUnitList_Click ignore this value.
            return iResult;
        }

        // ユニットリスト作成
        private void createUnitList(string strData)
        {
            // Replaces unitInfoList with the units described by the XML text.
            m_log.OutputLog("[CALL]createUnitList", LogLevel.CALL);

            // Parsing happens before Clear, so malformed XML throws while the old list is still
            // intact. The exception passes to the caller of initializeUnitList.
            XElement structList = XElement.Parse(strData);
            IEnumerable<XElement> structs = from n in structList.Descendants("Unit") select n;

            unitInfoList.Clear();

            foreach ( XElement xe in structs)
            {
                // Casting a missing attribute to int throws ArgumentNullException. Units added
                // before that point stay in the list, and the rest are dropped.
                int     iUnitid     = (int)   (xe.Attribute("UnitID"));
                String  strUnitName = (String)(xe.Attribute("UnitName"));
                String  strMainIPA  = (String)(xe.Attribute("mainIPA"));
                String  strBackupIPA= (String)(xe.Attribute("backupIPA"));
 
                m_log.OutputLog(" Unit id:"+iUnitid+" MIPA:"+strMainIPA+" BIPA:"+strBackupIPA, LogLevel.CALL);
 
                if (strBackupIPA != "0.0.0.0")
                {
                    CUnitInfo clsUnitInfo = new CUnitInfo(iUnitid, strUnitName, strMainIPA, strBackupIPA);
                    unitInfoList.Add(clsUnitInfo);
                }
             }

        }

        // ［バージョン情報]メニュー選択時
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Opens the about dialog modally; the status thread keeps running meanwhile.
            new AboutForm().ShowDialog();
        }

        // ［基本設定]メニュー選択時
        private void menuUnitSetup_Click(object sender, EventArgs e)
        {
            m_log.OutputLog("[CALL]menuUnitSetup_Click", LogLevel.CALL);
            // Stops both loops while setup is open. The restart below then re-reads the interval
            // settings.
            updtThreadStop();

            SetupForm setupform = new SetupForm(false);
            setupform.setParentForm(this);
            setupform.ShowDialog();

            // ログインしていなければ、再度、ログイン画面を表示する。
            if (bLoginFlag == false)
            {
                // Cleared before each login dialog, as in MainForm_Load, updtThreadStart and
                // menuUnitUpdtUnitList_Click.
                bLoginCancel = false;

                // This path does not call updtThreadStart itself.
                LoginForm loginform = new LoginForm();
                loginform.setParentForm(this);
                loginform.ShowDialog();
            }
            else
            {
                // ログイン中であればUnitListの更新/状態更新を再開する
                updtThreadStart();
            }
        }

        // ［終了］メニュー選択時
        private void menuUnitExit_Click(object sender, EventArgs e)
        {
            m_log.OutputLog("[CALL]menuUnitExit_Click", LogLevel.CALL);
            // Thanks to IsBackground, set in updtThreadStart, a running status thread does not
            // keep the process alive after this call.
            Application.Exit();
        }

        // Unitの状態取得ループ処理
        public void UpdateStatusLoop()
        {
            // Runs on updateStatusthread, polling every unit until bStateProcEnd is set.
            m_log.OutputLog("[CALL]UpdateStatusLoop", LogLevel.CALL); 
            m_log.OutputLog("[MainForm]UpdateStatusLoop interval:" + m_upStateInt, LogLevel.INFO);

            try
            {
                // The counter starts at 2N, so the first poll comes on the second pass, about 1 s
                // after start. After that it counts 0 to 2N+1, one step per 500 ms. For N = 5 that
                // is 12 passes, so a poll about every 6 s, plus the time the polls take.
                int iCounter = 2 * m_upStateInt;
                while (bStateProcEnd == false)
                {
                    Thread.Sleep(500);  // 500msスリープ
                    if (bStateProcEnd == true)
                    {
                        m_log.OutputLog("[MainForm]UpdateStatusLoop end.", LogLevel.INFO); 
                        return;
                    }

                    // 指定された間隔でUnitの情報を更新する。
                    if ( iCounter > 2 * m_upStateInt)
                    {
                        iCounter = 0;
                        foreach(CUnitInfo curInfo in unitInfoList)
                        {
                            // Checking between units limits how long updtThreadStop's Join waits:
                            // at most one UpdateUnitState call or one 500 ms sleep.
                            if (bStateProcEnd == true)  return;

                            curInfo.UpdateUnitState();
                            // The grid belongs to the UI thread. BeginInvoke does not wait for it,
                            // because updtThreadStop joins this thread from the UI thread.
                            BeginInvoke(new Action(() => UpdateGridData(curInfo)));
                        }

                        // 更新完了すると、なぜかセルの背景色が素になるため、NULLを入れて強制的に戻す。
                        BeginInvoke(new Action(() => unitStatusGrid.CurrentCell = null));
                    }
                    else
                    {
                        // 500msごとにインクリメント
                        iCounter++;
                    }
                }
            }

            catch (Exception e)
            {
                // Any exception ends the thread, but updateStatusthread stays non-null.
                // updtThreadStart then starts no new thread until updtThreadStop has joined this
                // one and cleared the field.
                m_log.OutputLog("[MainForm]UpdateStatusLoop exception :" + e.Message, LogLevel.ERROR);
            }
        }

        // UniｔのStatusが更新された場合の、DataGridの状態を更新する
        public void UpdateGridData(CUnitInfo clsUnit)
        {
            // Runs on the UI thread, queued by UpdateStatusLoop. It finds the unit's row by its id
            // text and updates only the first match.
            m_log.OutputLog("[CALL]UpdateGridData", LogLevel.CALL);

            foreach( DataGridViewRow curRow in unitStatusGrid.Rows)
            {
                if ((string)curRow.Cells[0].Value == clsUnit.GetUnitId())
                {
                    curRow.Cells[2].Value = clsUnit.GetMainState();

                    // Style rules: error state -1 shows an error mark; 0, 1 and 2 map state 0 to
                    // active, not-found and fatal; state 1 is always standby; error state 3 is
                    // startup. Any other value leaves the text and style as they were.
                    switch(clsUnit.GetMainErrState())
                    {
                        // The error text starts with a space before the message.
                        case -1:
                            curRow.Cells[2].ErrorText = " " + PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.msg_0001_string;
                            curRow.Cells[2].Style     = defaultCellStyle;
                            break;
                        case 0:
                        {
                            curRow.Cells[2].ErrorText = "";
                            // A _mainState other than 0 or 1 keeps the cell's previous style.
                            switch(clsUnit._mainState)
                            {
                                case 0 : curRow.Cells[2].Style = activeCellStyle;    break;
                                case 1 : curRow.Cells[2].Style = standbyCellStyle;   break;
                            }
                        }   break;
                        case 1:
                        {
                            curRow.Cells[2].ErrorText = "";
                            switch(clsUnit._mainState)
                            {
                                case 0 : curRow.Cells[2].Style = notfoundCellStyle;  break;
                                case 1 : curRow.Cells[2].Style = standbyCellStyle;   break;
                            }
                        }   break;
                        case 2:
                        {
                            curRow.Cells[2].ErrorText = "";
                            switch(clsUnit._mainState)
                            {
                                case 0 : curRow.Cells[2].Style = fatalerrCellStyle;  break;
                                case 1 : curRow.Cells[2].Style = standbyCellStyle;   break;
                            }
                        }   break;
                        // Startup style applies whatever the state value is.
                        case 3:
                            curRow.Cells[2].ErrorText = "";
                            curRow.Cells[2].Style     = startupCellStyle;
                            break;
                    }

                    curRow.Cells[3].Value = clsUnit.GetBackupState();

                    // The backup cell follows the same rules, using the backup error state and
                    // _backupState.
                    switch(clsUnit.GetBackupErrState())
                    {
                        case -1:
                            curRow.Cells[3].ErrorText = " " + PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message.msg_0001_string;
                            curRow.Cells[3].Style     = defaultCellStyle;
                        break;
                        case 0:
                        {
                            curRow.Cells[3].ErrorText = "";
                            switch(clsUnit._backupState)
                            {
                                case 0 : curRow.Cells[3].Style = activeCellStyle;    break;
                                case 1 : curRow.Cells[3].Style = standbyCellStyle;   break;
                            }
                        }   break;
                        case 1:
                        {
                            curRow.Cells[3].ErrorText = "";
                            switch(clsUnit._backupState)
                            {
                                case 0 : curRow.Cells[3].Style = notfoundCellStyle;  break;
                                case 1 : curRow.Cells[3].Style = standbyCellStyle;   break;
                            }
                        }   break;
                        case 2:
                        {
                            curRow.Cells[3].ErrorText = "";
                            switch(clsUnit._backupState)
                            {
                                case 0 : curRow.Cells[3].Style = fatalerrCellStyle;  break;
                                case 1 : curRow.Cells[3].Style = standbyCellStyle;   break;
                            }
                        }   break;
                        case 3:
                            curRow.Cells[3].ErrorText = "";
                            curRow.Cells[3].Style     = startupCellStyle;
                            break;
                    }
                    
                    curRow.Cells[4].Value = clsUnit.GetOpeMode();

                    // Only rows that have received a status update get this context menu.
                    curRow.ContextMenuStrip = contextMenuStrip1;

                    break;
                }
            }
        }

        // Form関係の処理
        // 表示完了
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // 初期状態でセルが選択されていた場合は、クリアを行う
            unitStatusGrid.CurrentCell = null;
        }

        // 終了処理
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the timer and the thread before the form goes away, so no further grid updates
            // are queued.
            m_log.OutputLog("[CALL]MainForm_FormClosed", LogLevel.CALL);
            updtThreadStop();
        }

        // Form読み込み完了
        private void MainForm_Load(object sender, EventArgs e)
        {
            m_log.OutputLog("[CALL]MainForm_Load", LogLevel.CALL);
            // These settings must come before InitializeDGV. With AllowUserToAddRows off, the 64
            // rows it adds are the only rows.
            unitStatusGrid.Dock                      = DockStyle.Fill; 
            unitStatusGrid.AllowUserToAddRows        = false;
            unitStatusGrid.ReadOnly                  = true;
            unitStatusGrid.MultiSelect               = false;
            unitStatusGrid.AllowUserToDeleteRows     = false;
            unitStatusGrid.AutoSizeRowsMode          = DataGridViewAutoSizeRowsMode.AllCells;
            unitStatusGrid.SelectionMode             = DataGridViewSelectionMode.FullRowSelect;

            // unitStatusGrid初期化
            InitializeDGV();

            // ログインしていなければ、ログイン画面を表示する。
            if (bLoginFlag == false)
            {
                // Closing the login dialog without logging in leaves the grid empty and both loops
                // stopped.
                bLoginCancel = false;

                LoginForm loginform = new LoginForm();
                loginform.setParentForm(this);
                loginform.ShowDialog();
            }
        }

        // 定期取得スレッド起動
        public void updtThreadStart()
        {
            // Reads the intervals, shows the login dialog if needed, and starts the status thread
            // and list timer only when logged in. A second call adds neither a thread nor a timer.
            try
            {
                m_log.OutputLog("[CALL]updtThreadStart", LogLevel.CALL);
                // int.Parse throws on text that is not a number. The catch below then logs it, and
                // nothing is started.
                m_upListInt  = int.Parse(Properties.Settings.Default.UpdateListInterval);
                m_upStateInt = int.Parse(Properties.Settings.Default.UpdateStateInterval);

                // ログインしていなければ、ログイン画面を表示する。
                if (bLoginFlag == false)
                {
                    // After the dialog closes, bLoginFlag is tested again, so the loops start only
                    // if the login set it.
                    bLoginCancel = false;

                    LoginForm loginform = new LoginForm();
                    loginform.setParentForm(this);
                    loginform.ShowDialog();
                }

                // ログインしていれば、テーブル更新処理を開始する。
                if (bLoginFlag)
                {
                    // Cleared before the null check, so after a stop and a start the new thread
                    // does not exit at once.
                    bStateProcEnd = false;
                    if ( updateStatusthread == null)
                    {
                        updateStatusthread = new Thread(new ThreadStart(UpdateStatusLoop));
                        // Mono's Application.Exit raises no FormClosed, so the thread must not keep the
                        // process alive after Unit > Exit.
                        updateStatusthread.IsBackground = true;
                        // When the language setting is neither English nor Chinese, the thread
                        // keeps its default culture.
                        if (currentCultureInfo != null)
                            updateStatusthread.CurrentUICulture = currentCultureInfo;
                        updateStatusthread.Start();
                    }

                    // A timer that is already running keeps its old interval.
                    if ( timerUpdateUnitList.Enabled != true)
                    {
                        // Converts minutes to milliseconds; for example, 5 gives 300000. A value
                        // of 0 or less makes Interval throw ArgumentOutOfRangeException. The catch
                        // below logs it, and by then the status thread is already running.
                        timerUpdateUnitList.Interval = 60 * 1000 * m_upListInt;
                        m_log.OutputLog("[MainForm]timerUpdateUnitList set interval:" + m_upListInt, LogLevel.INFO); 
                        timerUpdateUnitList.Enabled   = true;
                        timerUpdateUnitList.Start();
                        m_log.OutputLog("[MainForm]timerUpdateUnitList Start! " + m_upListInt, LogLevel.CALL); 
                    }
                }
            }
            catch (Exception e)
            {
                m_log.OutputLog("[MainForm]updtThreadStart exception :" + e.Message, LogLevel.ERROR);
            }
        }

        // 定期取得スレッド停止
        public void updtThreadStop()
        {
            try
            {
                // Safe to call when nothing runs: Stop on a stopped timer does nothing, and the
                // join is skipped while the field is null.
                m_log.OutputLog("[CALL]updtThreadStop", LogLevel.CALL);

                // タイマ停止
                timerUpdateUnitList.Stop(); 
                m_log.OutputLog("[MainForm]timerUpdateUnitList Stop!"  + m_upListInt, LogLevel.CALL); 
    
                //スレッドを終了させる
                bStateProcEnd = true;
                if (updateStatusthread != null)
                {
                    // Blocks the UI thread until the loop sees the flag, that is, up to one 500 ms
                    // sleep or the UpdateUnitState call in progress.
                    updateStatusthread.Join();
                    m_log.OutputLog("[MainForm]updtThreadStop join.", LogLevel.INFO);
                    updateStatusthread = null;
                }
            }
            catch (Exception e)
            {
                m_log.OutputLog("[MainForm]updtThreadStop exception :" + e.Message, LogLevel.ERROR);
            }
        }

        // ログイン状態の変更
        public void setLogin(bool flag)
        {
            m_log.OutputLog("[CALL]setLogin", LogLevel.CALL);
            // Public so the login flow can set the flag; initializeUnitList sets it to true after
            // a list loads.
            bLoginFlag = flag;
        }

        // 選択対象のUnitを取得する。
        public void getTargetUnitInfo(
            out CUnitInfo    clsUnit)
        {
            // Returns the unit in the selected row, or null when nothing is selected or the row
            // holds no unit. Row index equals list index because FillDGV fills rows in list order.
            m_log.OutputLog("[CALL]getTargetUnitInfo", LogLevel.CALL);

            if(unitStatusGrid.CurrentCell == null)
            {
                clsUnit = null;
                return;
            }

            // まれに-1で飛んでくることがあるため、return;
            if (unitStatusGrid.CurrentCell.RowIndex == -1 || 
                unitStatusGrid.CurrentCell.RowIndex >= unitInfoList.Count)
            {
                // Blank rows past the end of the list also give null.
                clsUnit = null;
                return;
            }

            // 選択対象のUnitIdを取得する。
            clsUnit = unitInfoList[unitStatusGrid.CurrentCell.RowIndex];
        }

        // コンテキストメニュー->Switch overが押下された時
        private void switchOverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
            m_log.OutputLog("[CALL]switchOverToolStripMenuItem_Click", LogLevel.CALL);
             CUnitInfo clsUnitInfo;

            // The dialog is created before the selection check and disposed after it, even when no
            // unit is selected.
            SwitchOverForm switchoverForm = new SwitchOverForm();
            switchoverForm.setParentForm(this);

            getTargetUnitInfo(out clsUnitInfo);

            if (clsUnitInfo != null)
            {
                // The finally block restarts the loops even if the dialog throws. Such an
                // exception then reaches the outer catch, so Dispose below is skipped.
                try
                {
                    //スレッドを停止する。
                    updtThreadStop();
                    // The unit object itself is passed, so changes the dialog makes to it appear
                    // in unitInfoList.
                    switchoverForm.setTargetUnit(ref clsUnitInfo);
                    switchoverForm.ShowDialog();
                }
                finally
                {
                    //スレッドを再開する。
                    updtThreadStart();
                }
            }
            switchoverForm.Dispose();
            }
            catch (Exception ex)
            {
                m_log.OutputLog("[MainForm]switchOverToolStripMenuItem_Click exception :" + ex.Message, LogLevel.ERROR);
            }
        }

        // コンテキストメニュー表示時
        // CurrentCellの値の妥当性チェック
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Cancels the menu unless the selected row holds a unit with at least one non-empty
            // state.
            try
            {
                // CureentCellがNULLの場合は、何もしない。
                if (unitStatusGrid.CurrentCell == null)
                {
                    e.Cancel = true;
                    return;
                }

                // Rowindex == -1で飛んでくることがあるため、何もしない。
                if (unitStatusGrid.CurrentCell.RowIndex == -1 || 
                    unitStatusGrid.CurrentCell.RowIndex >= unitInfoList.Count)
                {
                    e.Cancel = true;
                    return;
                }

                // 対象のUnit Statusがいずれも""の場合はコンテキストメニューを表示しない。
                CUnitInfo clsUnitInfo;
                getTargetUnitInfo(out clsUnitInfo);
                // clsUnitInfo is non-null here, because the checks above are the same ones
                // getTargetUnitInfo makes.
                if (clsUnitInfo.GetMainState() == "" && clsUnitInfo.GetBackupState() == "" )
                {
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                m_log.OutputLog("[MainForm]contextMenuStrip1_Opening exception :" + ex.Message, LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Runs on the UI thread every m_upListInt minutes while logged in.
        /// </summary>
        private void timerUpdateUnitList_Tick(object sender, EventArgs e)
        {
            try
            {
            // When the list is rebuilt, the stop and start inside this call also restart the
            // timer, since updtThreadStart re-enables it. When both servers fail, the timer stays
            // stopped.
            initializeUnitList();
            }
            catch (Exception ex)
            {
                m_log.OutputLog("[MainForm]timerUpdateUnitList_Tick exception :" + ex.Message, LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Stops both loops, then shows the login dialog or reloads the list and restarts.
        /// </summary>
        private void menuUnitUpdtUnitList_Click(object sender, EventArgs e)
        {
            try
            {

            updtThreadStop();

            if ( bLoginFlag == false)
            {
                bLoginCancel = false;
                LoginForm loginform = new LoginForm();
                loginform.setParentForm(this);
                loginform.ShowDialog();
            }
            else
            {
                // When initializeUnitList already restarted the loops, the next call finds the
                // thread and timer running and adds nothing. When both servers failed, the next
                // call restarts them.
                initializeUnitList();
                updtThreadStart();
            }
            }
            catch (Exception ex)
            {
                m_log.OutputLog("[MainForm]menuUnitUpdtUnitList_Click exception :" + ex.Message, LogLevel.ERROR);
            }
        }


        /// <summary>
        /// Disposes the designer's components, which include both timers and the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// ApplyResources loads localized text and layout for the current UI culture. That is why
        /// the constructor sets the culture before calling this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.unitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnitSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnitUpdtUnitList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuUnitExit = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.unitStatusGrid = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.switchOverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerUpdateUnitList = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateUnitState = new System.Windows.Forms.Timer(this.components);
            this.mainMenuStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.unitStatusGrid)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.AccessibleDescription = null;
            this.mainMenuStrip.AccessibleName = null;
            resources.ApplyResources(this.mainMenuStrip, "mainMenuStrip");
            this.mainMenuStrip.BackgroundImage = null;
            this.mainMenuStrip.Font = null;
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unitToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // unitToolStripMenuItem
            // 
            this.unitToolStripMenuItem.AccessibleDescription = null;
            this.unitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.unitToolStripMenuItem, "unitToolStripMenuItem");
            this.unitToolStripMenuItem.BackgroundImage = null;
            this.unitToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUnitSetup,
            this.menuUnitUpdtUnitList,
            this.toolStripSeparator1,
            this.menuUnitExit});
            this.unitToolStripMenuItem.Name = "unitToolStripMenuItem";
            this.unitToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // menuUnitSetup
            // 
            this.menuUnitSetup.AccessibleDescription = null;
            this.menuUnitSetup.AccessibleName = null;
            resources.ApplyResources(this.menuUnitSetup, "menuUnitSetup");
            this.menuUnitSetup.BackgroundImage = null;
            this.menuUnitSetup.Name = "menuUnitSetup";
            this.menuUnitSetup.ShortcutKeyDisplayString = null;
            this.menuUnitSetup.Click += new System.EventHandler(this.menuUnitSetup_Click);
            // 
            // menuUnitUpdtUnitList
            // 
            this.menuUnitUpdtUnitList.AccessibleDescription = null;
            this.menuUnitUpdtUnitList.AccessibleName = null;
            resources.ApplyResources(this.menuUnitUpdtUnitList, "menuUnitUpdtUnitList");
            this.menuUnitUpdtUnitList.BackgroundImage = null;
            this.menuUnitUpdtUnitList.Name = "menuUnitUpdtUnitList";
            this.menuUnitUpdtUnitList.ShortcutKeyDisplayString = null;
            this.menuUnitUpdtUnitList.Click += new System.EventHandler(this.menuUnitUpdtUnitList_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // menuUnitExit
            // 
            this.menuUnitExit.AccessibleDescription = null;
            this.menuUnitExit.AccessibleName = null;
            resources.ApplyResources(this.menuUnitExit, "menuUnitExit");
            this.menuUnitExit.BackgroundImage = null;
            this.menuUnitExit.Name = "menuUnitExit";
            this.menuUnitExit.ShortcutKeyDisplayString = null;
            this.menuUnitExit.Click += new System.EventHandler(this.menuUnitExit_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.AccessibleDescription = null;
            this.aboutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.BackgroundImage = null;
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem1});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.AccessibleDescription = null;
            this.aboutToolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.aboutToolStripMenuItem1, "aboutToolStripMenuItem1");
            this.aboutToolStripMenuItem1.BackgroundImage = null;
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // mainStatusStrip
            // 
            this.mainStatusStrip.AccessibleDescription = null;
            this.mainStatusStrip.AccessibleName = null;
            resources.ApplyResources(this.mainStatusStrip, "mainStatusStrip");
            this.mainStatusStrip.BackgroundImage = null;
            this.mainStatusStrip.Font = null;
            this.mainStatusStrip.Name = "mainStatusStrip";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.unitStatusGrid);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // unitStatusGrid
            // 
            this.unitStatusGrid.AccessibleDescription = null;
            this.unitStatusGrid.AccessibleName = null;
            resources.ApplyResources(this.unitStatusGrid, "unitStatusGrid");
            this.unitStatusGrid.BackgroundImage = null;
            this.unitStatusGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.unitStatusGrid.ContextMenuStrip = this.contextMenuStrip1;
            this.unitStatusGrid.Font = null;
            this.unitStatusGrid.Name = "unitStatusGrid";
            this.unitStatusGrid.RowTemplate.Height = 21;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.AccessibleDescription = null;
            this.contextMenuStrip1.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.BackgroundImage = null;
            this.contextMenuStrip1.Font = null;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.switchOverToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // switchOverToolStripMenuItem
            // 
            this.switchOverToolStripMenuItem.AccessibleDescription = null;
            this.switchOverToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.switchOverToolStripMenuItem, "switchOverToolStripMenuItem");
            this.switchOverToolStripMenuItem.BackgroundImage = null;
            this.switchOverToolStripMenuItem.Name = "switchOverToolStripMenuItem";
            this.switchOverToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.switchOverToolStripMenuItem.Click += new System.EventHandler(this.switchOverToolStripMenuItem_Click);
            // 
            // timerUpdateUnitList
            // 
            this.timerUpdateUnitList.Tick += new System.EventHandler(this.timerUpdateUnitList_Tick);
            // 
            // timerUpdateUnitState
            // 
            this.timerUpdateUnitState.Interval = 10000;
            // 
            // MainForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mainStatusStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.Font = null;
            this.MainMenuStrip = this.mainMenuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.unitStatusGrid)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
