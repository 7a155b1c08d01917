using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using StandIns;

namespace PELVENO.tools.GUI.ServerStatusMonitor.Tests
{
    /// <summary>
    /// Starts the stand-ins on loopback for one test, with data the test writes, and stops them.
    /// </summary>
    internal sealed class StandInServers : IDisposable
    {
        internal const int UserID = 1;
        internal const int Password = 1234;
        private readonly string root = Path.Combine(Path.GetTempPath(), "standins-" + Guid.NewGuid());
        private readonly List<Action> stoppers = new List<Action>();

        /// <summary>Writes text into a file below this test's folder and returns the file's path.</summary>
        internal string Write(string path, string text)
        {
            string file = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        internal string Folder(string name)
        {
            return Path.Combine(root, name);
        }

        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The unit-list stand-in, serving the folder name; Stop() takes it down.</summary>
        internal UnitListServer UnitList(string address, int port, string name)
        {
            Directory.CreateDirectory(Folder(name));
            UnitListServer server = new UnitListServer(address, port, Folder(name), UserID.ToString(), Password.ToString());
            server.Start();
            stoppers.Add(server.Stop);
            return server;
        }

        /// <summary>pyftpdlib with a full disk: it takes an upload's data, then rejects it in its final reply.</summary>
        internal const string FullDiskServer =
            "import pyftpdlib.__main__ as ftp, pyftpdlib.filesystems as fs\n"
            + "class FullDisk(fs.AbstractedFS):\n"
            + "    def open(self, filename, mode):\n"
            + "        return open('/dev/full', mode, buffering=0) if 'w' in mode else fs.AbstractedFS.open(self, filename, mode)\n"
            + "ftp.FTPHandler.abstracted_fs = FullDisk\n"
            + "ftp.main()\n";

        /// <summary>A controller's FTP stand-in serving stateLine as mpustate.ini; returns "127.0.0.1:PORT".</summary>
        internal string Controller(string name, string stateLine, string server = "-m pyftpdlib")
        {
            Write(name + "/mpustate.ini", stateLine + "\n");
            int port = FreePort();
            Process ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                server + " -i 127.0.0.1 -p " + port + " -u admin -P '<ftp-password>' -d " + Folder(name) + " -w")
                { UseShellExecute = false, RedirectStandardError = true });
            ftp.BeginErrorReadLine();
            stoppers.Add(() => { ftp.Kill(); ftp.WaitForExit(); });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            return "127.0.0.1:" + port;
        }

        internal string StateLine(string name)
        {
            return File.ReadAllText(Path.Combine(Folder(name), "mpustate.ini")).TrimEnd();
        }

        public void Dispose()
        {
            stoppers.ForEach(stop => stop());
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>A MainForm that has loaded (its grid is built), with the login dialog closed.</summary>
        internal static MainForm ShownMainForm()
        {
            Properties.Settings.Default.Language = "English";
            Properties.Settings.Default.MainIPA = "127.0.0.1";
            Properties.Settings.Default.BackupIPA = "127.0.0.2";
            MainForm form = new MainForm();
            ProgramTests.CloseModals(() => form.Show());
            return form;
        }

        internal static DataGridView Grid(MainForm form)
        {
            return ProgramTests.Find<DataGridView>(form, "unitStatusGrid");
        }
    }
}
