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
            ResultData result = serverInfo.getUnitStructureList(StandInServers.UserID, StandInServers.Password);
            Assert.Equal(-11, result.ErrorCode);
            Assert.Null(result.XmlData);
        }

        [Fact]
        public void FtpClientFailsOnAWrongPassword()
        {
            string address = standIns.Controller("1A", "A01N");
            string local = standIns.Write("local/mpustate.ini", "S01N\n");
            FtpClientClass ftpClient = new FtpClientClass(address, "admin", "wrong");
            Assert.False(ftpClient.DownloadFile("mpustate.ini", local + ".down"));
            Assert.Contains("530", ftpClient.GetLastStatusDescription());
            Assert.False(File.Exists(local + ".down"));
            Assert.False(ftpClient.UploadFile(local, "mpustate.ini"));
            Assert.Equal("A01N", standIns.StateLine("1A"));
        }
    }
}
