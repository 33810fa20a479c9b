/*
 * Sends a fixed ten-byte UDP request to a server and returns its reply as text tokens. Both
 * methods make the same exchange, one through UdpClient and one through a raw Socket. Each waits
 * up to 30 seconds for one datagram, drops its first five bytes, decodes the rest as UTF-8 and
 * splits it on NUL characters. TVServer uses the socket version.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace TVServerQuery.Query
{
    public class UdpServerQuery
    {
        public string[] GetServerInfoTokens(string ip, int port)
        {
            byte[] data = { 0xfe, 0xfd, 0x00, 0xae, 0xca, 0x25, 0x00, 0xff, 0xff, 0xff };
            IPEndPoint endPoint = new IPEndPoint(
               IPAddress.Parse(ip), port);
            UdpClient udp = new UdpClient();
            byte[] response;
            try
            {
                udp.Connect(endPoint);
                udp.Send(data, data.Length);
                // The timeout is set after sending but before Receive, so a silent server raises
                // SocketException after 30 seconds.
                udp.Client.ReceiveTimeout = 30000;
                response = udp.Receive(ref endPoint);
            }
            finally
            {
                try
                {
                    udp.Close();
                }
                catch { }
            }
            string s = UTF8Encoding.UTF8.GetString(response, 5, response.Length - 5);
            return s.Split('\0');
        }

        public string[] GetServerInfoTokensBySocket(string ip, int port)
        {
            byte[] buffer = new byte[4096];
            int bytesReceived;
            using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)) 
            {
                s.ReceiveTimeout = 30000;
                s.Connect(new IPEndPoint(IPAddress.Parse(ip), port));
                s.Send(new byte[] { 0xfe, 0xfd, 0x00, 0xae, 0xca, 0x25, 0x00, 0xff, 0xff, 0xff });
                bytesReceived = s.Receive(buffer);

               s.Close();
            }
            // Decodes only up to the received byte count, not the whole buffer.
            string str = Encoding.UTF8.GetString(buffer, 5, bytesReceived - 5);
            return str.Split('\0');
        }
    }
}
