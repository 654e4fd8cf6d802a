// Stand-in for the building-automation server: a small HTTP/1.1 server (HTTPS with --cert) on
// 127.0.0.1 that hands SOAP requests for .../WebServices/<Name>1.asmx to Services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace TalvevikServer
{
    static class Program
    {
        static Services _services;
        static X509Certificate2 _cert;

        static void Main(string[] args)
        {
            int port = 8080;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.xml");
            string certFile = null, certPassword = "";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--cert": certFile = args[i + 1]; break;
                    case "--cert-password": certPassword = args[i + 1]; break;
                    default: Console.Error.WriteLine("usage: TalvevikServer.exe [--port N] [--data FILE] [--cert PFXFILE [--cert-password P]]"); return;
                }
            }
            _services = new Services(XElement.Load(data));
            if (certFile != null) _cert = new X509Certificate2(certFile, certPassword);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on {0}://127.0.0.1:{1}/", _cert != null ? "https" : "http", ((IPEndPoint)listener.LocalEndpoint).Port);
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();

            // Commands on stdin; without stdin the server just keeps serving.
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] cmd = line.Trim().Split(new[] { ' ' }, 2);
                if (cmd[0] == "fire" && cmd.Length == 2) _services.Fire(cmd[1].Trim());
                else if (cmd[0] == "expire") _services.ExpireSessions();
                else if (cmd[0] == "delete" && cmd.Length == 2) _services.Delete(cmd[1].Trim());
                else if (cmd[0] != "") Console.WriteLine("unknown command: " + line);
            }
            Thread.Sleep(Timeout.Infinite);
        }

        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    Stream stream = client.GetStream();
                    if (_cert != null)
                    {
                        SslStream ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(_cert, false, SslProtocols.Tls12, false);
                        stream = ssl;
                    }
                    BufferedStream input = new BufferedStream(stream);
                    string requestLine;
                    while (!string.IsNullOrEmpty(requestLine = ReadLine(input)))
                    {
                        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        for (string h; !string.IsNullOrEmpty(h = ReadLine(input)); )
                        {
                            int colon = h.IndexOf(':');
                            if (colon > 0) headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
                        }
                        string value;
                        if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        {
                            Write(stream, "HTTP/1.1 100 Continue\r\n\r\n", new byte[0]);
                        }
                        byte[] body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
                        for (int read = 0, n; read < body.Length; read += n)
                        {
                            if ((n = input.Read(body, read, body.Length - read)) == 0) return;
                        }
                        Respond(stream, requestLine.Split(' '), headers, body);
                        if (headers.TryGetValue("Connection", out value) && value.Equals("close", StringComparison.OrdinalIgnoreCase)) return;
                    }
                }
            }
            catch (IOException) { }
            catch (AuthenticationException ex) { Console.Error.WriteLine("TLS handshake failed: " + ex.Message); }
        }

        static void Respond(Stream stream, string[] request, Dictionary<string, string> headers, byte[] body)
        {
            string path = request.Length > 1 ? request[1].Split('?')[0] : "";
            if (request[0] != "POST" || !Regex.IsMatch(path, @"/WebServices/\w+1\.asmx$"))
            {
                Write(stream, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n", new byte[0]);
                return;
            }
            string cookie, session = null;
            if (headers.TryGetValue("Cookie", out cookie))
            {
                Match m = Regex.Match(cookie, @"SessionId=(\w+)");
                if (m.Success) session = m.Groups[1].Value;
            }
            string newSession = null;
            bool fault;
            string service = Regex.Match(path, @"(\w+)1\.asmx$").Groups[1].Value;
            string xml = _services.Handle(service, Encoding.UTF8.GetString(body), session, out newSession, out fault);
            byte[] content = Encoding.UTF8.GetBytes(xml);
            Write(stream, string.Format("HTTP/1.1 {0}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: {1}\r\n{2}\r\n",
                fault ? "500 Internal Server Error" : "200 OK", content.Length,
                newSession != null ? "Set-Cookie: SessionId=" + newSession + "; path=/; HttpOnly\r\n" : ""), content);
        }

        static void Write(Stream stream, string head, byte[] content)
        {
            byte[] h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }

        static string ReadLine(Stream input)
        {
            StringBuilder sb = new StringBuilder();
            for (int b; (b = input.ReadByte()) != -1 && b != '\n'; )
            {
                if (b != '\r') sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
