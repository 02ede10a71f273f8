// Stands in for the app's site: a loopback HTTP server that answers every request with one file, set
// as the proxy of all web requests so that the app's address stays as it is.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Host
{
    public static class Site
    {
        public static void Serve(byte[] page)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy(IPAddress.Loopback.ToString(), ((IPEndPoint)listener.LocalEndpoint).Port);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + page.Length + "\r\nConnection: close\r\n\r\n");
            new Thread(() =>
            {
                while (true)
                {
                    using TcpClient client = listener.AcceptTcpClient();
                    using NetworkStream stream = client.GetStream();
                    StreamReader request = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(request.ReadLine())) { }
                    stream.Write(head);
                    stream.Write(page);
                }
            }) { IsBackground = true }.Start();
        }
    }
}
