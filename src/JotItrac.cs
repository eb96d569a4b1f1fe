#region References

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Ionic.Zlib;
using Microsoft.Win32.SafeHandles;

#endregion

namespace DrareVo
{
    /// <summary>
    /// Deriving from SerialPort lets the plain serial driver use Open, Read, Write and DataReceived
    /// directly on this instance, while the FTDI driver goes through the separate jotFtdi object.
    /// Listing IDisposable again re-maps the interface, so disposal through IDisposable (for
    /// example a using block) calls the Dispose declared below rather than the inherited one.
    /// </summary>
    public class JotItrac : SerialPort, IDisposable
    {
        #region Constants

        public const string EMAIL_SET_HAUL_SAMPLE = "gpsitrac@satmail.example";
        public const string EMAIL_NOTICE = "prawnNotice@satmail.example";
        public const string EMAIL_TEST = "gps@satmail.example";
        public const string EMAIL_SUBJECT_NOTICE = "SUBJECT: Notice -";
        public const string EMAIL_SUBJECT_TEST = "SUBJECT: Test -";
        public const string EMAIL_SUBJECT = "SUBJECT:";
        public const string EMAIL_SET_HAUL = "Set Haul";

        public const string WAYPOINT_HAUL = "H";
        public const string WAYPOINT_HAUL_MANUAL = "h";
        public const string WAYPOINT_SET = "X";
        public const string WAYPOINT_SET_MANUAL = "x";
        public const string WAYPOINT_SAMPLE = "V";
        public const double WAYPOINT_HEADING_INVALID = -1;
        public const double WAYPOINT_SPEED_INVALID = -1;

        public const string ERROR_NO_CONNECTION =
            "No connection to satellite unit. Check unit is on and connected.";

        public const string ERROR_NO_CONNECTION_CANNOT_FIND_ITRAC =
            "No connection to satellite unit. Check unit is on and connected.";

        /// <summary>
        /// Format strings with one {0} slot; the FTDI paths fill it with ERROR_NO_CONNECTION, the
        /// serial paths with the exception message.
        /// </summary>
        public const string ERROR_SATELLITE_READ = "Satellite read error: {0}";
        public const string ERROR_SATELLITE_WRITE = "Satellite write error: {0}";

        /// <summary>
        /// Applied by serialPortInitialize to both ReadTimeout and WriteTimeout, so a blocking
        /// ReadByte during the serial connect probe gives up after 5 s instead of waiting forever
        /// on a silent port.
        /// </summary>
        private const int TIMEOUT_READ_WRITE = 5000; //5[s]

        #endregion

        #region Events

        /// <summary>
        /// Receives a readable message and a severity; every raise of Error in this class passes
        /// ErrorType.Fatal.
        /// </summary>
        public delegate void ErrorEventHandler(string aMessage, ErrorType aErrorType);

        /// <summary>
        /// Raised from Packet_Received with only e.packetGps filled in; the other DataEventArgs
        /// fields stay null.
        /// </summary>
        public delegate void GpsReceivedEventHandler(DataEventArgs e);

        public delegate void LedStatusReceivedEventHandler(DataEventArgs e);

        /// <summary>
        /// Receives the reassembled mail text, or an empty string when a count request finds no
        /// waiting messages.
        /// </summary>
        public delegate void MessageReceivedEventHandler(string aMessage);

        public delegate void ParameterFirmwareReceivedEventHandler(DataEventArgs e);

        public delegate void ParameterGpsAccuracyReceivedEventHandler(DataEventArgs e);

        public delegate void ParameterGpsIntervalReceivedEventHandler(DataEventArgs e);

        public enum ErrorType
        {
            Nonfatal,
            Fatal
        };

        /// <summary>
        /// Backing delegates for the events below; the raising code checks each field for null and
        /// invokes it directly, on whichever thread delivered the bytes that completed the packet.
        /// </summary>
        private ErrorEventHandler errorHandler;
        private GpsReceivedEventHandler gpsReceivedHandler;
        private LedStatusReceivedEventHandler ledStatusReceivedHandler;
        private MessageReceivedEventHandler messageReceivedHandler;
        private ParameterFirmwareReceivedEventHandler parameterFirmwareReceivedHandler;
        private ParameterGpsAccuracyReceivedEventHandler parameterGpsAccuracyReceivedHandler;
        private ParameterGpsIntervalReceivedEventHandler parameterGpsIntervalReceivedHandler;

        public event ErrorEventHandler Error
        {
            // Synchronized add and remove accessors lock on this instance, so concurrent
            // subscribers cannot overwrite each other's Delegate.Combine or Delegate.Remove
            // result.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { errorHandler = (ErrorEventHandler) Delegate.Combine(errorHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { errorHandler = (ErrorEventHandler) Delegate.Remove(errorHandler, value); }
        }

        public event GpsReceivedEventHandler GpsReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { gpsReceivedHandler = (GpsReceivedEventHandler) Delegate.Combine(gpsReceivedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { gpsReceivedHandler = (GpsReceivedEventHandler) Delegate.Remove(gpsReceivedHandler, value); }
        }

        public event LedStatusReceivedEventHandler LedStatusReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ledStatusReceivedHandler = (LedStatusReceivedEventHandler) Delegate.Combine(ledStatusReceivedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ledStatusReceivedHandler = (LedStatusReceivedEventHandler) Delegate.Remove(ledStatusReceivedHandler, value); }
        }

        public event MessageReceivedEventHandler MessageReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { messageReceivedHandler = (MessageReceivedEventHandler) Delegate.Combine(messageReceivedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { messageReceivedHandler = (MessageReceivedEventHandler) Delegate.Remove(messageReceivedHandler, value); }
        }

        public event ParameterFirmwareReceivedEventHandler ParameterFirmwareReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { parameterFirmwareReceivedHandler = (ParameterFirmwareReceivedEventHandler) Delegate.Combine(parameterFirmwareReceivedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { parameterFirmwareReceivedHandler = (ParameterFirmwareReceivedEventHandler) Delegate.Remove(parameterFirmwareReceivedHandler, value); }
        }

        public event ParameterGpsAccuracyReceivedEventHandler ParameterGpsAccuracyReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { parameterGpsAccuracyReceivedHandler = (ParameterGpsAccuracyReceivedEventHandler) Delegate.Combine(parameterGpsAccuracyReceivedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { parameterGpsAccuracyReceivedHandler = (ParameterGpsAccuracyReceivedEventHandler) Delegate.Remove(parameterGpsAccuracyReceivedHandler, value); }
        }

        public event ParameterGpsIntervalReceivedEventHandler ParameterGpsIntervalReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { parameterGpsIntervalReceivedHandler = (ParameterGpsIntervalReceivedEventHandler) Delegate.Combine(parameterGpsIntervalReceivedHandler, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { parameterGpsIntervalReceivedHandler = (ParameterGpsIntervalReceivedEventHandler) Delegate.Remove(parameterGpsIntervalReceivedHandler, value); }
        }

        #endregion

        /// <summary>
        /// These Win32 imports are called only by SerialPortFix and its helpers. SetLastError =
        /// true is what lets SerialPortFix_IoError read the failing call's code through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int FormatMessage(
            int dwFlags,
            HandleRef lpSource,
            int dwMessageId,
            int dwLanguageId,
            StringBuilder lpBuffer,
            int nSize,
            IntPtr arguments);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetCommState(
            SafeFileHandle hFile,
            ref Dcb lpDcb);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetCommState(
            SafeFileHandle hFile,
            ref Dcb lpDcb);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool ClearCommError(
            SafeFileHandle hFile,
            ref int lpErrors,
            ref Comstat lpStat);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(
            string lpFileName,
            int dwDesiredAccess,
            int dwShareMode,
            IntPtr securityAttrs,
            int dwCreationDisposition,
            int dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int GetFileType(
            SafeFileHandle hFile);

        #region ComportDriverType enum

        /// <summary>
        /// Selects how Packet_Send connects and writes: Ftd2xx goes through jotFtdi, SerialPort
        /// through this SerialPort instance.
        /// </summary>
        public enum ComportDriverType
        {
            Ftd2xx,
            SerialPort
        }

        #endregion

        #region Public Methods

        #region Class

        /// <summary>
        /// Subscribes Packet_Received to the shared parser before anything can be sent, so the
        /// first reply already has a handler. ComPortDriver is assigned just before
        /// comportDriverInitialize reads it, so construction takes the Ftd2xx branch and creates
        /// jotFtdi; serialPortInitialize does not run here.
        /// </summary>
        public JotItrac()
        {
            // Default usb driver to ftdi one.
            ComPortDriver = ComportDriverType.Ftd2xx;

            comportDriverInitialize();

            // Keeps partial inbound mail between successive MsgRead packets, so it must exist
            // before the first packet is parsed.
            messageList = new ReceiveMessageList();
            packet = new Packet();
            packet.Received += Packet_Received;
            jotDump = new JotDump();
            jotDump.DumpClass = JotDump.DumpClassType.Itrac;
            // Both counters start at zero for each instance; msgNbr numbers each outgoing part and
            // emailNbr each outgoing mail.
            msgNbr = 0;
            emailNbr = 0;
        }

        /// <summary>
        /// An auto-property: changing it later only changes which branch Packet_Send takes and does
        /// not rerun comportDriverInitialize.
        /// </summary>
        public ComportDriverType ComPortDriver { get; set; }

        /// <summary>
        /// Releases the FTDI wrapper if one was created, then the SerialPort resources. It hides
        /// rather than overrides the base Dispose, so a call through a Component or SerialPort
        /// reference reaches only the base version.
        /// </summary>
        public new void Dispose()
        {
            if (jotFtdi != null)
            {
                jotFtdi.Dispose();
            }
            base.Dispose();
        }

        #endregion

        #region Requests

        #region RequestNotices

        /// <summary>
        /// Starts the mail read loop. The MsgCount reply is handled in Packet_Received, which keeps
        /// requesting reads until the unit reports zero messages.
        /// </summary>
        public void RequestNotices()
        {
            Packet_Send(Packet.PACKET_TYPE_MSG_REQUEST_COUNT, new byte[] {});
        }

        #endregion

        #region RequestGps

        /// <summary>
        /// Returns nothing; the reply arrives later through GpsReceived once Packet.Input has
        /// parsed it and Packet_Received has routed it.
        /// </summary>
        public void RequestGps()
        {
            Packet_Send(Packet.PACKET_TYPE_GPS_REQUEST, new byte[] {});
        }

        #endregion

        #region RequestLedStatus

        /// <summary>
        /// With sequence number 0, this empty-payload request is the 8-byte frame AA 55 11 00 00 11
        /// FF CC. The same request doubles as the connection probe in both connect methods.
        /// </summary>
        public void RequestLedStatus()
        {
            Packet_Send(Packet.PACKET_TYPE_LED_REQUEST, new byte[] {});
        }

        #endregion

        #region RequestParameter

        /// <summary>
        /// A parameter request carries a two-byte big-endian parameter number whose high byte is
        /// 0x00. The reply's ParamNumber is rebuilt the same way and routed by Packet_Received to
        /// the matching event, here ParameterFirmwareReceived.
        /// </summary>
        public void RequestParameterFirmware()
        {
            Packet_Send(Packet.PACKET_TYPE_PARAMETER_REQUEST,
                new[] {(byte) 0x00, Packet.PACKET_TYPE_PARAMETER_REQUEST_MODEL});
        }

        public void RequestParameterGpsAcquisitionInterval()
        {
            Packet_Send(Packet.PACKET_TYPE_PARAMETER_REQUEST,
                new[] {(byte) 0x00, Packet.PACKET_TYPE_PARAMETER_REQUEST_GPS_ACQUISITION_INTERVAL});
        }

        public void RequestParameterGpsThresholdAccuracy()
        {
            Packet_Send(Packet.PACKET_TYPE_PARAMETER_REQUEST,
                new[] {(byte) 0x00, Packet.PACKET_TYPE_PARAMETER_REQUEST_GPS_THRESHOLD_ACCURACY});
        }

        #endregion

        #region Send

        /// <summary>
        /// Compresses the whole mail once, then cuts the compressed bytes into chunks of at most
        /// MSG_RANGE_MAX, one per MSG_REQUEST_SEND packet; all parts share one emailNbr and each
        /// gets its own msgNbr. After the last part, an empty MSG_REQUEST_QUEUED packet follows.
        /// aToAddress and aCcAddress must be non-null, since SendMessage.Compress reads their
        /// Count.
        /// </summary>
        public void Send(
            List<string> aToAddress,
            List<string> aCcAddress,
            string aSubject,
            string aBodyText)
        {
            const int MSG_RANGE_MAX = 331;

            SendMessage sendMessage = new SendMessage(aToAddress, aCcAddress, DateTime.Now, aSubject, aBodyText);
            byte[] buffer = sendMessage.Compress();

            /* Send packages to the Itrac */
            byte numberOfMessages = (byte) Math.Ceiling(buffer.Length / (float) MSG_RANGE_MAX);
            // The part count is the ceiling of the compressed length over 331: a 700-byte buffer
            // gives 3 parts of 331, 331 and 38 bytes. The count is held in a byte, so it stays
            // exact only for buffers up to 255 × 331 = 84,405 bytes.
            for (byte index = 0; index < numberOfMessages; index++)
            {
                // The calculation below determines how to arive to 0 if we have number of remain
                // is MSG_RANGE_MAX or less value.
                int numberRemain = Math.Min(buffer.Length - index*MSG_RANGE_MAX, MSG_RANGE_MAX);
                // Each part is a 9-byte header plus its chunk: type, msgNbr (2), length (2),
                // emailNbr (2), a part index starting at 1, and the part total.
                byte[] data = new byte[9 + numberRemain];
                data[0] = Packet.PACKET_MSG_TYPE_COMPRESS;
                // BitConverter.GetBytes returns host byte order. On a little-endian host element 1
                // is the high byte, so these pairs put each 16-bit value on the wire high byte
                // first.
                data[1] = BitConverter.GetBytes(msgNbr)[1];
                data[2] = BitConverter.GetBytes(msgNbr)[0];

                // Incremented per part, not per mail; ushort arithmetic wraps from 65535 back to
                // 0.
                msgNbr++;

                // The length counts the chunk plus the 4 header bytes after this field (emailNbr,
                // part number, part total). A full 331-byte chunk gives 335, sent as 01 4F;
                // PacketReceivedMsgRead.MsgLength subtracts the same 4 on receipt.
                data[3] = BitConverter.GetBytes(numberRemain + 4)[1];
                data[4] = BitConverter.GetBytes(numberRemain + 4)[0];
                data[5] = BitConverter.GetBytes(emailNbr)[1];
                data[6] = BitConverter.GetBytes(emailNbr)[0];
                data[7] = (byte) (index + 1);
                data[8] = numberOfMessages;

                // Pack the data with truncated buffer
                for (int ii = 0; ii < numberRemain; ii++)
                {
                    // index is a byte and so always below 331, which makes index % MSG_RANGE_MAX
                    // equal to index and the source offset index × 331; part 2 (index 1) copies
                    // from buffer[331] on.
                    data[9 + ii] = buffer[index%MSG_RANGE_MAX*MSG_RANGE_MAX + ii];
                }

                Packet_Send(Packet.PACKET_TYPE_MSG_REQUEST_SEND, data);
            }

            // emailNbr advances only after every part of this mail has gone out, so all its parts
            // carry the same value.
            emailNbr++;
            // The reply, type 0x0a, parses as PacketReceivedMsgQueued and reaches the default
            // branch of Packet_Received, which leaves the port open.
            Packet_Send(Packet.PACKET_TYPE_MSG_REQUEST_QUEUED, new byte[] {});
        }

        #endregion

        #endregion

        #endregion

        #region Private Methods

        #region comportDriverInitialize

        /// <summary>
        /// Creates only what the chosen driver needs: the FTDI wrapper, or the line settings on
        /// this SerialPort. ComPortDriver must be set before this runs.
        /// </summary>
        private void comportDriverInitialize()
        {
            switch (ComPortDriver)
            {
                    #region Ftd2xx

                case ComportDriverType.Ftd2xx:
                    jotFtdi = new JotFtdi();
                    break;

                    #endregion

                    #region ComPort

                case ComportDriverType.SerialPort:
                    serialPortInitialize();
                    break;

                    #endregion
            }
        }

        #endregion

        #region Packet_Received

        /// <summary>
        /// Runs synchronously inside Packet.Input for each complete frame whose checksum matches.
        /// closeComPort starts true, so single-reply requests (GPS, LED, parameter, and a mail
        /// count of zero) end the FTDI session. The mail read loop and the other packet types keep
        /// it open for the next exchange.
        /// </summary>
        private void Packet_Received(Packet.PacketType aPacketType, DataEventArgs e)
        {
            bool closeComPort = true;

            switch (aPacketType)
            {
                case Packet.PacketType.GpsPosition:
                    if (gpsReceivedHandler != null)
                        gpsReceivedHandler(e);
                    break;

                case Packet.PacketType.Led:
                    if (ledStatusReceivedHandler != null)
                        ledStatusReceivedHandler(e);
                    break;

                // A non-zero count starts a read of the first waiting message, echoing its number
                // bytes in the order they arrived. A zero count ends the loop and signals the
                // caller with an empty string.
                case Packet.PacketType.MsgCount:
                    if (e.packetMsgCount.NumberOfMessage() > 0)
                    {
                        Packet_Send(Packet.PACKET_TYPE_MSG_REQUEST_READ,
                            e.packetMsgCount.FirstMessageNumber());
                        closeComPort = false;
                    }
                    else
                    {
                        if (messageReceivedHandler != null)
                            messageReceivedHandler("");
                    }
                    break;

                // Files this part under its email number. The part may complete a multi-part mail
                // or only add to one that is still incomplete.
                case Packet.PacketType.MsgRead:
                    messageList.AddMessage(e.packetMsgRead.Email(), e.packetMsgRead.PartNumber(),
                        e.packetMsgRead.NumberOfParts(), e.packetMsgRead.MsgData());

                    // The parser stores the two wire bytes swapped, writing the first to index 1.
                    // Exchanging them restores wire order before the number is echoed in the
                    // termination request. This changes the parsed packet's own array in place.
                    byte[] number = e.packetMsgRead.MsgNumber();
                    byte nLow = number[0];
                    number[0] = number[1];
                    number[1] = nLow;
                    Packet_Send(Packet.PACKET_TYPE_MSG_REQUEST_TERMINATED, number);

                    // Returns the text of a complete, unread mail. While parts are still missing
                    // it returns an empty string, and no event is raised for this packet.
                    var message = messageList.GetMessage();

                    if (message.Length > 0)
                        if (messageReceivedHandler != null)
                            messageReceivedHandler(message);

                    // Drops mails already delivered and any past the age limit before the next
                    // count is requested.
                    messageList.CleanUp();

                    // Requesting the count again closes the loop: every read is followed by a
                    // count until the unit answers zero, at which point the MsgCount branch lets
                    // the port close.
                    Packet_Send(Packet.PACKET_TYPE_MSG_REQUEST_COUNT, new byte[] {});
                    closeComPort = false;
                    break;

                // Parameter replies are told apart by the parameter number echoed in the reply. A
                // number matching none of the three raises nothing but still falls through to
                // closing the port.
                case Packet.PacketType.Parameter:
                    switch (e.packetParameter.ParamNumber)
                    {
                        case Packet.PACKET_TYPE_PARAMETER_REQUEST_MODEL:
                            if (parameterFirmwareReceivedHandler != null)
                                parameterFirmwareReceivedHandler(e);
                            break;

                        case Packet.PACKET_TYPE_PARAMETER_REQUEST_GPS_ACQUISITION_INTERVAL:
                            if (parameterGpsIntervalReceivedHandler != null)
                                parameterGpsIntervalReceivedHandler(e);
                            break;

                        case Packet.PACKET_TYPE_PARAMETER_REQUEST_GPS_THRESHOLD_ACCURACY:
                            if (parameterGpsAccuracyReceivedHandler != null)
                                parameterGpsAccuracyReceivedHandler(e);
                            break;
                    }
                    break;

                // Acknowledgement, MsgQueued and MsgStatus packets land here; they raise no event
                // and leave the connection open.
                default:
                    closeComPort = false;
                    break;
            }

            // Detaching ftdiPortRead before Close stops bytes still arriving from this session
            // from being fed into the parser.
            if (closeComPort)
            {
                jotFtdi.ReadEvent -= ftdiPortRead;
                jotFtdi.Close();
            }
        }

        #endregion

        #region Packet_Send

        /// <summary>
        /// Encodes one frame with the shared Packet, which also advances its sequence number, and
        /// hands it to the active driver. Both write paths connect first if the link is closed.
        /// </summary>
        private void Packet_Send(byte aPackType, byte[] aData)
        {
            switch (ComPortDriver)
            {
                    #region Ftdi

                case ComportDriverType.Ftd2xx:
                    ftdiPortWrite(packet.Output(PortName, aPackType, aData));
                    // Remove first to avoid overwrite the dirty byte
                    jotFtdi.ReadEvent -= ftdiPortRead;
                    // Removing a handler that is not attached does nothing, so this
                    // remove-then-add pair leaves ftdiPortRead attached exactly once however many
                    // packets are sent.
                    jotFtdi.ReadEvent += ftdiPortRead;
                    break;

                    #endregion

                    #region ComPort

                case ComportDriverType.SerialPort:
                    serialPortWrite(packet.Output(PortName, aPackType, aData));
                    break;

                    #endregion
            }
        }

        #endregion

        /////////////////////////////////////////////////////////////////////////////////////////

        #region ftdiPortConnect

        private bool ftdiPortConnect()
        {
            // Returns true if the FTDI link is already open. Otherwise it scans every serial
            // number reported by jotFtdi and keeps the first device that both opens and passes the
            // LED probe; devices that fail are closed, with a 1 s pause before the next try.
            bool connect = false;
            try
            {
                if (jotFtdi.IsOpen())
                {
                    connect = true;
                }
                else
                {
                    // Detached during probing so the probe reply is read directly by
                    // ftdiPortIsItrac instead of being fed to the packet parser; Packet_Send
                    // reattaches it after the write.
                    jotFtdi.ReadEvent -= ftdiPortRead;
                    List<string> serialNumbers = jotFtdi.GetDeviceSerialNumbers();
                    foreach (string serialNumber in serialNumbers)
                    {
                        if (jotFtdi.Open(serialNumber) && ftdiPortIsItrac())
                        {
                            connect = true;
                            break;
                        }
                        jotFtdi.Close();
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception e)
            {
                // The catch sits outside the loop, so an exception on any one device, including
                // one rethrown by ftdiPortIsItrac, ends the whole scan with false and the device
                // closed.
                connect = false;
                jotDump.Write(e.Message);
                jotFtdi.Close();
            }
            return connect;
        }

        #endregion

        #region ftdiPortIsItrac
    
        /// <summary>
        /// Writes an LED request, waits 300 ms and reads up to 14 bytes, the size of an LED
        /// response: AA 55 12, sequence, four LED bytes, network ack, application ack, two checksum
        /// bytes, FF CC. Returns true only if every checked byte and the checksum match.
        /// </summary>
        private bool ftdiPortIsItrac()
        {
            /* Return true if detected port is Itrac port */

            bool itrac = false;

            try
            {
                if (jotFtdi.IsOpen())
                {
                    byte[] buffer = packet.Output(jotFtdi.SerialNumber, Packet.PACKET_TYPE_LED_REQUEST, new byte[] { });
                    jotDump.Write(
                        string.Format("Check ftdi is iTrac {0} write:{1}",
                            jotFtdi.SerialNumber, BitConverter.ToString(buffer)));

                    jotFtdi.Write(buffer);
                    Thread.Sleep(300);

                    // If fewer than 14 bytes are available after the wait, the probe fails; bytes
                    // beyond the fourteenth are left unread.
                    byte[] read = new byte[14];
                    byte index = 0;
                    // checksum adds bytes 2 to 8 (type through network ack), the same span
                    // Packet.Input verifies, leaving out the application ack at index 9.
                    ushort checksum = 0;

                    while (jotFtdi.ReadBytesAvailable() > 0 && index < 14)
                    {
                        read[index] = jotFtdi.ReadByte();
                        if (index >= 2 && index <= 8)
                        {
                            checksum += read[index];
                        }
                        index++;
                    }

                    jotDump.Write(
                        string.Format("Check ftdi is iTrac {0} read:{1}",
                            jotFtdi.SerialNumber, BitConverter.ToString(read)));

                    if (index != 14)
                    {
                        jotDump.Write(string.Format(
                            "Check ftdi is iTrac {0} read {1} bytes expected {2}",
                            jotFtdi.SerialNumber, index, 14));
                    }
                    else if (read[0] == 0xaa && read[1] == 0x55 && read[2] == 0x12)
                    {
                        // Each status byte must fall in these ranges: power 0–1, GPS and satellite
                        // 0–3, message 0, 1 or 4, and network ack 0–1.
                        if (read[4] == 0x00 || read[4] == 0x01)
                        {
                            if (read[5] >= 0x00 && read[5] <= 0x03 &&
                                read[6] >= 0x00 && read[6] <= 0x03)
                            {
                                if (read[7] == 0x00 || read[7] == 0x01 || read[7] == 0x04)
                                {
                                    if (read[8] == 0x00 || read[8] == 0x01)
                                    {
                                        if (read[12] == 0xff && read[13] == 0xcc)
                                        {
                                            // The 16-bit sum is compared high byte first with
                                            // bytes 10 and 11; a sum of 0x0113 must appear as 01
                                            // 13.
                                            byte[] chk = new byte[2];
                                            chk[0] = (byte) (checksum >> 8);
                                            chk[1] = (byte) checksum;

                                            itrac = (chk[0] == read[10] && chk[1] == read[11]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or write failure is rethrown with the serial number added;
                // ftdiPortConnect catches it and ends the scan.
                itrac = false;
                throw new Exception(string.Format("Check ftdi is iTrac {0} error, {1}",
                    jotFtdi.SerialNumber, e.Message));
            }

            return itrac; 
        }

        #endregion

        #region ftdiPortRead

        /// <summary>
        /// Handles jotFtdi.ReadEvent. A non-empty error message is turned into an exception, so
        /// both failure kinds share one path that detaches the handler and raises a fatal Error.
        /// Data bytes go one at a time into Packet.Input, which may call Packet_Received, and so
        /// the public events, before this method returns.
        /// </summary>
        private void ftdiPortRead(byte[] aData, string aErrorMessage)
        {
            string dumpOut = "read ftdi {0}:{1}";

            try
            {
                // An empty message means the read succeeded. A null message throws here and is
                // handled like a read error.
                if (aErrorMessage.Length == 0)
                {
                    if (aData.Length > 0)
                    {
                        jotDump.Write(string.Format(dumpOut, jotFtdi.SerialNumber,
                            BitConverter.ToString(aData).Replace("-", " ")));

                        for (int i = 0; i < aData.Length; i++)
                            packet.Input(jotFtdi.SerialNumber, aData[i]);
                    }
                }
                else
                {
                    throw new Exception(aErrorMessage);
                }
            }
            catch (Exception e)
            {
                jotFtdi.ReadEvent -= ftdiPortRead;

                jotDump.Write(string.Format(dumpOut, jotFtdi.SerialNumber, e.Message));

                if (errorHandler != null)
                    errorHandler(string.Format(ERROR_SATELLITE_READ, ERROR_NO_CONNECTION),
                        ErrorType.Fatal);
            }
        }

        #endregion

        #region ftdiPortWrite

        /// <summary>
        /// Connects on demand, possibly scanning every FTDI device, before writing. A failed
        /// connection or a failed write detaches ftdiPortRead and raises a fatal Error instead of
        /// throwing.
        /// </summary>
        private void ftdiPortWrite(byte[] aData)
        {
            string dumpOut = "write ftdi {0}:{1}";

            if (ftdiPortConnect())
            {
                try
                {
                    jotDump.Write(string.Format(dumpOut, jotFtdi.SerialNumber,
                        BitConverter.ToString(aData).Replace("-", " ")));
                    jotFtdi.Write(aData);
                }
                catch (Exception e)
                {
                    jotFtdi.ReadEvent -= ftdiPortRead;
                    jotDump.Write(string.Format(dumpOut, jotFtdi.SerialNumber,
                        e.Message));
                    if (errorHandler != null)
                        errorHandler(string.Format(ERROR_SATELLITE_WRITE,
                            ERROR_NO_CONNECTION), ErrorType.Fatal);
                }
            }
            else
            {
                jotFtdi.ReadEvent -= ftdiPortRead;
                jotDump.Write(string.Format(dumpOut, jotFtdi.SerialNumber,
                    ERROR_NO_CONNECTION));
                if (errorHandler != null)
                    errorHandler(ERROR_NO_CONNECTION, ErrorType.Fatal);
            }
        }

        #endregion

        /////////////////////////////////////////////////////////////////////////////////////////

        #region serialPortConnect

        private bool serialPortConnect()
        {
            //Serial port is used to connect the Itrac to the software

            bool connect = false;
            // Same contract as ftdiPortConnect for the serial driver: an open port counts as
            // connected. Otherwise each system port name is tried in turn, and the first that
            // answers the LED probe correctly stays open with serialPortRead attached to
            // DataReceived.
            if (IsOpen)
            {
                connect = true;
            }
            else
            {
                // Detached so the probe reply is consumed by the blocking serialPortRead() below
                // rather than by the event handler.
                DataReceived -= serialPortRead;
                string[] ports = GetPortNames();
                foreach (string port in ports)
                {
                    try
                    {
                        // Serial Port fix used to get around permission denied Port open error
                        PortName = port;
            
                        // PortName can be set only while the port is closed, which holds here.
                        // SerialPortFix must succeed before Open, so a port whose device cannot be
                        // opened or configured natively is skipped.
                        if (SerialPortFix())
                        {
                            Open();
                            if (IsOpen)
                            {
                                byte[] buffer = packet.Output(PortName, Packet.PACKET_TYPE_LED_REQUEST,
                                    new byte[] { });
                                jotDump.Write(
                                    string.Format("Connect {0} write:{1}",
                                        PortName, BitConverter.ToString(buffer).Replace("-", " ")));

                                Write(buffer, 0, buffer.Length);

                                // Synchronous probe that reads the reply byte by byte and returns
                                // true only for a well-formed LED response.
                                if (serialPortRead())
                                {
                                    // The event handler is attached only after the probe succeeds,
                                    // so from here on incoming bytes go to the packet parser.
                                    DataReceived += serialPortRead;
                                    connect = true;
                                    break;
                                }
                                Close();
                                Thread.Sleep(1000);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Unlike the FTDI scan, this catch is inside the loop: a failing port is
                        // logged, closed if open, and the scan moves on to the next name.
                        jotDump.Write(
                            string.Format("ConnectComPort {0} {1}",
                                PortName, e.Message));
                        try
                        {
                            if (IsOpen)
                            {
                                Close();
                            }
                        }
                        catch (Exception e2)
                        {
                            jotDump.Write(
                                string.Format("ConnectComPort {0} {1}",
                                    PortName, e2.Message));
                        }
                    }
                }
            }
            return connect;
        }

        #endregion

        #region serialPortInitialize

        /// <summary>
        /// Fixed line settings of 9600 baud, 8 data bits, no parity, one stop bit and no flow
        /// control; called only from comportDriverInitialize for the SerialPort driver.
        /// </summary>
        private void serialPortInitialize()
        {
            BaudRate = 9600;
            Parity = Parity.None;
            DataBits = 8;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            ReadTimeout = TIMEOUT_READ_WRITE;
            WriteTimeout = TIMEOUT_READ_WRITE;
        }

        #endregion

        #region serialPortRead

        /// <summary>
        /// Validates a 14-byte LED response read with ReadByte. It checks the header AA 55 12, the
        /// trailer FF CC and the value ranges of bytes 4 to 8; the sequence byte, application ack
        /// and checksum bytes (indices 3 and 9–11) are read but not tested. It stops at the first
        /// mismatch, at a read error or timeout, or after a 0xcc at index 13.
        /// </summary>
        private bool serialPortRead()
        {
            bool connect = true;
            int readCount = 0;
            bool isRunning = true;
            while (isRunning)
            {
                try
                {
                    // ReadByte blocks for up to ReadTimeout. On a silent port it throws
                    // TimeoutException, which the catch turns into false.
                    var read = (byte) ReadByte();
                    jotDump.Write(string.Format("Connect {0} read:{1}", PortName, read.ToString("x")));
                    // readCount is the byte's position within the response; positions without a
                    // case are accepted as read.
                    switch (readCount)
                    {
                        case 0:
                            if (read != 0xaa)
                                connect = false;
                            break;

                        case 1:
                            if (read != 0x55)
                                connect = false;
                            break;

                        case 2:
                            if (read != 0x12)
                                connect = false;
                            break;

                        case 4:
                            if (read != 0 && read != 1)
                                connect = false;
                            break;

                        case 5:
                            if (read != 0 && read != 1 && read != 2 && read != 3)
                                connect = false;
                            break;

                        case 6:
                            if (read != 0 && read != 1 && read != 2 && read != 3)
                                connect = false;
                            break;

                        case 7:
                            if (read != 0 && read != 1 && read != 4)
                                connect = false;
                            break;

                        case 8:
                            if (read != 0 && read != 1)
                                connect = false;
                            break;

                        case 12:
                            if (read != 0xff)
                                connect = false;
                            break;

                        case 13:
                            if (read != 0xcc)
                                connect = false;
                            else
                                isRunning = false;
                            break;
                    }

                    readCount++;

                    // Leaves at the first bad byte without reading the rest; the caller then
                    // closes the port and moves on.
                    if (!connect)
                        break;
                }
                catch (Exception e)
                {
                    jotDump.Write(
                        string.Format("Connect {0} read:{1}",
                            PortName, e.Message));
                    connect = false;
                    break;
                }
            }

            jotDump.Write(string.Format("Connect {0} {1}", PortName, (connect?"True":"False")));

            return connect;
        }

        #endregion

        #region serialPortRead

        /// <summary>
        /// Handles DataReceived. SerialPort raises that event on a secondary thread, so
        /// Packet_Received and the public events it raises run on that thread too. The handler
        /// reads what BytesToRead reported on entry and feeds each byte to the parser; bytes
        /// arriving later trigger another event.
        /// </summary>
        private void serialPortRead(object sender, SerialDataReceivedEventArgs e)
        {
            //Event Handler that receives data from the serial port

            string dumpOut = "read {0}:{1}";

            try
            {
                if (((SerialPort) sender).BytesToRead > 0)
                {
                    int count = ((SerialPort) sender).BytesToRead;
                    var buffer = new byte[count];
                    // Read may return fewer bytes than requested, so only bytesRead bytes are
                    // passed to the parser.
                    var bytesRead = Read(buffer, 0, count);

                    jotDump.Write(string.Format(dumpOut, PortName,
                        BitConverter.ToString(buffer).Replace("-", " ")));

                    for (int i = 0; i < bytesRead; i++)
                        packet.Input(PortName, buffer[i]);
                }
            }
            catch (Exception ex)
            {
                jotDump.Write(string.Format(dumpOut, PortName, ex.Message));
                // A read failure is reported as fatal with the exception text, but the handler
                // stays attached, unlike the FTDI read path.
                if (errorHandler != null)
                    errorHandler(string.Format(ERROR_SATELLITE_READ, ex.Message), ErrorType.Fatal);
            }
        }

        #endregion

        #region serialPortWrite

        /// <summary>
        /// Serial counterpart of ftdiPortWrite: it connects, probing ports if needed, then writes
        /// the whole frame. Failures raise a fatal Error rather than throwing.
        /// </summary>
        private void serialPortWrite(byte[] aData)
        {
            string dumpOut = "write {0}:{1}";

            if (serialPortConnect())
            {
                try
                {
                    jotDump.Write(string.Format(dumpOut, PortName, 
                        BitConverter.ToString(aData).Replace("-", " ")));
                    Write(aData, 0, aData.Length);
                }
                catch (Exception e)
                {
                    jotDump.Write(string.Format(dumpOut, PortName, e.Message));
                    if (errorHandler != null)
                        errorHandler(string.Format(ERROR_SATELLITE_WRITE, e.Message), ErrorType.Fatal);
                }
            }
            else
            {
                jotDump.Write(string.Format(dumpOut, PortName, ERROR_NO_CONNECTION));
                if (errorHandler != null)
                    errorHandler(ERROR_NO_CONNECTION, ErrorType.Fatal);
            }
        }
            

        #endregion

        #region SerialPortFix

        /// <summary>
        ///     Disables the serial port error processing
        /// </summary>
        /// <returns>Success or not?</returns>
        private bool SerialPortFix()
        {
            // Opens the port's device path natively, checks the handle's file type, reads the DCB,
            // clears bit 14 of Flags (mask 0xFFFFBFFF) and writes the DCB back. It then closes the
            // handle so SerialPort.Open can take the port. Returns false when the device cannot be
            // opened, has another file type, or a comm-state call throws.
            bool success = false;
            // The \\.\ prefix selects the Win32 device namespace, which CreateFile needs for port
            // names such as COM10 and above.
            SafeFileHandle handle = CreateFile(@"\\.\" + PortName,
                unchecked((int) 0xC0000000),
                0,
                IntPtr.Zero,
                0x3,
                0x40000000,
                IntPtr.Zero);
            if (!handle.IsInvalid)
            {
                try
                {
                    // This return is inside the try, so the finally block still runs and the
                    // handle is closed on this path too.
                    if (GetFileType(handle) != 0x0002)
                    {
                        return false;
                    }
                    // Get the comm state
                    var state = new Dcb();
                    SerialPortFix_GetCommStateNative(ref state, ref handle);

                    // Disable error processing
                    state.Flags &= 0xFFFFBFFF;

                    // Reset the comm state
                    SerialPortFix_SetCommStateNative(ref state, ref handle);

                    //Success
                    success = true;
                }
                catch (Exception ex)
                {
                    jotDump.Write(string.Format("PortFix {0} {1}",
                        PortName, ex.Message));
                    success = false;
                }
                finally
                {
                    // Close the handle
                    handle.Close();
                    handle = null;
                }
            }
            return success;
        }

        /// <summary>
        ///     Gets the state of the comm device
        /// </summary>
        /// <param name="lpDcb">The Dcb.</param>
        /// <param name="aHandle">The handle.</param>
        private void SerialPortFix_GetCommStateNative(ref Dcb lpDcb, ref SafeFileHandle aHandle)
        {
            // Makes up to 10 attempts, each first clearing pending comm errors. A failed
            // ClearCommError throws at once, while a failed GetCommState throws only on the tenth
            // attempt; SerialPortFix catches the resulting IOException.
            int errors = 0;
            var stat = new Comstat();

            for (int i = 0; i < 10; i++)
            {
                // Clear the errors
                if (!ClearCommError(aHandle, ref errors, ref stat))
                {
                    SerialPortFix_IoError();
                }

                // Get the comm state
                if (GetCommState(aHandle, ref lpDcb))
                {
                    break;
                }

                if (i == 9)
                    SerialPortFix_IoError();
            }
        }

        /// <summary>
        ///     Sets the state of the comm device
        /// </summary>
        /// <param name="lpDcb">The Dcb.</param>
        /// <param name="aHandle">The handle.</param>
        private void SerialPortFix_SetCommStateNative(ref Dcb lpDcb, ref SafeFileHandle aHandle)
        {
            // Same retry pattern as the get helper, applied to SetCommState with the modified DCB.
            int errors = 0;
            var stat = new Comstat();

            for (int i = 0; i < 10; i++)
            {
                // Clear the errors
                if (!ClearCommError(aHandle, ref errors, ref stat))
                {
                    SerialPortFix_IoError();
                }

                // Set the comm state
                if (SetCommState(aHandle, ref lpDcb))
                {
                    break;
                }

                if (i == 9)
                    SerialPortFix_IoError();
            }
        }

        /// <summary>
        ///     Throws an exception for the last Win32 error code
        /// </summary>
        private static void SerialPortFix_IoError()
        {
            // Must run directly after the failing P/Invoke, before any other call can overwrite
            // the thread's last-error value.
            int lastWin32ErrorCode = Marshal.GetLastWin32Error();
            throw new IOException(SerialPortFix_GetMessage(lastWin32ErrorCode), SerialPortFix_MakeHrFromErrorCode(lastWin32ErrorCode));
        }

        /// <summary>
        ///     Gets the error message for the specified Win32 error code
        /// </summary>
        /// <param name="aErrorCode">The error code.</param>
        /// <returns>The error message</returns>
        private static string SerialPortFix_GetMessage(int aErrorCode)
        {
            // 0x200 gives a 512-character buffer. FormatMessage returns the number of characters
            // written, so 0 means the lookup failed and the fixed fallback text is used.
            var lpBuffer = new StringBuilder(0x200);
            if (
                FormatMessage(0x3200, new HandleRef(null, IntPtr.Zero), aErrorCode, 0, lpBuffer,
                    lpBuffer.Capacity, IntPtr.Zero) != 0)
            {
                return lpBuffer.ToString();
            }
            return "SerialPortFix: Unknown Error";
        }

        /// <summary>
        ///     Makes a HRESULT value from a Win32 error code
        /// </summary>
        /// <param name="aErrorCode">The error code.</param>
        /// <returns>The HRESULT value</returns>
        private static int SerialPortFix_MakeHrFromErrorCode(int aErrorCode)
        {
            // Puts the Win32 code in the low bits under 0x8007 in the high word; code 5 becomes
            // 0x80070005.
            return (unchecked((int) 0x80070000) | aErrorCode);
        }

        #endregion

        #endregion

        #region Embedded classes

        #region DataEventArgs class

        /// <summary>
        /// Each constructor fills exactly one field, chosen by overload from the static type of its
        /// argument. Readers must know which field applies, as Packet_Received does by switching on
        /// the packet type. The parameterless form, which packet types without their own Data
        /// override return, carries nothing.
        /// </summary>
        public class DataEventArgs : EventArgs
        {
            public EventArgs eventArgs;
            public string msg;
            public uint msgNumber;
            public PacketReceivedGpsPosition packetGps;
            public PacketReceivedLed packetLed;
            public PacketReceivedParameter packetParameter;
            public PacketReceivedMsgCount packetMsgCount;
            public PacketReceivedMsgStatus packetMsgStatus;
            public PacketReceivedMsgQueued packetMsgQueued;
            public PacketReceivedMsgDelete packetMsgDelete;
            public PacketReceivedMsgSend packetMsgSend;
            public PacketReceivedMsgRead packetMsgRead;

            public DataEventArgs() { }

            public DataEventArgs(EventArgs aEventArgs)
            {
                eventArgs = aEventArgs;
            }

            public DataEventArgs(uint aMsgNumber)
            {
                msgNumber = aMsgNumber;
            }

            public DataEventArgs(string aString)
            {
                msg = aString;
            }

            public DataEventArgs(PacketReceivedLed aPacketLed)
            {
                packetLed = aPacketLed;
            }

            public DataEventArgs(PacketReceivedParameter aPacketParameter)
            {
                packetParameter = aPacketParameter;
            }

            public DataEventArgs(PacketReceivedGpsPosition aPacketGPS)
            {
                packetGps = aPacketGPS;
            }

            public DataEventArgs(PacketReceivedMsgCount aPacketMsgCount)
            {
                packetMsgCount = aPacketMsgCount;
            }

            public DataEventArgs(PacketReceivedMsgStatus aPacketStatus)
            {
                packetMsgStatus = aPacketStatus;
            }

            public DataEventArgs(PacketReceivedMsgQueued aPacketMsgQueued)
            {
                packetMsgQueued = aPacketMsgQueued;
            }

            public DataEventArgs(PacketReceivedMsgDelete aPacketDelete)
            {
                packetMsgDelete = aPacketDelete;
            }

            public DataEventArgs(PacketReceivedMsgSend aPacketSend)
            {
                packetMsgSend = aPacketSend;
            }

            public DataEventArgs(PacketReceivedMsgRead aPacketRead)
            {
                packetMsgRead = aPacketRead;
            }
        }

        #endregion

        #region Packet class

        /// <summary>
        /// Receives byte-oriented packet and parses packet.
        /// Call input() with each byte that the tracker sends to
        /// the base station.
        /// Received packet will call the PacketReceived object
        /// to parse each byte in the packet.
        /// </summary>
        public class Packet
        {
            #region Public Constants

            /* Message Type */
            public const byte PACKET_MSG_TYPE_TEXT = 0x03;
            /// <summary>
            /// Message type byte that Send writes at the start of every outgoing mail part and that
            /// isMsgTypeCompress compares on incoming reads.
            /// </summary>
            public const byte PACKET_MSG_TYPE_COMPRESS = 0x02;

            #endregion

            #region Private Constants

            /* Packet structure */
            private const byte PACKET_END_START = 0xff;
            /// <summary>
            /// Every frame starts AA 55 and ends FF CC. After any trailer mismatch, Input waits for
            /// a new AA to resynchronise.
            /// </summary>
            private const byte PACKET_END_END = 0xcc;
            private const byte PACKET_HEADER_START = 0xaa;
            private const byte PACKET_HEADER_END = 0x55;


            /* Packet Types */
            public const byte PACKET_TYPE_MSG_REQUEST_SEND = 0x01;
            private const byte PACKET_TYPE_MSG_REQUEST_STATUS = 0x02;

            public const byte PACKET_TYPE_MSG_REQUEST_COUNT = 0x03;
            public const byte PACKET_TYPE_MSG_REQUEST_READ = 0x04;
            private const byte PACKET_TYPE_MSG_REQUEST_DELETE = 0x05;

            private const byte PACKET_TYPE_MSG_RESPONSE_DELETE = 0x06;
            /// <summary>
            /// Delete and status responses share type 0x06. Input tests only the status constant,
            /// so a 0x06 frame is parsed as PacketReceivedMsgStatus.
            /// </summary>
            private const byte PACKET_TYPE_MSG_RESPONSE_STATUS = 0x06;
            private const byte PACKET_TYPE_MSG_RESPONSE_READ = 0x07;
            private const byte PACKET_TYPE_MSG_RESPONSE_COUNT = 0x08;

            public const byte PACKET_TYPE_MSG_REQUEST_QUEUED = 0x09;
            public const byte PACKET_TYPE_MSG_RESPONSE_QUEUED = 0x0a;
            public const byte PACKET_TYPE_GPS_REQUEST = 0x0b;
            private const byte PACKET_TYPE_GPS_RESPONSE = 0x0c;

            public const byte PACKET_TYPE_MSG_REQUEST_TERMINATED = 0x0f;

            public const byte PACKET_TYPE_LED_REQUEST = 0x11;
            private const byte PACKET_TYPE_LED_RESPONSE = 0x12;

            public const byte PACKET_TYPE_PARAMETER_REQUEST = 0x15;
            /// <summary>
            /// Sent as the low byte of the two-byte payload of a 0x15 request, and matched against
            /// ParamNumber in Packet_Received.
            /// </summary>
            public const byte PACKET_TYPE_PARAMETER_REQUEST_MODEL = 0x01;
            public const byte PACKET_TYPE_PARAMETER_REQUEST_GPS_ACQUISITION_INTERVAL = 0x02;
            public const byte PACKET_TYPE_PARAMETER_REQUEST_GPS_THRESHOLD_ACCURACY = 0x03;
            private const byte PACKET_TYPE_PARAMETER_RESPONSE = 0x16;

            #endregion

            #region Public Enums

            /// <summary>
            /// Frame states in wire order: HeaderStart, HeaderEnd, Type, Data, CheckSumStart,
            /// CheckSumEnd, EndStart, EndEnd, then back to HeaderStart.
            /// </summary>
            public enum PacketState
            {
                HeaderStart,
                HeaderEnd,
                CheckSumStart,
                CheckSumEnd,
                Data,
                EndStart,
                EndEnd,
                Type
            }

            /// <summary>
            /// Each PacketReceived subclass sets its own value in its constructor, and Input passes
            /// it to Received together with the parsed data.
            /// </summary>
            public enum PacketType
            {
                Acknowledgement,
                GpsPosition,
                Parameter,
                Led,
                MsgRead,
                MsgCount,
                MsgDelete,
                MsgQueued,
                MsgSend,
                MsgStatus,
            }

            #endregion

            #region Events

            public delegate void ReceivedEventHandler(PacketType aPacketType, DataEventArgs e);

            private ReceivedEventHandler receivedHandler;

            public event ReceivedEventHandler Received
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add { receivedHandler = (ReceivedEventHandler) Delegate.Combine(receivedHandler, value); }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove { receivedHandler = (ReceivedEventHandler) Delegate.Remove(receivedHandler, value); }
            }

            #endregion

            #region Private Variables

            /// <summary>
            /// Parser state persists across Input calls, so a frame split over several reads is
            /// still assembled; both drivers feed this one instance.
            /// </summary>
            private PacketState packetState;
            /// <summary>
            /// Compared by its low 16 bits with the received checksum, so carries above bit 15 are
            /// ignored. For an LED reply of type 12, sequence 00, LED bytes 01 00 00 00 and network
            /// ack 01, it reaches 0x14.
            /// </summary>
            private uint checkSumCalulated;
            private uint checkSum;

            /// <summary>
            /// Outgoing sequence counter that Output stamps into byte 3 of every frame; byte
            /// arithmetic wraps it from 255 to 0.
            /// </summary>
            private byte sequenceNumber;

            /// <summary>
            /// The current payload parser, replaced at every Type byte so each frame starts with
            /// fresh field state.
            /// </summary>
            private PacketReceived packetReceived;
            /// <summary>
            /// Hex text of every byte since the last logged frame, including noise skipped while
            /// looking for a header; it is cleared when a frame is accepted or rejected.
            /// </summary>
            private string dumpData;
            private JotDump jotDump;
            #endregion

            #region Public Methods

            public Packet()
            {
                packetReceived = new PacketReceived();
                packetState = PacketState.HeaderStart;
                sequenceNumber = 0;
                jotDump = new JotDump();
                jotDump.DumpClass = JotDump.DumpClassType.Packet;
                checkSum = checkSumCalulated = 0;
                dumpData = "";
            }

            #region input

            /// <summary>
            /// Puts the packet state machine into a new state 
            /// </summary>
            /// <param name="aData">byte of incoming data</param>
            public void Input(string aPortName, byte aData)
            {
                // Each byte advances at most one state. A byte that breaks the trailer or checksum
                // resets to HeaderStart. Bytes other than AA while waiting for a header, and other
                // than 55 right after an AA, are skipped without a reset.
                dumpData = string.Format("{0} {1:X2}", dumpData, aData);

                switch (packetState)
                {
                    // The checksum arrives high byte first, so bytes 01 13 give 0x0113.
                    case PacketState.CheckSumEnd:
                        checkSum <<= 8;
                        checkSum += aData;
                        packetState = PacketState.EndStart;
                        break;

                    case PacketState.CheckSumStart:
                        checkSum = aData;
                        packetState = PacketState.CheckSumEnd;
                        break;

                    // The payload parser decides where the payload ends by returning CheckSumStart
                    // after the application ack. Frame length therefore depends entirely on the
                    // parser chosen at the Type byte.
                    case PacketState.Data:
                        checkSumCalulated += aData;
                        packetState = packetReceived.Parse(aData);
                        if (packetState == PacketState.CheckSumStart)
                            checkSumCalulated -= aData; // the unit sums from the type to the network ack, not the application ack
                        break;

                    case PacketState.EndEnd:
                        // A wrong end byte or a checksum mismatch is treated as an invalid frame:
                        // the handler is not called and the parser waits for a new AA.
                        if (aData != PACKET_END_END || checkSum != (ushort) checkSumCalulated)
                            goto default;
                        packetState = PacketState.HeaderStart;
                        jotDump.Write(string.Format("{0} Recv:{1}", aPortName,  dumpData));
                        dumpData = "";
                        // packetState is reset before the handler runs synchronously, so the
                        // handler can send new packets while the parser is already ready for the
                        // next frame.
                        if (receivedHandler != null)
                            receivedHandler(packetReceived.Type(), packetReceived.Data());
                        break;

                    case PacketState.EndStart:
                        if (aData != PACKET_END_START)
                            goto default;
                        packetState = PacketState.EndEnd;
                        break;

                    case PacketState.HeaderEnd:
                        if (aData == PACKET_HEADER_END)
                        {
                            packetState = PacketState.Type;
                        }
                        break;

                    case PacketState.HeaderStart:
                        if (aData == PACKET_HEADER_START)
                        {
                            packetState = PacketState.HeaderEnd;
                        }
                        break;

                    case PacketState.Type:
                        // Restarts the checksum at the type byte, the first byte it covers.
                        checkSumCalulated = aData;
                        if (aData == PACKET_TYPE_GPS_RESPONSE)
                        {
                            packetReceived = new PacketReceivedGpsPosition();
                        }
                        else if (aData == PACKET_TYPE_PARAMETER_RESPONSE)
                        {
                            packetReceived = new PacketReceivedParameter();
                        }
                        else if (aData == PACKET_TYPE_MSG_RESPONSE_QUEUED)
                        {
                            packetReceived = new PacketReceivedMsgQueued();
                        }
                        else if (aData == PACKET_TYPE_MSG_RESPONSE_READ)
                        {
                            packetReceived = new PacketReceivedMsgRead();
                        }
                        else if (aData == PACKET_TYPE_MSG_RESPONSE_STATUS)
                        {
                            packetReceived = new PacketReceivedMsgStatus();
                        }
                        else if (aData == PACKET_TYPE_LED_RESPONSE)
                        {
                            packetReceived = new PacketReceivedLed();
                        }
                        else if (aData == PACKET_TYPE_MSG_RESPONSE_COUNT)
                        {
                            packetReceived = new PacketReceivedMsgCount();
                        }
                        else
                        {
                            // Types not listed above fall back to the generic acknowledgement
                            // layout: sequence, two-byte message number, network ack, application
                            // ack.
                            packetReceived = new PacketReceivedAcknowledgement();
                        }

                        packetState = PacketState.Data;
                        break;

                    // Reached only through the goto statements above, since every PacketState has
                    // its own case.
                    default:
                        packetState = PacketState.HeaderStart;
                        jotDump.Write(string.Format("{0} Invalid:{1}", aPortName, dumpData));
                        dumpData = "";
                        break;
                }
            }

            #endregion

            #region output

            /// <summary>
            /// Formats a packet to send to the base station
            /// </summary>
            /// <param name="aPackType">Packet Type of the outgoing packet</param>
            /// <param name="aData">data to be sent</param>
            /// <returns>byte array of output data</returns>
            public byte[] Output(string aPortName, byte aPackType, byte[] aData)
            {
                // The frame is the payload plus 8 bytes: AA 55, type, sequence, payload, checksum
                // high and low, FF CC.
                var buffer = new byte[aData.Length + 8];
                buffer[0] = PACKET_HEADER_START;
                buffer[1] = PACKET_HEADER_END;
                buffer[2] = aPackType;
                buffer[3] = sequenceNumber++;
                for (int i = 0; i < aData.Length; i++)
                {
                    buffer[i + 4] = aData[i];
                }

                // Sums bytes 2 up to aData.Length + 3 (type, sequence and payload); CheckSum
                // treats its third argument as an end index rather than a count.
                byte[] cs = CheckSum(buffer, 2, aData.Length + 4);

                buffer[aData.Length + 4] = cs[0];
                buffer[aData.Length + 5] = cs[1];
                buffer[aData.Length + 6] = PACKET_END_START;
                buffer[aData.Length + 7] = PACKET_END_END;
                return buffer;
            }

            #endregion            
            #endregion

            #region Private Methods

            #region CheckSum

            /// <summary>
            /// Generate the checksum 
            /// </summary>
            /// <param name="aData">Array of byte containing the packet</param>
            /// <param name="aStart">Start</param>
            /// <param name="aCount">number of bytes in data to work on</param>
            /// <returns></returns>
            private byte[] CheckSum(byte[] aData, int aStart, int aCount)
            {
                // ushort addition wraps modulo 65,536, giving a 16-bit sum returned high byte
                // first; bytes 11 and 00 give {0x00, 0x11}.
                ushort sum = 0;
                for (int i = aStart; i < aCount; i++)
                {
                    sum += aData[i];
                }
                return new[] {(byte) (sum >> 8), (byte) sum};
            }

            #endregion

            #endregion
        }

        #endregion

        #region PacketReceived class
        
        /// <summary>
        /// Base class for the payload parsers. Packet.Input calls Parse with each payload byte; a
        /// subclass walks stateData through the fields of its response layout and switches state to
        /// CheckSumStart after the application ack, which tells Input the payload is complete. Type
        /// and Data then give Packet_Received what it routes on.
        /// </summary>
        public class PacketReceived
        {
            #region Private Enums

            /// <summary>
            /// Field positions for every response layout in one enum. Each subclass visits only its
            /// own subset, and its switch ignores the rest.
            /// </summary>
            protected enum StateData
            {
                AckNetwork,
                AckApplication,
                GpsYearStart,
                GpsYearEnd,
                GpsMonth,
                GpsDay,
                GpsHour,
                GpsMinute,
                GpsSecondStart,
                GpsSecondEnd,
                GpsLat0,
                GpsLat1,
                GpsLat2,
                GpsLat3,
                GpsLng0,
                GpsLng1,
                GpsLng2,
                GpsLng3,
                GpsSpeedStart,
                GpsSpeedEnd,
                GpsHeadingStart,
                GpsHeadingEnd,
                GpsEhpe0,
                GpsEhpe1,
                GpsEhpe2,
                GpsEhpe3,
                GpsSatellites,
                GpsHop,
                LedPower,
                LedGPS,
                LedSatellite,
                LedMessage,
                MsgNumStart,
                MsgNumEnd,
                ParamNumStart,
                ParamNumEnd,
                ParamValue0,
                ParamValue1,
                ParamValue2,
                ParamValue3,
                ReadMsgType,
                ReadMsgNumStart,
                ReadMsgNumEnd,
                ReadLengthStart,
                ReadLengthEnd,
                ReadEmailNumStart,
                ReadEmailNumEnd,
                ReadPartNum,
                ReadTotalParts,
                ReadData,
                SeqNumber,
                TermMsgNumStart,
                TermMsgNumEnd,
                TermMsgCountStart,
                TermMsgCountEnd,
            }

            #endregion

            #region Private Variables

            /// <summary>
            /// Every response ends with two status bytes: the network ack, which the checksum
            /// includes, and the application ack, which it excludes.
            /// </summary>
            protected byte networkAck;
            protected byte applicationAck;
            protected byte seqNumber;

            protected Packet.PacketState state;
            protected StateData stateData;
            protected Packet.PacketType packetType;

            #endregion

            #region Public Methods

            #region Constructor

            /// <summary>
            /// Every layout begins with the sequence byte, so each parser starts in SeqNumber with
            /// state Data.
            /// </summary>
            public PacketReceived()
            {
                state = Packet.PacketState.Data;
                stateData = StateData.SeqNumber;
                applicationAck = networkAck = seqNumber = 0;
            }

            #endregion

            #region decompress

            /// <summary>
            /// Decompresses zlib data into a string
            /// </summary>
            /// <param name="aText">Compressed data</param>
            /// <returns>String</returns>
            public string Decompress(byte[] aText)
            {
                // Inflates a zlib stream with Ionic.Zlib and maps each byte directly to a char
                // with the same code (0–255), so no text decoding such as UTF-8 is applied. Empty
                // input returns an empty string without calling zlib.
                string decompressString = "";
                if (aText.Length > 0)
                {
                    var plainString = ZlibStream.UncompressBuffer(aText);
                    foreach (var b in plainString)
                        decompressString += Convert.ToChar(b);
                }
                return decompressString;
            }

            #endregion

            #region Function for overriding

            /// <summary>
            /// Subclasses return a DataEventArgs that wraps themselves; this base version carries
            /// no packet.
            /// </summary>
            public virtual DataEventArgs Data()
            {
                return new DataEventArgs();
            }

            /// <summary>
            /// The base Parse consumes nothing and never leaves Data state; only subclass overrides
            /// can end a payload.
            /// </summary>
            public virtual Packet.PacketState Parse(byte aData)
            {
                return state;
            }

            public Packet.PacketType Type()
            {
                return packetType;
            }

            public virtual Packet.PacketState Input(byte aData)
            {
                return state;
            }

            #endregion

            #endregion
        }

        #endregion

        #region PacketReceivedAcknowledgement class

        /// <summary>
        /// Generic layout: sequence, two-byte message number, network ack, application ack. Input
        /// uses it for any type it does not recognise, and the status, delete and send replies
        /// derive from it; it has no Data override.
        /// </summary>
        public class PacketReceivedAcknowledgement : PacketReceived
        {
            private byte[] msgNumber;

            public PacketReceivedAcknowledgement()
            {
                packetType = Packet.PacketType.Acknowledgement;
                msgNumber = new byte[2] {0, 0};
            }

            public override Packet.PacketState Parse(byte aData)
            {
                switch (stateData)
                {
                    case StateData.AckApplication:
                        applicationAck = aData;
                        state = Packet.PacketState.CheckSumStart;
                        break;

                    case StateData.AckNetwork:
                        networkAck = aData;
                        stateData = StateData.AckApplication;
                        break;

                    case StateData.MsgNumEnd:
                        msgNumber[0] = aData;
                        stateData = StateData.AckNetwork;
                        break;

                    // The first wire byte goes to index 1, so the stored array is the wire pair
                    // swapped. On a little-endian host BitConverter would read it as the
                    // big-endian wire value.
                    case StateData.MsgNumStart:
                        msgNumber[1] = aData;
                        stateData = StateData.MsgNumEnd;
                        break;

                    case StateData.SeqNumber:
                        seqNumber = aData;
                        stateData = StateData.MsgNumStart;
                        break;
                }

                return state;
            }

 
            public byte[] MessageNumber()
            {
                return msgNumber;
            }
        }

        #endregion

        #region PacketReceivedGpsPosition class

        /// <summary>
        /// GPS layout after the sequence byte: year (2), month, day, hour, minute, milliseconds
        /// (2), latitude (4), longitude (4), speed (2), heading (2), EHPE (4), satellites, HDOP,
        /// then the two acks. Multi-byte fields arrive high byte first and are stored reversed, so
        /// BitConverter on a little-endian host reads the wire value.
        /// </summary>
        public class PacketReceivedGpsPosition : PacketReceived
        {
            private byte day;
            private byte[] ehpe;
            private byte[] heading;
            private byte hdop;
            private byte hour;
            private byte[] latitude;
            private byte[] longitude;
            private byte minute;
            private byte[] millisecond;
            private byte month;
            private byte satellites;
            private byte[] speed;
            private byte[] year;

            public PacketReceivedGpsPosition()
            {
                packetType = Packet.PacketType.GpsPosition;
                month = day = hour = minute = 0;
                satellites = 0;
                // Four-byte arrays even for the two-byte fields; the unused top bytes stay zero,
                // so ToInt32 yields the plain 16-bit value.
                ehpe = new byte[4];
                heading = new byte[4];
                millisecond = new byte[4];
                longitude = new byte[4];
                latitude = new byte[4];
                speed = new byte[4];
                year = new byte[4];
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public override Packet.PacketState Parse(byte aData)
            {
                switch (stateData)
                {
                    case StateData.AckApplication:
                        applicationAck = aData;
                        state = Packet.PacketState.CheckSumStart;
                        break;

                    case StateData.AckNetwork:
                        networkAck = aData;
                        stateData = StateData.AckApplication;
                        break;

                    case StateData.GpsDay:
                        day = aData;
                        stateData = StateData.GpsHour;
                        break;

                    case StateData.GpsEhpe0:
                        ehpe[3] = aData;
                        stateData = StateData.GpsEhpe1;
                        break;

                    case StateData.GpsEhpe1:
                        ehpe[2] = aData;
                        stateData = StateData.GpsEhpe2;
                        break;

                    case StateData.GpsEhpe2:
                        ehpe[1] = aData;
                        stateData = StateData.GpsEhpe3;
                        break;

                    case StateData.GpsEhpe3:
                        ehpe[0] = aData;
                        stateData = StateData.GpsSatellites;
                        break;

                    case StateData.GpsHeadingEnd:
                        heading[0] = aData;
                        stateData = StateData.GpsEhpe0;
                        break;

                    case StateData.GpsHeadingStart:
                        heading[1] = aData;
                        stateData = StateData.GpsHeadingEnd;
                        break;

                    case StateData.GpsHop:
                        hdop = aData;
                        stateData = StateData.AckNetwork;
                        break;

                    case StateData.GpsHour:
                        hour = aData;
                        stateData = StateData.GpsMinute;
                        break;

                    case StateData.GpsLat0:
                        latitude[3] = aData;
                        stateData = StateData.GpsLat1;
                        break;

                    case StateData.GpsLat1:
                        latitude[2] = aData;
                        stateData = StateData.GpsLat2;
                        break;

                    case StateData.GpsLat2:
                        latitude[1] = aData;
                        stateData = StateData.GpsLat3;
                        break;

                    case StateData.GpsLat3:
                        latitude[0] = aData;
                        stateData = StateData.GpsLng0;
                        break;

                    case StateData.GpsLng0:
                        longitude[3] = aData;
                        stateData = StateData.GpsLng1;
                        break;

                    case StateData.GpsLng1:
                        longitude[2] = aData;
                        stateData = StateData.GpsLng2;
                        break;

                    case StateData.GpsLng2:
                        longitude[1] = aData;
                        stateData = StateData.GpsLng3;
                        break;

                    case StateData.GpsLng3:
                        longitude[0] = aData;
                        stateData = StateData.GpsSpeedStart;
                        break;

                    case StateData.GpsMinute:
                        minute = aData;
                        stateData = StateData.GpsSecondStart;
                        break;

                    case StateData.GpsMonth:
                        month = aData;
                        stateData = StateData.GpsDay;
                        break;

                    case StateData.GpsSatellites:
                        satellites = aData;
                        stateData = StateData.GpsHop;
                        break;

                    case StateData.GpsSecondEnd:
                        millisecond[0] = aData;
                        stateData = StateData.GpsLat0;
                        break;

                    case StateData.GpsSecondStart:
                        millisecond[1] = aData;
                        stateData = StateData.GpsSecondEnd;
                        break;

                    case StateData.GpsSpeedEnd:
                        speed[0] = aData;
                        stateData = StateData.GpsHeadingStart;
                        break;

                    case StateData.GpsSpeedStart:
                        speed[1] = aData;
                        stateData = StateData.GpsSpeedEnd;
                        break;

                    case StateData.GpsYearEnd:
                        year[0] = aData;
                        stateData = StateData.GpsMonth;
                        break;

                    case StateData.GpsYearStart:
                        year[1] = aData;
                        stateData = StateData.GpsYearEnd;
                        break;

                    case StateData.SeqNumber:
                        seqNumber = aData;
                        stateData = StateData.GpsYearStart;
                        break;
                }

                return state;
            }

            public byte Day()
            {
                return day;
            }


            public string EHPE()
            {
                // The raw value is in hundredths, so 1234 gives "12.34".
                return (BitConverter.ToInt32(ehpe, 0)*0.01).ToString("0.00");
            }

            public string Heading()
            {
                // Hundredths as well: a raw 18000 gives "180.00".
                return (BitConverter.ToInt32(heading, 0)*0.01).ToString("0.00");
            }

            public byte Hdop()
            {
                return hdop;
            }
            public byte Hour()
            {
                return hour;
            }

            public bool IsValid()
            {
                // True only when the application ack byte equals 1; the position fields are parsed
                // either way.
                return (applicationAck == 0x01);
            }

            public string Latitude()
            {
                // A signed 32-bit count of 1e-7 units: wire bytes 07 5B CD 15 (123,456,789) give
                // "12.3456789", and negative raw values give negative results.
                return (BitConverter.ToInt32(latitude, 0)*0.0000001).ToString("0.0000000");
            }

            public string Longitude()
            {
                return (BitConverter.ToInt32(longitude, 0)*0.0000001).ToString("0.0000000");
            }

            public byte Minute()
            {
                return minute;
            }

            public byte Month()
            {
                return month;
            }

            public byte Satellites()
            {
                return satellites;
            }

            public int Second()
            {
                // The two-byte field holds milliseconds, and integer division drops the fraction,
                // so 45,500 gives 45.
                return BitConverter.ToInt32(millisecond, 0)/1000;
            }

            public string Speed()
            {
                return (BitConverter.ToInt32(speed, 0)*0.01).ToString("0.00");
            }

            public int Year()
            {
                return BitConverter.ToInt32(year, 0);
            }


            /// <summary>
            /// Uses a 12-hour clock with an AM/PM marker. new DateTime throws
            /// ArgumentOutOfRangeException when the fields do not form a valid date, for example a
            /// month of 0 or a second value of 60 or more.
            /// </summary>
            public string Date()
            {
                return String.Format("{0:MMM-dd-yyyy hh:mm:ss tt}",
                    new DateTime(Year(), Month(), Day(), Hour(), Minute(), Second()));
            }

            public DateTime DateTime()
            {
                return new DateTime(Year(), Month(), Day(), Hour(), Minute(), Second());
            }
        }

        #endregion

        #region PacketReceivedParameter class

        /// <summary>
        /// Parameter layout: sequence, two-byte parameter number (high byte first), four value
        /// bytes, acks. How the four bytes are read depends on the requested parameter: one 32-bit
        /// big-endian number for the GPS interval and accuracy, or four separate version bytes for
        /// the model.
        /// </summary>
        public class PacketReceivedParameter : PacketReceived
        {
            /// <summary>
            /// Public so Packet_Received can route the reply by the number the unit echoes.
            /// </summary>
            public uint ParamNumber;
            private byte value0;
            private byte value1;
            private byte value2;
            private byte value3;


            public PacketReceivedParameter()
            {
                packetType = Packet.PacketType.Parameter;
                ParamNumber = value0 = value1 = value2 = value3 = 0;
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public override Packet.PacketState Parse(byte aData)
            {
                switch (stateData)
                {
                    case StateData.AckApplication:
                        applicationAck = aData;
                        state = Packet.PacketState.CheckSumStart;
                        break;

                    case StateData.AckNetwork:
                        networkAck = aData;
                        stateData = StateData.AckApplication;
                        break;

                    case StateData.ParamNumEnd:
                        ParamNumber <<= 8;
                        ParamNumber += aData;
                        stateData = StateData.ParamValue0;
                        break;

                    case StateData.ParamNumStart:
                        ParamNumber = aData;
                        stateData = StateData.ParamNumEnd;
                        break;

                    case StateData.ParamValue0:
                        value0 = aData;
                        stateData = StateData.ParamValue1;
                        break;

                    case StateData.ParamValue1:
                        value1 = aData;
                        stateData = StateData.ParamValue2;
                        break;

                    case StateData.ParamValue2:
                        value2 = aData;
                        stateData = StateData.ParamValue3;
                        break;

                    case StateData.ParamValue3:
                        value3 = aData;
                        stateData = StateData.AckNetwork;
                        break;

                    case StateData.SeqNumber:
                        seqNumber = aData;
                        stateData = StateData.ParamNumStart;
                        break;
                }
                return state;
            }

            public uint GpsAcquisitionInterval()
            {
                // Big-endian assembly: value bytes 00 00 0E 10 give 3,600.
                uint returnValue = value0;
                returnValue <<= 8;
                returnValue += value1;
                returnValue <<= 8;
                returnValue += value2;
                returnValue <<= 8;
                returnValue += value3;

                return returnValue;
            }

            public uint GpsThresholdAccuracy()
            {
                uint returnValue = value0;
                returnValue <<= 8;
                returnValue += value1;
                returnValue <<= 8;
                returnValue += value2;
                returnValue <<= 8;
                returnValue += value3;
                return returnValue;
            }

            public byte VersionModel()
            {
                return value0;
            }

            public byte VersionMajor()
            {
                return value1;
            }

            public byte VersionMinor()
            {
                return value2;
            }

            public byte VersionInternal()
            {
                return value3;
            }
        }

        #endregion

        #region PacketReceivedMsgDelete

        /// <summary>
        /// isDeleted is true only when the parsed application ack is 0. The ack starts at 1, so a
        /// reply whose ack was never parsed reads as not deleted.
        /// </summary>
        public class PacketReceivedMsgDelete : PacketReceivedAcknowledgement
        {
            public PacketReceivedMsgDelete()
            {
                packetType = Packet.PacketType.MsgDelete;
                applicationAck = 1;
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public bool isDeleted()
            {
                return applicationAck == 0;
            }
        }

        #endregion

        #region PacketReceivedMsgQueued

        /// <summary>
        /// The shortest layout: sequence, network ack, application ack.
        /// </summary>
        public class PacketReceivedMsgQueued : PacketReceived
        {
            public PacketReceivedMsgQueued()
            {
                packetType = Packet.PacketType.MsgQueued;
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public override Packet.PacketState Parse(byte aData)
            {
                switch (stateData)
                {
                    case StateData.AckApplication:
                        applicationAck = aData;
                        state = Packet.PacketState.CheckSumStart;
                        break;

                    case StateData.AckNetwork:
                        networkAck = aData;
                        stateData = StateData.AckApplication;
                        break;

                    case StateData.SeqNumber:
                        seqNumber = aData;
                        stateData = StateData.AckNetwork;
                        break;
                }

                return state;
            }
        }

        #endregion

        #region PacketReceivedMsgRead

        /// <summary>
        /// Mail part layout: sequence, message type, message number (2), length (2), email number
        /// (2), part number, part total, then MsgLength() data bytes and the two acks.
        /// </summary>
        public class PacketReceivedMsgRead : PacketReceived
        {
            private byte[] emailNumber;
            private byte[] msgNumber;
            private byte[] msgLength;

            private byte msgType;
            private byte partNumber;
            private byte numberOfParts;
            private uint dataCount;
            private byte[] msgData;

            public PacketReceivedMsgRead()
            {
                packetType = Packet.PacketType.MsgRead;
                emailNumber = new byte[2];
                msgNumber = new byte[2];
                msgLength = new byte[2];
                msgData = null;
                partNumber = numberOfParts = 0;
                dataCount = 0;
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public override Packet.PacketState Parse(byte aData)
            {
                switch (stateData)
                {
                    case StateData.AckApplication:
                        applicationAck = aData;
                        state = Packet.PacketState.CheckSumStart;
                        break;

                    case StateData.ReadData:
                        // The data run ends after exactly MsgLength() bytes, so the array is full
                        // before the next byte is taken as the network ack.
                        if (dataCount < MsgLength())
                        {
                            msgData[dataCount++] = aData;
                        }
                        else //packet checksum
                        {
                            networkAck = aData;
                            stateData = StateData.AckApplication;
                        }
                        break;

                    case StateData.ReadEmailNumEnd:
                        emailNumber[0] = aData;
                        stateData = StateData.ReadPartNum;
                        break;

                    case StateData.ReadEmailNumStart:
                        emailNumber[1] = aData;
                        stateData = StateData.ReadEmailNumEnd;
                        break;

                    case StateData.ReadLengthEnd:
                        msgLength[0] = aData;
                        stateData = StateData.ReadEmailNumStart;
                        break;

                    case StateData.ReadLengthStart:
                        msgLength[1] = aData;
                        stateData = StateData.ReadLengthEnd;
                        break;

                    case StateData.ReadMsgNumEnd:
                        msgNumber[0] = aData;
                        stateData = StateData.ReadLengthStart;
                        break;

                    case StateData.ReadMsgNumStart:
                        msgNumber[1] = aData;
                        stateData = StateData.ReadMsgNumEnd;
                        break;

                    case StateData.ReadMsgType:
                        msgType = aData;
                        stateData = StateData.ReadMsgNumStart;
                        break;

                    case StateData.ReadPartNum:
                        partNumber = aData;
                        stateData = StateData.ReadTotalParts;
                        break;

                    case StateData.SeqNumber:
                        seqNumber = aData;
                        stateData = StateData.ReadMsgType;
                        break;

                    case StateData.ReadTotalParts:
                        numberOfParts = aData;
                        // The length is known once the header is complete, so the array is sized
                        // here. A length field of 4 or less gives an empty array, and the next
                        // byte goes straight to the network ack.
                        msgData = new byte[MsgLength()];
                        dataCount = 0;
                        stateData = StateData.ReadData;
                        break;
                }

                return state;
            }

            public int Email()
            {
                // A signed 16-bit read of the swapped pair, so email numbers of 0x8000 or more
                // come out negative; they still match each other as keys in ReceiveMessageList.
                return BitConverter.ToInt16(emailNumber, 0);
            }

            public byte[] MsgData()
            {
                return msgData;
            }

            public byte[] MsgNumber()
            {
                return msgNumber;
            }

            public int MsgLength()
            {
                // The length field minus the 4 header bytes it also counts (email number, part
                // number, part total), never below 0: a field of 335 gives 331 data bytes.
                return Math.Max(BitConverter.ToInt16(msgLength, 0) - 4, 0);
            }

            public int NumberOfParts()
            {
                return numberOfParts;
            }

            public byte PartNumber()
            {
                return partNumber;
            }

            /// <summary>
            /// Decompresses when the type byte is 0x02, otherwise maps each byte to a char. msgData
            /// must already be allocated, which happens once the header is parsed.
            /// </summary>
            public string Message()
            {
                string plainString="";
                if (isMsgTypeCompress())
                {
                    plainString = Decompress(msgData);
                }
                else
                {
                    foreach (var b in msgData)
                        plainString += Convert.ToChar(b);
                }

                return plainString;
            }

            public bool isMsgTypeCompress()
            {
                return (msgType == Packet.PACKET_MSG_TYPE_COMPRESS);
            }
        }

        #endregion

        #region PacketReceivedLed class

        /// <summary>
        /// LED layout: sequence, then power, GPS, satellite and message bytes, then the acks. The
        /// constructor presets off, no fix, no coverage and empty until bytes are parsed.
        /// </summary>
        public class PacketReceivedLed : PacketReceived
        {
            private const byte LED_POWER_ON = 0x01;
            private const byte LED_POWER_OFF = 0x00;
            private const byte LED_GPS_OK = 0x00;
            private const byte LED_GPS_ACQUIRING = 0x01;
            private const byte LED_GPS_NO_FIX = 0x02;
            private const byte LED_MESSAGE_EMPTY = 0x00;
            private const byte LED_SATELLITE_OK = 0x00;
            private const byte LED_SATELLITE_TX = 0x01;
            private const byte LED_SATELLITE_NO_COVERAGE = 0x02;
            private byte gps;
            private byte message;
            private byte power;
            private byte satellite;


            public PacketReceivedLed()
            {
                packetType = Packet.PacketType.Led;
                power = LED_POWER_OFF;
                gps = LED_GPS_NO_FIX;
                satellite = LED_SATELLITE_NO_COVERAGE;
                message = LED_MESSAGE_EMPTY;
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public override Packet.PacketState Parse(byte aData)
            {
                switch (stateData)
                {
                    case StateData.AckApplication:
                        applicationAck = aData;
                        state = Packet.PacketState.CheckSumStart;
                        break;

                    case StateData.AckNetwork:
                        networkAck = aData;
                        stateData = StateData.AckApplication;
                        break;

                    case StateData.LedGPS:
                        gps = aData;
                        stateData = StateData.LedSatellite;
                        break;

                    case StateData.LedMessage:
                        message = aData;
                        stateData = StateData.AckNetwork;
                        break;

                    case StateData.LedPower:
                        power = aData;
                        stateData = StateData.LedGPS;
                        break;

                    case StateData.LedSatellite:
                        satellite = aData;
                        stateData = StateData.LedMessage;
                        break;

                    case StateData.SeqNumber:
                        seqNumber = aData;
                        stateData = StateData.LedPower;
                        break;
                }

                return state;
            }

            public string GPS()
            {
                // 0 maps to OK, 1 to Acquiring, and every other value, including 2, to No Fix.
                string returnValue = "No Fix";

                if (gps == LED_GPS_OK)
                    returnValue = "OK";
                else if (gps == LED_GPS_ACQUIRING)
                    returnValue = "Acquiring";

                return returnValue;
            }

            public string Message()
            {
                // 0 gives "Empty"; any other value gives "Not Empty".
                return String.Format("{0}Empty", (message == LED_MESSAGE_EMPTY ? "" : "Not "));
            }

            public string Power()
            {
                if (power == LED_POWER_ON)
                    return "On";
                return "Off";
            }

            public string Satellite()
            {
                string returnValue = "No Converage";

                if (satellite == LED_SATELLITE_OK)
                    returnValue = "OK";
                else if (satellite == LED_SATELLITE_TX)
                    returnValue = "Transmitting";

                return returnValue;
            }
        }

        #endregion

        #region PacketReceivedMsgStatus

        /// <summary>
        /// Input creates this for type 0x06, using the generic acknowledgement layout; Sent is true
        /// only when the application ack is 0.
        /// </summary>
        public class PacketReceivedMsgStatus : PacketReceivedAcknowledgement
        {
            public PacketReceivedMsgStatus()
            {
                packetType = Packet.PacketType.MsgStatus;
                applicationAck = 1;
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public bool Sent()
            {
                return applicationAck == 0;
            }
        }

        #endregion

        #region PacketReceivedMsgSend

        /// <summary>
        /// Queued is true only for an application ack of 0. It has no Data override, so its event
        /// args carry no packet.
        /// </summary>
        public class PacketReceivedMsgSend : PacketReceivedAcknowledgement
        {
            public PacketReceivedMsgSend()
            {
                packetType = Packet.PacketType.MsgSend;
                applicationAck = 1;
            }

            public bool Queued()
            {
                return applicationAck == 0;
            }
        }

        #endregion

        #region PacketReceivedMsgCount class

        /// <summary>
        /// Count layout: sequence, first message number (2), message count (2), acks. The first
        /// number is kept in wire order so it can be echoed unchanged in a read request, while the
        /// count is stored swapped for BitConverter.
        /// </summary>
        public class PacketReceivedMsgCount : PacketReceived
        {
            private byte[] firstMsgNumber;
            private byte[] numberOfMsg;

            public PacketReceivedMsgCount()
            {
                packetType = Packet.PacketType.MsgCount;
                numberOfMsg = new byte[2];
                firstMsgNumber = new byte[2];
            }

            public override DataEventArgs Data()
            {
                return new DataEventArgs(this);
            }

            public override Packet.PacketState Parse(byte aData)
            {
                switch (stateData)
                {
                    case StateData.AckApplication:
                        applicationAck = aData;
                        state = Packet.PacketState.CheckSumStart;
                        break;

                    case StateData.AckNetwork:
                        networkAck = aData;
                        stateData = StateData.AckApplication;
                        break;

                    case StateData.TermMsgCountEnd:
                        numberOfMsg[0] = aData;
                        stateData = StateData.AckNetwork;
                        break;

                    case StateData.TermMsgCountStart:
                        numberOfMsg[1] = aData;
                        stateData = StateData.TermMsgCountEnd;
                        break;

                    case StateData.TermMsgNumEnd:
                        firstMsgNumber[1] = aData;
                        stateData = StateData.TermMsgCountStart;
                        break;

                    case StateData.TermMsgNumStart:
                        firstMsgNumber[0] = aData;
                        stateData = StateData.TermMsgNumEnd;
                        break;

                    case StateData.SeqNumber:
                        seqNumber = aData;
                        stateData = StateData.TermMsgNumStart;
                        break;
                }

                return state;
            }

            public byte[] FirstMessageNumber()
            {
                return firstMsgNumber;
            }

            public UInt16 NumberOfMessage()
            {
                // On a little-endian host, wire bytes 00 03 are stored as {03, 00} and read as 3.
                return BitConverter.ToUInt16(numberOfMsg, 0);
            }
        }

        #endregion
        
        #region SendMessage class

        /// <summary>
        /// Holds one outgoing mail and turns it into the header-plus-body text that Send compresses
        /// and splits.
        /// </summary>
        public class SendMessage
        {
            #region Private Variables

            private List<string> addressTo;
            private List<string> addressCc;
            private string subject;
            private string bodyText;
            private DateTime dateTime;
            #endregion

            #region Public Methods

            #region Constructor

            public SendMessage(List<string> aAddressTo, List<string> aAddressCc, DateTime aDateTime, string aSubject, string aBodyText)
            {
                addressTo = aAddressTo;
                addressCc = aAddressCc;
                subject = aSubject;
                bodyText = aBodyText;
                dateTime = aDateTime;
            }

            #endregion

            #region Compress

            /// <summary>
            /// Builds CRLF-separated lines: TO with the addresses joined by semicolons, CC only
            /// when there is at least one, SUBJECT, then DATE as yyyy-MM-dd HH:mm:ss on a 24-hour
            /// clock, followed by the body with no trailing newline. With To {a, b}, no Cc and
            /// subject Hi, the text begins "TO:a;b\r\nSUBJECT:Hi\r\n". An empty To list still
            /// produces a bare CRLF line.
            /// </summary>
            public byte[] Compress()
            {
                string data = "";

                int index;
                for (index = 0; index < addressTo.Count; index++)
                {
                    if (index == 0)
                    {
                        data = string.Format("{0}TO:", data);
                    }

                    data = string.Format("{0}{1}{2}", data, (index > 0 ? ";" : ""), addressTo[index]);
                }
                data = string.Format("{0}\r\n", data);

                if (addressCc.Count > 0)
                {
                    for (index = 0; index < addressCc.Count; index++)
                    {
                        if (index == 0)
                        {
                            data = string.Format("{0}CC:", data);
                        }

                        data = string.Format("{0}{1}{2}", data, (index > 0 ? ";" : ""), addressCc[index]);
                    }
                    data = string.Format("{0}\r\n", data);
                }
                data = string.Format("{0}SUBJECT:{1}\r\n", data, subject);
                data = string.Format("{0}DATE:{1:yyyy}-{2:MM}-{3:dd} {4:HH}:{5:mm}:{6:ss}\r\n", 
                    data, dateTime, dateTime, dateTime, dateTime, dateTime, dateTime);
                data = string.Format("{0}{1}", data, bodyText);

                // The whole text becomes one zlib buffer, so the receiver must join the parts in
                // order and inflate them in one call, as ReceiveMessage.GetMessage does.
                return ZlibStream.CompressString(data);
            }
            #endregion
            #endregion
        }
        #endregion

        #region ReceiveMessage class

        /// <summary>
        /// One inbound mail being reassembled from numbered parts. Created feeds the age limit in
        /// CleanUp, and IsRead marks the mail for removal.
        /// </summary>
        private class ReceiveMessage
        {
            #region Private Variables

            private List<RecevieMessagePart> parts;
            #endregion
            #region Properties

            public DateTime Created { get; set; }
            public int Email { get; set; }
            public int NumberOfParts { get; set; }

            public bool IsRead { get; set; }
            #endregion

            #region Public Methods

            #region ReceiveMessageObjec

            public ReceiveMessage(int aEmail, int aNumberOfParts)
            {
                Created = DateTime.Now;
                Email = aEmail;
                NumberOfParts = aNumberOfParts;
                // Sets capacity only; parts are appended in arrival order, not placed by number.
                parts = new List<RecevieMessagePart>(aNumberOfParts);
                IsRead = false;
            }

            #region AddPart

            public void AddPart(byte aPart, byte[] aData)
            {
                parts.Add(new RecevieMessagePart(aPart, aData));
            }

            #endregion

            #region GetMessage

            /// <summary>
            /// Joins the parts in order of zero-based part number, whatever their arrival order,
            /// and inflates them as one zlib stream. The inner loop reads parts[0] to
            /// parts[NumberOfParts - 1], so at least NumberOfParts parts must be stored; isReady
            /// ensures this for the only caller.
            /// </summary>
            public string GetMessage()
            {
                int bufferSize = 0;
                foreach (RecevieMessagePart part in parts) 
                    bufferSize += part.data.Length;

                string message = "";

                if (bufferSize > 0)
                {
                    var buffer = new byte[bufferSize];

                    var bufferSpot = 0;

                    for (var i = 0; i < NumberOfParts; i++)
                    {
                        for (var j = 0; j < NumberOfParts; j++)
                        {
                            if (i == parts[j].part)
                            {
                                for (var k = 0; k < parts[j].data.Length; k++)
                                {
                                    buffer[bufferSpot++] = parts[j].data[k];
                                }
                            }
                        }
                    }

                    var plainString = ZlibStream.UncompressBuffer(buffer);

                    foreach (var b in plainString)
                        message += Convert.ToChar(b);
                    // Marked read only after a non-empty buffer is inflated; a mail whose parts
                    // are all empty stays unread.
                    IsRead = true;
                }

                return message;
            }

            #endregion

            #region isReady

            /// <summary>
            /// Ready once as many parts have arrived as the first part announced.
            /// </summary>
            public bool isReady()
            {
                return (NumberOfParts == parts.Count);
            }

            #endregion

            #endregion
            #endregion
        }
        #endregion

        #region ReceiveMessageList class

        /// <summary>
        /// Keyed by email number, so parts of one mail may interleave with those of others and each
        /// mail completes independently.
        /// </summary>
        private class ReceiveMessageList
        {
            #region Private Variables

            private List<ReceiveMessage> messages;
            #endregion

            #region Public Methods

            #region Constructor

            public ReceiveMessageList()
            {
                messages = new List<ReceiveMessage>();
            }

            #endregion

            #region AddMessage

            /// <summary>
            /// The first part seen for an email number fixes that mail's part total; later parts
            /// with a different total do not change it.
            /// </summary>
            public void AddMessage(int aEmail, byte aPart, int aNumberOfParts, byte[] aData)
            {
                bool isFound = false;
                foreach (ReceiveMessage t in messages)
                {
                    if (aEmail == t.Email)
                    {
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                    messages.Add(new ReceiveMessage(aEmail, aNumberOfParts));

                foreach (ReceiveMessage t in messages)
                {
                    if (aEmail == t.Email)
                    {
                        t.AddPart(aPart, aData);
                    }
                }
            }

            #endregion

            #region CleanUp

            public void CleanUp()
            {
                // Iterates backwards so RemoveAt does not shift entries not yet visited.
                // TimeSpan.Days counts whole days, so Days > 1 removes a mail only after two full
                // days; at 1 day 23 hours it stays.
                for (int i = messages.Count - 1; i >= 0; i--)
                {
                    //Remove message if it is older than a day or has been read
                    if (DateTime.Now.Subtract(messages[i].Created).Days > 1 || messages[i].IsRead)
                    {
                        messages.RemoveAt(i);
                    }
                }
            }

            #endregion

            #region GetMessage

            public string GetMessage()
            {
                string message = "";
                // Each ready, unread mail is inflated and marked read. The returned string is the
                // text of the last one, or empty when none is ready.
                foreach (ReceiveMessage t in messages.Where(t => t.isReady() && !t.IsRead))
                {
                    message = t.GetMessage();
                }

                return message;
            }

            #endregion

            #endregion
        }

        #endregion

        #region RecevieMessagePart class

        /// <summary>
        /// One received chunk. part is stored zero-based, so wire part 1 becomes 0, matching the
        /// loop index in ReceiveMessage.GetMessage; byte arithmetic turns a wire part 0 into 255.
        /// </summary>
        private class RecevieMessagePart
        {
            #region Public Methods

            #region Constructor

            public RecevieMessagePart(byte aPart, byte[] aData)
            {
                part = (byte)(aPart - 1);
                data = aData;
            }

            #endregion
            #endregion

            #region Properties

            public byte part { get; set; }
            public byte[] data { get; set; }

            #endregion
        }

        #endregion

        #endregion

        #region Structures

        /// <summary>
        /// Matches the Win32 COMSTAT layout: the status bit fields packed into one uint, then the
        /// input and output queue byte counts. ClearCommError fills it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Comstat
        {
            public readonly uint Flags;
            public readonly uint cbInQue;
            public readonly uint cbOutQue;
        }

        //Defines the control setting for a serial communications device.
        [StructLayout(LayoutKind.Sequential)]
        private struct Dcb
        {
            /// <summary>
            /// Sequential layout mirroring the Win32 DCB, so GetCommState can fill it and
            /// SetCommState can write it back. The marshaller writes the readonly fields through
            /// the ref parameter, and only Flags is changed in managed code.
            /// </summary>
            public readonly uint DCBlength; // sizeof(Dcb)
            public readonly uint BaudRate;
            /// <summary>
            /// Holds the packed DCB bit fields; SerialPortFix clears bit 14.
            /// </summary>
            public uint Flags; //Big, Big flag section at the end
            public readonly ushort wReserved; // not currently used
            public readonly ushort XonLim;
            public readonly ushort XoffLim;
            public readonly byte ByteSize;
            public readonly byte Parity;
            public readonly byte StopBits;
            public readonly byte XonChar;
            public readonly byte XoffChar;
            public readonly byte ErrorChar;
            public readonly byte EofChar;
            public readonly byte EvtChar;
            public readonly ushort wReserved1; // reserved; do not use
        }

        #endregion

        #region Variables

        /// <summary>
        /// Outgoing counters written high byte first into each mail part: msgNbr per part, emailNbr
        /// per mail.
        /// </summary>
        private ushort msgNbr;
        private ushort emailNbr;
        private ReceiveMessageList messageList;
        /// <summary>
        /// The shared encoder and parser: Output keeps the sequence number and Input the partly
        /// received frame.
        /// </summary>
        private Packet packet;
        private JotDump jotDump;
        /// <summary>
        /// Created only for the Ftd2xx driver; the FTDI connect, read, write and close paths all
        /// dereference it.
        /// </summary>
        private JotFtdi jotFtdi;

        #endregion
    }
}
