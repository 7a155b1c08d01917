using System;
using CALRIVEX.control.Lib.ASC970ServerInfo;
using PELVENO.tools.Lib.FtpClient;

namespace LibraryExample
{
    /// <summary>
    /// Calls each job of the two libraries once and prints what comes back.
    /// Usage: mono LibraryExample.exe SERVERADDRESS PORT FTPADDRESS
    /// </summary>
    static class Program
    {
        private const int CONTROLLERID = 0;
        private const int USERID = 1;
        private const int UNITID = 1;

        static void Print(string call, ResultData result)
        {
            Console.WriteLine(call + ": ErrorCode=" + result.ErrorCode + " XmlData=" + result.XmlData);
        }

        static void Main(string[] args)
        {
            ServerInfo serverInfo = new ServerInfo();
            Console.WriteLine("SetIpAddress: " + serverInfo.SetIpAddress(args[0]));
            Console.WriteLine("setPortNo: " + serverInfo.setPortNo(UInt32.Parse(args[1])));

            Print("getServerInfomation", serverInfo.getServerInfomation(CONTROLLERID, USERID, UNITID));

            // unit, area, map, monitor, camera, recorder, sequence and alarm; map, camera and
            // recorder take a unit id, sequence takes 0 (tour), 1 (group) or 2 (group preset).
            string[] lists = { "unit", "area", "map", "monitor", "camera", "recorder", "sequence", "alarm" };
            for (int listname = 0; listname < lists.Length; listname++)
            {
                int sateliteid = (lists[listname] == "sequence") ? 0 : UNITID;
                Print("getStructureList(" + lists[listname] + ", " + sateliteid + ")", serverInfo.getStructureList(listname, sateliteid));
            }

            Console.WriteLine("getMapImage(" + UNITID + ", map.png): " + serverInfo.getMapImage(UNITID, "map.png"));
            Console.WriteLine("getInfo:\n" + serverInfo.getInfo());

            FtpClientClass ftpClient = new FtpClientClass(args[2], "admin", "<ftp-password>");
            Console.WriteLine("DownloadFile(mpustate.ini): " + ftpClient.DownloadFile("mpustate.ini", "mpustate.ini"));
            Console.WriteLine("GetLastStatusCode: " + ftpClient.GetLastStatusCode());
            Console.WriteLine("GetLastStatusDescription: " + ftpClient.GetLastStatusDescription());
        }
    }
}
