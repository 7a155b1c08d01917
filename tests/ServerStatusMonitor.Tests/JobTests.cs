using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Message = PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message;

namespace PELVENO.tools.GUI.ServerStatusMonitor.Tests
{
    /// <summary>
    /// The program's jobs against the stand-ins, through its own classes as the program joins them.
    /// </summary>
    public class JobTests : IDisposable
    {
        private const string Units =
            "<UnitList><Unit UnitID=\"1\" UnitName=\"Gate\" mainIPA=\"{0}\" backupIPA=\"{1}\" />"
            + "<Unit UnitID=\"2\" UnitName=\"Parking\" mainIPA=\"{2}\" backupIPA=\"{3}\" />"
            + "<Unit UnitID=\"3\" UnitName=\"Lobby\" mainIPA=\"{2}\" backupIPA=\"0.0.0.0\" /></UnitList>";

        private readonly StandInServers standIns = new StandInServers();

        public void Dispose()
        {
            standIns.Dispose();
        }

        private static string Cell(DataGridView grid, int row, int column)
        {
            return (string)grid.Rows[row].Cells[column].Value;
        }

        [Fact]
        public void LoginLoadsTheListFromMainThenBackupAndWarnsWhenNeitherAnswers()
        {
            standIns.Write("main/RM00001.xml", string.Format(Units, "a", "b", "c", "d"));
            standIns.Write("backup/RM00001.xml", string.Format(Units, "a", "b", "c", "0.0.0.0"));
            StandIns.UnitListServer main = standIns.UnitList("127.0.0.1", 9090, "main");
            StandIns.UnitListServer backup = standIns.UnitList("127.0.0.2", 9090, "backup");
            MainForm form = StandInServers.ShownMainForm();
            DataGridView grid = StandInServers.Grid(form);

            form.setLoginInfo(StandInServers.UserID, StandInServers.Password);
            Assert.Equal(0, form.initializeUnitList());
            Assert.Equal(new[] { "1", "Gate", "2", "Parking", "" },
                new[] { Cell(grid, 0, 0), Cell(grid, 0, 1), Cell(grid, 1, 0), Cell(grid, 1, 1), Cell(grid, 2, 0) });

            main.Stop();
            Assert.Equal(0, form.initializeUnitList());
            Assert.Equal(new[] { "1", "" }, new[] { Cell(grid, 0, 0), Cell(grid, 1, 0) });

            backup.Stop();
            int result = 0;
            List<string> closed = ProgramTests.CloseModals(() => result = form.initializeUnitList());
            Assert.Equal(-11, result);
            Assert.Equal("MessageBoxForm:" + Message.title_0001_string, closed[0]);
            form.Dispose();
        }

        [Fact]
        public void PollingShowsEachControllersStateAndMarksOneThatDoesNotAnswer()
        {
            string standby = standIns.Controller("1A", "S01N");
            string starting = standIns.Controller("1B", "A30N");
            // Unit 1 has a standby main and a starting backup; unit 2's backup is a port freed by
            // FreePort, so nothing answers there.
            standIns.Write("main/RM00001.xml", string.Format(Units, standby, starting, standby, "127.0.0.1:" + StandInServers.FreePort()));
            standIns.UnitList("127.0.0.1", 9090, "main");
            MainForm form = StandInServers.ShownMainForm();
            DataGridView grid = StandInServers.Grid(form);
            form.setLoginInfo(StandInServers.UserID, StandInServers.Password);
            Assert.Equal(0, form.initializeUnitList());

            // The status thread must leave the grid to the UI thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            form.updtThreadStart();
            // Waits at most 100 rounds of 100 ms, about 10 s, for the error mark; DoEvents pumps
            // messages so the grid updates the status thread hands to the UI thread are applied.
            for (int i = 0; i < 100 && grid.Rows[1].Cells[3].ErrorText == ""; i++)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            form.updtThreadStop();
            Control.CheckForIllegalCrossThreadCalls = false;

            Assert.Equal(new[] { Message.status_standby_string, Message.status_startup_string, Message.mode_manual_string },
                new[] { Cell(grid, 0, 2), Cell(grid, 0, 3), Cell(grid, 0, 4) });
            // The expected values show that an unanswering controller leaves its cell empty and
            // gets msg_0001, with a leading space, as the cell's error text.
            Assert.Equal(" " + Message.msg_0001_string, grid.Rows[1].Cells[3].ErrorText);
            Assert.Equal(new[] { Message.status_standby_string, "" }, new[] { Cell(grid, 1, 2), Cell(grid, 1, 3) });
            form.Dispose();
        }

        [Fact]
        public void IsLatestTellsWhenTheListChangedOnTheServer()
        {
            int port = StandInServers.FreePort();
            string list = standIns.Write("main/RM00001.xml", string.Format(Units, "a", "b", "c", "d"));
            standIns.UnitList("127.0.0.1", port, "main");
            XMLServerInfo server = new XMLServerInfo();
            server.IpAddr = "127.0.0.1";
            server.PortNo = (uint)port;
            server.UserID = StandInServers.UserID;
            server.Password = StandInServers.Password;
            server.makePathXMLFiles();

            // The first call is expected to return 0 as the list is new, and a second call 1 as
            // nothing changed; after the file on the server changes it returns 0 again and
            // getStructureList gives the new text.
            Assert.Equal(0, server.isLatest());
            Assert.Equal(1, server.isLatest());
            File.WriteAllText(list, string.Format(Units, "a", "b", "c", "e"));
            Assert.Equal(0, server.isLatest());
            Assert.Equal(string.Format(Units, "a", "b", "c", "e"), server.getStructureList().XmlData);

            server.Password = StandInServers.Password + 1;
            Assert.Equal(-12, server.isLatest());
        }

        [Fact]
        public void SwitchOverWritesTheRequestIntoBothControllersAndFailsWhenOneIsDown()
        {
            Directory.CreateDirectory(Application.StartupPath + "\\cache\\");
            CUnitInfo unit = new CUnitInfo(1, "Gate", standIns.Controller("1A", "A01N"), standIns.Controller("1B", "S01N"));
            unit.UpdateUnitState();
            string errMessage;
            // The expected lines show each controller's fourth character replaced by its request
            // letter: main A01N becomes A01S and backup S01N becomes S01A.
            Assert.True(unit.SwOverUnit("S", "A", out errMessage));
            Assert.Equal(new[] { "A01S", "S01A" }, new[] { standIns.StateLine("1A"), standIns.StateLine("1B") });

            // The backup port has no listener; the main is still rewritten to A01S before the
            // switch fails with msg_0003.
            CUnitInfo halfDown = new CUnitInfo(2, "Parking", standIns.Controller("2A", "A01N"), "127.0.0.1:" + StandInServers.FreePort());
            halfDown.UpdateUnitState();
            Assert.False(halfDown.SwOverUnit("S", "A", out errMessage));
            Assert.Equal(Message.msg_0003_string, errMessage);
            Assert.Equal("A01S", standIns.StateLine("2A"));

            // An empty state line, or one too short for the request letter, is not switched and
            // fails; polling goes on afterwards.
            CUnitInfo emptyBackup = new CUnitInfo(3, "Lobby", standIns.Controller("3A", "A01N"), standIns.Controller("3B", ""));
            emptyBackup.UpdateUnitState();
            Assert.False(emptyBackup.SwOverUnit("S", "A", out errMessage));
            Assert.Equal(Message.msg_0003_string, errMessage);

            CUnitInfo shortMain = new CUnitInfo(4, "Hall", standIns.Controller("4A", "A01"), standIns.Controller("4B", "S01N"));
            shortMain.UpdateUnitState();
            Assert.False(shortMain.SwOverUnit("S", "A", out errMessage));
            Assert.Equal(Message.msg_0002_string, errMessage);
            // Once the main's file holds a full line again, the next poll reads it as standby.
            standIns.Write("4A/mpustate.ini", "S01N\n");
            shortMain.UpdateUnitState();
            Assert.Equal(Message.status_standby_string, shortMain.GetMainState());
        }
    }
}
