// Stand-in for the SnmpSharpNet library, which the NuGet registry here does not serve. Only the
// members gardeto's net_status calls: one SNMP v1 GetRequest over UDP, BER encoded and decoded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SnmpSharpNet
{
    public enum SnmpVersion { Ver1 = 0 }

    public enum PduType { Get = 0xA0 }

    /// <summary>
    /// A value: integers and counters in decimal, an OCTET STRING as text.
    /// </summary>
    public class AsnType
    {
        readonly string text;

        public AsnType(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class OctetString : AsnType
    {
        public OctetString(string value) : base(value)
        {
        }
    }

    public class Vb
    {
        public string Oid;
        public AsnType Value;
    }

    public class VbCollection : List<Vb>
    {
        public void Add(string oid)
        {
            Add(new Vb { Oid = oid, Value = new AsnType("") });
        }
    }

    public class Pdu
    {
        public int Type;
        public int RequestId;
        public int ErrorStatus;
        public int ErrorIndex;
        public VbCollection VbList = new VbCollection();

        public Pdu(PduType type)
        {
            Type = (int)type;
        }
    }

    public class AgentParameters
    {
        public OctetString Community;
        public SnmpVersion Version;

        public AgentParameters(OctetString community)
        {
            Community = community;
        }
    }

    public class IpAddress
    {
        readonly IPAddress address;

        public IpAddress(string text)
        {
            if (text.Split('.').Length != 4 || !IPAddress.TryParse(text, out address))
            {
                throw new ArgumentException("Not an IPv4 address: " + text);
            }
        }

        public static explicit operator IPAddress(IpAddress ip)
        {
            return ip.address;
        }
    }

    public class SnmpV1Packet
    {
        public Pdu Pdu;

        static byte[] tlv(int tag, params byte[][] parts)
        {
            int len = parts.Sum(p => p.Length);
            List<byte> ret = new List<byte> { (byte)tag };
            if (len < 0x80)
            {
                ret.Add((byte)len);
            }
            else
            {
                ret.AddRange(new byte[] { 0x82, (byte)(len >> 8), (byte)len });
            }
            foreach (byte[] p in parts)
            {
                ret.AddRange(p);
            }
            return ret.ToArray();
        }

        static byte[] integer(long v)
        {
            List<byte> b = new List<byte>();
            do
            {
                b.Insert(0, (byte)v);
                v >>= 8;
            } while (!((v == 0 && b[0] < 0x80) || (v == -1 && b[0] >= 0x80)));
            return tlv(0x02, b.ToArray());
        }

        static byte[] oid(string text)
        {
            uint[] arcs = text.Trim('.').Split('.').Select(uint.Parse).ToArray();
            List<byte> b = new List<byte> { (byte)(arcs[0] * 40 + arcs[1]) };
            foreach (uint a in arcs.Skip(2))
            {
                int at = b.Count;
                b.Add((byte)(a & 0x7f));
                for (uint r = a >> 7; r > 0; r >>= 7)
                {
                    b.Insert(at, (byte)(0x80 | (r & 0x7f)));
                }
            }
            return tlv(0x06, b.ToArray());
        }

        public static byte[] encode(Pdu pdu, AgentParameters param)
        {
            byte[][] vbs = pdu.VbList.Select(vb => tlv(0x30, oid(vb.Oid), new byte[] { 0x05, 0 })).ToArray();
            return tlv(0x30, integer((int)param.Version), tlv(0x04, Encoding.ASCII.GetBytes(param.Community.ToString())),
                tlv(pdu.Type, integer(pdu.RequestId), integer(pdu.ErrorStatus), integer(pdu.ErrorIndex), tlv(0x30, vbs)));
        }

        // Reads a tag and length; pos is left at the start of the contents.
        static int header(byte[] d, ref int pos, out int tag)
        {
            tag = d[pos++];
            int len = d[pos++];
            if (len > 0x80)
            {
                int n = len & 0x7f;
                for (len = 0; n > 0; --n)
                {
                    len = (len << 8) | d[pos++];
                }
            }
            return len;
        }

        // A whole INTEGER or counter; only INTEGER (0x02) is signed.
        static string number(int tag, byte[] d, ref int pos, int len)
        {
            ulong u = 0;
            for (int i = 0; i < len; ++i)
            {
                u = (u << 8) | d[pos++];
            }
            if (tag == 0x02 && len > 0 && d[pos - len] >= 0x80)
            {
                return (len < 8 ? (long)u - (1L << (8 * len)) : (long)u).ToString();
            }
            return u.ToString();
        }

        static int next_int(byte[] d, ref int pos)
        {
            int tag;
            int len = header(d, ref pos, out tag);
            return int.Parse(number(tag, d, ref pos, len));
        }

        public static SnmpV1Packet decode(byte[] d)
        {
            int pos = 0, tag;
            header(d, ref pos, out tag);
            // In this stub the response's version and community are read past and not kept, unlike
            // SnmpSharpNet, whose SnmpV1Packet exposes the Community it decoded.
            next_int(d, ref pos);
            int skip = header(d, ref pos, out tag);
            pos += skip;
            header(d, ref pos, out tag);
            Pdu pdu = new Pdu(PduType.Get) { Type = tag };
            pdu.RequestId = next_int(d, ref pos);
            pdu.ErrorStatus = next_int(d, ref pos);
            pdu.ErrorIndex = next_int(d, ref pos);
            int end = header(d, ref pos, out tag);
            end += pos;
            while (pos < end)
            {
                // In this stub each binding's OID is skipped and Vb.Oid stays null, unlike
                // SnmpSharpNet, which fills each returned binding's Oid from the response.
                header(d, ref pos, out tag);
                skip = header(d, ref pos, out tag);
                pos += skip;
                int len = header(d, ref pos, out tag);
                Vb vb = new Vb();
                if (tag == 0x02 || tag == 0x41 || tag == 0x42 || tag == 0x43 || tag == 0x46)
                {
                    vb.Value = new AsnType(number(tag, d, ref pos, len));
                }
                else
                {
                    // In this stub any other value type, such as an IP address or an OID, becomes
                    // "", whereas SnmpSharpNet gives each of these its text form.
                    vb.Value = new AsnType(tag == 0x04 ? Encoding.UTF8.GetString(d, pos, len) : "");
                    pos += len;
                }
                pdu.VbList.Add(vb);
            }
            return new SnmpV1Packet { Pdu = pdu };
        }
    }

    public class UdpTarget : IDisposable
    {
        readonly IPEndPoint agent;
        readonly int retry;
        readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        public UdpTarget(IPAddress address, int port, int timeout, int retry)
        {
            agent = new IPEndPoint(address, port);
            this.retry = retry;
            socket.ReceiveTimeout = timeout;
        }

        /// <summary>
        /// Sends the request, waits the timeout for the answer, and sends again up to the retry
        /// count; null when nothing answers.
        /// </summary>
        public SnmpV1Packet Request(Pdu pdu, AgentParameters param)
        {
            pdu.RequestId = new Random().Next(1, int.MaxValue);
            byte[] request = SnmpV1Packet.encode(pdu, param);
            byte[] buffer = new byte[65535];
            for (int i = 0; i <= retry; ++i)
            {
                socket.SendTo(request, agent);
                try
                {
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int n = socket.ReceiveFrom(buffer, ref from);
                    SnmpV1Packet packet = SnmpV1Packet.decode(buffer.Take(n).ToArray());
                    if (packet.Pdu.RequestId == pdu.RequestId)
                    {
                        return packet;
                    }
                }
                catch (SocketException)
                {
                }
            }
            return null;
        }

        public void Dispose()
        {
            socket.Dispose();
        }
    }
}
