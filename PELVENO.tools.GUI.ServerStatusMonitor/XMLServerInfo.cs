using System;
using System.IO;
using System.Windows.Forms;
using CALRIVEX.control.Lib.ASC970ServerInfo;

namespace PELVENO.tools.GUI.ServerStatusMonitor
{
    /// <summary>
    /// One unit-list server (main or backup). It fetches the unit structure list through
    /// ServerInfo and keeps the last one in an XML file in the cache folder beside the program.
    /// </summary>
    public class XMLServerInfo
    {
        private const string CACHE_PATH = "cache";

        private string _xmlFile;
        private string _lastXmlData;

        public string IpAddr { get; set; }
        public uint PortNo { get; set; }
        public int UserID { get; set; }
        public int Password { get; set; }

        // XMLファイルのパスを作成する
        public void makePathXMLFiles()
        {
            // Named like CUnitInfo's cache files, with the server address in place of the unit
            // id: "127.0.0.1-unitlist.xml".
            string strFileDir = Application.StartupPath + "\\" + CACHE_PATH + "\\";
            Directory.CreateDirectory(strFileDir);
            this._xmlFile = strFileDir + string.Format("{0}-unitlist.xml", this.IpAddr);
        }

        /// <summary>
        /// Fetches the unit structure list. Returns the request's error code when it failed, 0
        /// when the list differs from the last one this object fetched (it is then saved to the
        /// file), and 1 when it is unchanged.
        /// </summary>
        public int isLatest()
        {
            ServerInfo serverInfo = new ServerInfo();
            serverInfo.SetIpAddress(this.IpAddr);
            serverInfo.setPortNo(this.PortNo);

            ResultData resultData = serverInfo.getUnitStructureList(this.UserID, this.Password);
            if (resultData.ErrorCode != 0)
            {
                return resultData.ErrorCode;
            }
            if (resultData.XmlData == this._lastXmlData)
            {
                return 1;
            }
            File.WriteAllText(this._xmlFile, resultData.XmlData);
            this._lastXmlData = resultData.XmlData;
            return 0;
        }

        // 保存したUnit情報リストを返す
        public ResultData getStructureList()
        {
            ResultData resultData = new ResultData();
            if (File.Exists(this._xmlFile))
            {
                resultData.XmlData = File.ReadAllText(this._xmlFile);
                resultData.ErrorCode = 0;
            }
            return resultData;
        }
    }
}
