using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace gardeto
{
    public class mdns_tests
    {
        /// <summary>
        /// Points the probe at a responder on udp 127.0.0.1:5353 that answers each query with the
        /// query and the given text, and returns what get_printers_connected_net finds.
        /// </summary>
        static List<string> probe(string reply)
        {
            func.IniWriteConfValue("mDNS", "ip", "127.0.0.1");
            func.IniWriteConfValue("DEVICE", "list", "ModelM");
            using (UdpClient responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, 5353)))
            {
                // The background task answers a single query, so each probe call binds its own
                // socket, and the using block frees port 5353 before the next call binds it again.
                Task.Run(() =>
                {
                    IPEndPoint from = null;
                    byte[] query = responder.Receive(ref from);
                    byte[] answer = query.Concat(Encoding.ASCII.GetBytes(reply)).ToArray();
                    responder.Send(answer, answer.Length, from);
                });
                return printers.get_printers_connected_net();
            }
        }

        [Fact]
        public void a_reply_naming_a_supported_model_is_found()
        {
            Assert.Equal(new List<string> { "ModelM(127.0.0.1)" }, probe("ModelM._pdl-datastream._tcp.local"));
            Assert.Empty(probe("Other._pdl-datastream._tcp.local"));
        }
    }
}
