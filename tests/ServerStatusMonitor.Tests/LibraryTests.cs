using System;
using System.IO;
using CALRIVEX.control.Lib.ASC970ServerInfo;
using PELVENO.tools.Lib.FtpClient;
using Xunit;

namespace PELVENO.tools.GUI.ServerStatusMonitor.Tests
{
    /// <summary>
    /// The rules and error paths of the two libraries under the program's jobs.
    /// </summary>
    public class LibraryTests : IDisposable
    {
        private readonly StandInServers standIns = new StandInServers();

        public void Dispose()
        {
            standIns.Dispose();
        }

        /// <summary>A ServerInfo pointed at a unit-list stand-in that serves the given file.</summary>
        private ServerInfo Connected(string file, string text)
        {
            standIns.Write("server/" + file, text);
            int port = StandInServers.FreePort();
            standIns.UnitList("127.0.0.1", port, "server");
            ServerInfo serverInfo = new ServerInfo();
            serverInfo.SetIpAddress("127.0.0.1");
            serverInfo.setPortNo((uint)port);
            return serverInfo;
        }

        [Fact]
        public void GetServerInfomationReturnsTheServersList()
        {
            ResultData result = Connected("CL00000.xml", "<UnitList />").getServerInfomation(0, 1, 1);
            Assert.Equal(0, result.ErrorCode);
            Assert.Equal("<UnitList />", result.XmlData);
        }

        [Fact]
        public void GetStructureListAsksForTheListOfTheGivenUnit()
        {
            // List kind 4 for unit 5 must go out as CL00006 with 5 as its third value; the
            // Japanese text checks that multibyte characters come back intact.
            ResultData result = Connected("CL00006-5.xml", "<CameraList>カメラ</CameraList>").getStructureList(4, 5);
            Assert.Equal(0, result.ErrorCode);
            Assert.Equal("<CameraList>カメラ</CameraList>", result.XmlData);
        }

        [Fact]
        public void GetMapImageWritesTheImageIntoTheFile()
        {
            ServerInfo serverInfo = Connected("unused.xml", "");
            byte[] image = new byte[20000];
            // 20000 random bytes from seed 1, enough to span more than one socket read.
            new Random(1).NextBytes(image);
            File.WriteAllBytes(standIns.Folder("server/CL00004-3.png"), image);
            string file = standIns.Folder("map.png");
            Assert.Equal(0, serverInfo.getMapImage(3, file));
            Assert.Equal(image, File.ReadAllBytes(file));
            Assert.Equal(-12, serverInfo.getMapImage(4, file));
            Assert.Equal(-15, serverInfo.getMapImage(3, ""));   // an unexpected exception is an error too
        }

        [Fact]
        public void GetInfoGivesTheVersionAndTheBuildTime()
        {
            string[] info = new ServerInfo().getInfo().Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.StartsWith("Version=1.0.0", info[0]);
            Assert.Matches(@"^YYYY=\d{4}$", info[1]);
            Assert.Matches(@"^ss=\d\d$", info[6]);
        }

        [Fact]
        public void FtpClientKeepsTheLastReplyOfTheServer()
        {
            FtpClientClass ftpClient = new FtpClientClass(standIns.Controller("1A", "A01N"), "admin", "<ftp-password>");
            Assert.True(ftpClient.DownloadFile("mpustate.ini", standIns.Folder("mpustate.ini")));
            // ClosingData is reply 226, the one FTP sends after a finished transfer.
            Assert.Equal(System.Net.FtpStatusCode.ClosingData, ftpClient.GetLastStatusCode());
            Assert.StartsWith("226", ftpClient.GetLastStatusDescription());
        }

        [Fact]
        public void ServerInfoChecksItsParametersAndReportsANetworkError()
        {
            ServerInfo serverInfo = new ServerInfo();
            Assert.Equal(-2, serverInfo.SetIpAddress(null));
            Assert.Equal(-2, serverInfo.getStructureList(2, 65).ErrorCode);   // map: unit id 0 to 64
            Assert.Equal(-2, serverInfo.getStructureList(6, 3).ErrorCode);    // sequence: 0 to 2
            Assert.Equal(-2, serverInfo.getStructureList(8, 0).ErrorCode);    // no such list

            serverInfo.SetIpAddress("127.0.0.1");
            serverInfo.setPortNo((uint)StandInServers.FreePort());
            // Nothing listens on a freed port, so the connection fails.
            ResultData result = serverInfo.getUnitStructureList(StandInServers.UserID, StandInServers.Password);
            Assert.Equal(-11, result.ErrorCode);
            Assert.Null(result.XmlData);
        }

        [Fact]
        public void FtpClientFailsOnAWrongPasswordOrAFullDisk()
        {
            string address = standIns.Controller("1A", "A01N");
            string local = standIns.Write("local/mpustate.ini", "S01N\n");
            FtpClientClass ftpClient = new FtpClientClass(address, "admin", "wrong");
            // A refused login is expected to leave no local file and no change on the server.
            Assert.False(ftpClient.DownloadFile("mpustate.ini", local + ".down"));
            Assert.Contains("530", ftpClient.GetLastStatusDescription());
            Assert.False(File.Exists(local + ".down"));
            Assert.False(ftpClient.UploadFile(local, "mpustate.ini"));
            Assert.Equal("A01N", standIns.StateLine("1A"));

            // The script takes the place of "-m pyftpdlib" on python's command line, so it gets
            // the same arguments and serves the same folder.
            string full = standIns.Controller("2A", "A01N", standIns.Write("fulldisk.py", StandInServers.FullDiskServer));
            ftpClient = new FtpClientClass(full, "admin", "<ftp-password>");
            Assert.False(ftpClient.UploadFile(local, "mpustate.ini"));
            Assert.Contains("426", ftpClient.GetLastStatusDescription());
        }
    }
}
