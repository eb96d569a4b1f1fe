/*
 * Wraps one USB serial device through the FTD2XX_NET library. Open sets it to 9600 baud, 8 data
 * bits, 1 stop bit, no parity and no flow control, and has the driver signal readWait when a
 * character arrives. A background thread started by the constructor waits on that signal. While
 * ReadEvent has a handler, it drains all available bytes and raises them. With no handler, the
 * bytes stay queued in the driver for ReadBytesAvailable and ReadByte. Dispose stops the thread
 * and closes the port.
 */
#region References

using System;
using System.Collections.Generic;
using System.Threading;
using FTD2XX_NET;

#endregion

namespace DrareVo
{
    /// <summary>
    /// The iTrac unit's USB port through FTDI's D2XX driver, 9600 8N1.
    /// Bytes that arrive are raised with ReadEvent from the read thread while someone listens,
    /// else they wait for ReadByte.
    /// </summary>
    public class JotFtdi
    {
        #region Events

        /// <summary>
        /// Gets either the bytes read with an empty message, or an empty array with a message
        /// naming the failing status.
        /// </summary>
        public delegate void ReadEventHandler(byte[] aData, string aErrorMessage);

        public event ReadEventHandler ReadEvent;

        #endregion

        #region Public Methods

        public JotFtdi()
        {
            ftdi = new FTDI();
            readWait = new AutoResetEvent(false);
            // Runs from construction, before any Open; it skips reading while the port is closed,
            // and as a background thread it doesn't keep the process alive.
            new Thread(Read) { IsBackground = true }.Start();
        }

        public string SerialNumber { get; private set; }

        public List<string> GetDeviceSerialNumbers()
        {
            List<string> serialNumbers = new List<string>();
            uint count = 0;

            if (ftdi.GetNumberOfDevices(ref count) == FTDI.FT_STATUS.FT_OK && count > 0)
            {
                FTDI.FT_DEVICE_INFO_NODE[] devices = new FTDI.FT_DEVICE_INFO_NODE[count];
                if (ftdi.GetDeviceList(devices) == FTDI.FT_STATUS.FT_OK)
                {
                    foreach (FTDI.FT_DEVICE_INFO_NODE device in devices)
                        serialNumbers.Add(device.SerialNumber);
                }
            }
            return serialNumbers;
        }

        public bool Open(string aSerialNumber)
        {
            // Stored before opening, so it holds the requested number even when Open fails.
            SerialNumber = aSerialNumber;

            // The && chain stops at the first failing call, so a false result can leave the port
            // open with only part of the setup done.
            return ftdi.OpenBySerialNumber(aSerialNumber) == FTDI.FT_STATUS.FT_OK &&
                ftdi.SetBaudRate(9600) == FTDI.FT_STATUS.FT_OK &&
                ftdi.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, FTDI.FT_STOP_BITS.FT_STOP_BITS_1,
                    FTDI.FT_PARITY.FT_PARITY_NONE) == FTDI.FT_STATUS.FT_OK &&
                ftdi.SetFlowControl(FTDI.FT_FLOW_CONTROL.FT_FLOW_NONE, 0, 0) == FTDI.FT_STATUS.FT_OK &&
                ftdi.SetEventNotification(FTDI.FT_EVENTS.FT_EVENT_RXCHAR, readWait) == FTDI.FT_STATUS.FT_OK;
        }

        public bool IsOpen()
        {
            return ftdi.IsOpen;
        }

        public void Close()
        {
            ftdi.Close();
        }

        /// <summary>
        /// Setting disposed before waking readWait lets the read thread see the flag at once
        /// instead of waiting out its timeout.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            readWait.Set();
            Close();
        }

        public void Write(byte[] aData)
        {
            uint written = 0;
            FTDI.FT_STATUS status = ftdi.Write(aData, aData.Length, ref written);

            if (status != FTDI.FT_STATUS.FT_OK)
                throw new Exception(string.Format("Write {0}", status));
        }

        public uint ReadBytesAvailable()
        {
            uint count = 0;
            ftdi.GetRxBytesAvailable(ref count);
            return count;
        }

        public byte ReadByte()
        {
            byte[] data = new byte[1];
            uint count = 0;
            FTDI.FT_STATUS status = ftdi.Read(data, 1, ref count);

            if (status != FTDI.FT_STATUS.FT_OK || count == 0)
                throw new Exception(string.Format("Read {0}", status));
            return data[0];
        }

        #endregion

        #region Private Methods

        #region Read

        private void Read()
        {
            while (!disposed)
            {
                // The timeout makes the loop recheck disposed and the listener at least every 100
                // ms, even with no receive signal.
                readWait.WaitOne(100);

                // Copied to a local so that a handler removed on another thread after the null
                // check can't be invoked as null.
                ReadEventHandler readEvent = ReadEvent;
                if (readEvent != null && ftdi.IsOpen)
                {
                    uint count = 0;
                    FTDI.FT_STATUS status = ftdi.GetRxBytesAvailable(ref count);
                    byte[] data = new byte[count];

                    if (status == FTDI.FT_STATUS.FT_OK && count > 0)
                        status = ftdi.Read(data, count, ref count);

                    if (status != FTDI.FT_STATUS.FT_OK)
                        readEvent(new byte[0], string.Format("Read {0}", status));
                    else if (count > 0)
                        readEvent(data, "");
                }
            }
        }

        #endregion

        #endregion

        #region Variables

        private volatile bool disposed;
        private FTDI ftdi;
        private AutoResetEvent readWait;

        #endregion
    }
}
