// Stand-in for the unit-list server that ServerInfo talks to. In the field that server also
// commands cameras and recorders; it is not rebuilt here. This one only answers ServerInfo's
// requests, in ServerInfo's TLV protocol, from files in a data folder named after the request
// type and its third value: RM00001.xml, CL00001.xml, CL00003-2.xml, CL00004-2.png.
// A missing file, or an RM00001S with another user ID and password than the pair it was started
// with, gets result code 1 (failed).
//
// Usage: mono UnitListServer.exe ADDRESS PORT DATAFOLDER USERID PASSWORD
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    public class UnitListServer
    {
        private const int TYPESIZE = 8;
        private readonly TcpListener listener;
        private readonly string dataFolder;
        private readonly string userId;
        private readonly string password;

        public UnitListServer(string address, int port, string dataFolder, string userId, string password)
        {
            this.listener = new TcpListener(IPAddress.Parse(address), port);
            this.dataFolder = dataFolder;
            this.userId = userId;
            this.password = password;
        }

        public static void Main(string[] args)
        {
            UnitListServer server = new UnitListServer(args[0], int.Parse(args[1]), args[2], args[3], args[4]);
            server.Start();
            Console.WriteLine("unit-list stand-in on " + args[0] + ":" + args[1] + " serving " + args[2]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread thread = new Thread(() => Answer(client));
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (SocketException)
            {
                // Stop() closed the listener.
            }
        }

        private static string ReadChars(StreamReader reader, int count)
        {
            char[] buffer = new char[count];
            int total = 0;
            while (total < count)
            {
                int size = reader.Read(buffer, total, count - total);
                if (size <= 0)
                {
                    throw new EndOfStreamException();
                }
                total += size;
            }
            return new string(buffer);
        }

        private static string Field(string tag, string value)
        {
            return tag + value.Length.ToString("X8") + value;
        }

        private void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                    string type = ReadChars(reader, TYPESIZE);
                    string body = ReadChars(reader, Convert.ToInt32(ReadChars(reader, TYPESIZE), 16));

                    // Values in order: "P000000i" + 8 hex digits of length + decimal text.
                    List<string> values = new List<string>();
                    for (int pos = 0; pos < body.Length; )
                    {
                        int length = Convert.ToInt32(body.Substring(pos + TYPESIZE, TYPESIZE), 16);
                        values.Add(body.Substring(pos + 2 * TYPESIZE, length));
                        pos += 2 * TYPESIZE + length;
                    }

                    string name = type.Substring(0, TYPESIZE - 1);
                    bool image = (name == "CL00004");
                    string file = Path.Combine(dataFolder, name + (values.Count > 2 ? "-" + values[2] : "") + (image ? ".png" : ".xml"));
                    bool refused = (name == "RM00001") && (values.Count < 2 || values[0] != userId || values[1] != password);
                    bool ok = !refused && File.Exists(file);
                    Console.WriteLine(type + " " + string.Join(",", values) + " -> " + (ok ? file : "failed"));

                    string code = Field("P0000000", ok ? "0" : "1");
                    string reply = name + "R";
                    byte[] data;
                    if (image)
                    {
                        byte[] imageData = ok ? File.ReadAllBytes(file) : new byte[0];
                        byte[] head = Encoding.UTF8.GetBytes(code + (ok ? "P0000003" + imageData.Length.ToString("X8") : ""));
                        data = new byte[head.Length + imageData.Length];
                        head.CopyTo(data, 0);
                        imageData.CopyTo(data, head.Length);
                        reply += data.Length.ToString("X8");
                    }
                    else
                    {
                        // Lengths count characters, as ServerInfo reads them after UTF-8 decoding.
                        string text = code + Field("P0000001", ok ? File.ReadAllText(file) : "");
                        reply += text.Length.ToString("X8");
                        data = Encoding.UTF8.GetBytes(text);
                    }
                    byte[] header = Encoding.UTF8.GetBytes(reply);
                    stream.Write(header, 0, header.Length);
                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                }
                catch (Exception e)
                {
                    Console.WriteLine("bad request: " + e.Message);
                }
            }
        }
    }
}
