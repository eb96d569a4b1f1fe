// Stand-in for FTDI's D2XX managed driver FTD2XX_NET (FTD2XX_NET.dll over the Windows ftd2xx.dll), with only
// the members JotFtdi calls. Its one device is a simulated iTrac satellite unit, attached when the environment
// variable ITRAC_DIR names a folder (else no device is found). The unit answers JotItrac's packets from that
// folder: gps ("latitude longitude satellites" in decimal degrees; no file = no fix), firmware
// ("model major minor internal"), inbox/ (messages waiting to be read, in name order) and outbox/ (each message
// sent, as one text file).

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Ionic.Zlib;

namespace FTD2XX_NET
{
    internal class FTDI
    {
        #region Types

        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND = 2,
            FT_DEVICE_NOT_OPENED = 3
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
        }

        public class FT_DATA_BITS { public const byte FT_BITS_8 = 0x08; }
        public class FT_STOP_BITS { public const byte FT_STOP_BITS_1 = 0x00; }
        public class FT_PARITY { public const byte FT_PARITY_NONE = 0x00; }
        public class FT_FLOW_CONTROL { public const ushort FT_FLOW_NONE = 0x0000; }
        public class FT_EVENTS { public const uint FT_EVENT_RXCHAR = 0x00000001; }

        #endregion

        #region Driver

        public bool IsOpen { get { return folder != null; } }

        public FT_STATUS GetNumberOfDevices(ref uint aCount)
        {
            aCount = Attached() != null ? 1u : 0u;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] aDevices)
        {
            aDevices[0] = new FT_DEVICE_INFO_NODE { SerialNumber = SERIAL_NUMBER };
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string aSerialNumber)
        {
            folder = aSerialNumber == SERIAL_NUMBER ? Attached() : null;
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS SetBaudRate(uint aBaudRate) { return Status(); }

        public FT_STATUS SetDataCharacteristics(byte aDataBits, byte aStopBits, byte aParity) { return Status(); }

        public FT_STATUS SetFlowControl(ushort aFlowControl, byte aXon, byte aXoff) { return Status(); }

        public FT_STATUS SetEventNotification(uint aEventMask, EventWaitHandle aEvent)
        {
            rxEvent = aEvent;
            return Status();
        }

        public FT_STATUS Close()
        {
            lock (rx)
            {
                folder = null;
                rx.Clear();
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint aCount)
        {
            lock (rx) aCount = (uint) rx.Count;
            return Status();
        }

        public FT_STATUS Read(byte[] aData, uint aCount, ref uint aRead)
        {
            lock (rx)
            {
                aRead = Math.Min(aCount, (uint) rx.Count);
                rx.CopyTo(0, aData, 0, (int) aRead);
                rx.RemoveRange(0, (int) aRead);
            }
            return Status();
        }

        public FT_STATUS Write(byte[] aData, int aCount, ref uint aWritten)
        {
            lock (rx)
            {
                if (IsOpen)
                {
                    rx.AddRange(Answer(aData.Take(aCount).ToArray()));
                    aWritten = (uint) aCount;
                    rxEvent.Set();
                }
                return Status();
            }
        }

        private FT_STATUS Status()
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        #endregion

        #region Simulated iTrac unit

        private static string Attached()
        {
            string itracDir = Environment.GetEnvironmentVariable("ITRAC_DIR");
            return Directory.Exists(itracDir) ? itracDir : null;
        }

        /// <summary>
        /// Answers a request packet: aa 55, type, sequence, data, 2-byte sum of type to data, ff cc.
        /// </summary>
        private byte[] Answer(byte[] aPacket)
        {
            int end = aPacket.Length - 4;
            if (end < 4 || aPacket[0] != 0xaa || aPacket[1] != 0x55 || aPacket[end + 2] != 0xff || aPacket[end + 3] != 0xcc ||
                Sum(aPacket, 2, end) != (aPacket[end] << 8 | aPacket[end + 1]))
                return new byte[0];

            byte sequence = aPacket[3];
            byte[] data = aPacket.Skip(4).Take(end - 4).ToArray();
            int number = data.Length > 1 ? data[0] << 8 | data[1] : 0;
            string[] gps = Values("gps");
            string[] inbox = Inbox();

            switch (aPacket[2])
            {
                case 0x11: // LED: power on, GPS ok or no fix, satellite ok, message on while mail waits
                    return Frame(0x12, sequence, true, Be(1, 1), Be(gps != null ? 0 : 2, 1), Be(0, 1), Be(inbox.Length > 0 ? 1 : 0, 1));

                case 0x0b: // GPS: UTC time, position, speed 0, heading 0, ehpe 0, satellites, hdop 0
                    DateTime now = DateTime.UtcNow;
                    return Frame(0x0c, sequence, gps != null, Be(now.Year, 2), Be(now.Month, 1), Be(now.Day, 1), Be(now.Hour, 1),
                        Be(now.Minute, 1), Be(now.Second * 1000 + now.Millisecond, 2), Be(Degrees(gps, 0), 4), Be(Degrees(gps, 1), 4),
                        Be(0, 2), Be(0, 2), Be(0, 4), Be(gps != null ? int.Parse(gps[2]) : 0, 1), Be(0, 1));

                case 0x15: // parameter 1: firmware version
                    if (number != 1)
                        break;
                    string[] firmware = Values("firmware");
                    return Frame(0x16, sequence, firmware != null, Be(number, 2),
                        (firmware ?? new[] { "0", "0", "0", "0" }).Select(v => byte.Parse(v)).ToArray());

                case 0x01: // message part: type, message number, length, email number, part, parts, deflated data
                    parts.Add(data);
                    break;

                case 0x09: // queue: each email's parts in order, inflated, to one outbox file
                    string outbox = Directory.CreateDirectory(Path.Combine(folder, "outbox")).FullName;
                    foreach (IGrouping<int, byte[]> email in parts.GroupBy(p => p[5] << 8 | p[6]))
                        File.WriteAllBytes(Path.Combine(outbox, string.Format("{0:yyyyMMdd-HHmmss-fff}-{1}.txt", DateTime.UtcNow, email.Key)),
                            ZlibStream.UncompressBuffer(email.OrderBy(p => p[7]).SelectMany(p => p.Skip(9).Take((p[3] << 8 | p[4]) - 4)).ToArray()));
                    parts.Clear();
                    return Frame(0x0a, sequence, true);

                case 0x03: // count: first message number, number of messages (each inbox part is one)
                    return Frame(0x08, sequence, true, Be(inboxRead + 1, 2), Be(inbox.Sum(f => Parts(f).Length) - inboxRead, 2));

                case 0x04: // read: a part of the first inbox file
                    byte[][] message = Parts(inbox[0]);
                    byte[] part = message[number - 1];
                    return Frame(0x07, sequence, true, Be(0x02, 1), Be(number, 2), Be(part.Length + 4, 2), Be(inboxEmail, 2),
                        Be(number, 1), Be(message.Length, 1), part);

                case 0x0f: // terminated: delete the part read, the file with its last part
                    if (number == inboxRead + 1 && ++inboxRead == Parts(inbox[0]).Length)
                    {
                        File.Delete(inbox[0]);
                        inboxRead = 0;
                        inboxEmail++;
                    }
                    break;
            }
            return new byte[0];
        }

        /// <summary>
        /// An answer: aa 55, type, sequence, fields, network ack 1, application ack, 2-byte sum of type to network ack, ff cc.
        /// </summary>
        private static byte[] Frame(byte aType, byte aSequence, bool aAck, params byte[][] aFields)
        {
            List<byte> packet = new List<byte> { 0xaa, 0x55, aType, aSequence };
            packet.AddRange(aFields.SelectMany(f => f));
            packet.Add(1);
            int sum = Sum(packet, 2, packet.Count);
            packet.AddRange(new byte[] { (byte) (aAck ? 1 : 0), (byte) (sum >> 8), (byte) sum, 0xff, 0xcc });
            return packet.ToArray();
        }

        private static int Sum(IList<byte> aData, int aStart, int aEnd)
        {
            int sum = 0;
            for (int i = aStart; i < aEnd; i++)
                sum += aData[i];
            return sum & 0xffff;
        }

        private static byte[] Be(long aValue, int aCount)
        {
            return Enumerable.Range(0, aCount).Select(i => (byte) (aValue >> 8 * (aCount - 1 - i))).ToArray();
        }

        private static long Degrees(string[] aGps, int aIndex)
        {
            return aGps != null ? (long) Math.Round(double.Parse(aGps[aIndex], CultureInfo.InvariantCulture) * 10000000) : 0;
        }

        private string[] Values(string aFile)
        {
            string file = Path.Combine(folder, aFile);
            return File.Exists(file) ? File.ReadAllText(file).Split((char[]) null, StringSplitOptions.RemoveEmptyEntries) : null;
        }

        private string[] Inbox()
        {
            string inbox = Path.Combine(folder, "inbox");
            return Directory.Exists(inbox) ? Directory.GetFiles(inbox).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
        }

        private static byte[][] Parts(string aFile)
        {
            byte[] deflated = ZlibStream.CompressBuffer(File.ReadAllBytes(aFile));
            return Enumerable.Range(0, (deflated.Length + PART_MAX - 1) / PART_MAX)
                .Select(i => deflated.Skip(i * PART_MAX).Take(PART_MAX).ToArray()).ToArray();
        }

        #endregion

        #region Variables

        private const string SERIAL_NUMBER = "ITRAC001";
        private const int PART_MAX = 331;

        private string folder;
        private EventWaitHandle rxEvent;
        private readonly List<byte> rx = new List<byte>();
        private readonly List<byte[]> parts = new List<byte[]>();
        private int inboxRead;
        private int inboxEmail;

        #endregion
    }
}
