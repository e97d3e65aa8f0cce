/*
 * Wraps a serial port so that received bytes collect in a 256-byte ring buffer and are read back
 * by count. The port's DataReceived handler moves every available byte into RX_fifo, and
 * Read_data, Data_to_read and Discard_data work on that buffer. A WinForms timer adds one to
 * timer_counter every 100 ms. Wait_timeout resets that counter and polls it, so its timeout is
 * counted in 100 ms ticks. Write_data only sends while the port is open.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace E850_DTU
{
    class DataInterface
    {
        ushort timer_counter;
        SerialPort serial_handler = new SerialPort();
        Timer timer = new Timer();
        RingBuff RX_fifo= new RingBuff(256);

        public DataInterface()
        {
            serial_handler.DataReceived += new SerialDataReceivedEventHandler(serial_handler_DataReceived);
            serial_handler.BaudRate = 9600;
            serial_handler.PortName = "COM1";
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
        }
        void timer_Tick(object sender, EventArgs e)
        {
            timer_counter+=1;
        }
        Parity ParityGet(string paritystr)
        {
            // Any unrecognised string, including null, falls back to Parity.None.
            Parity result = Parity.None;
            if (paritystr == "None")
                result = Parity.None;
            else if (paritystr == "Even")
                result = Parity.Even;
            else if (paritystr == "Odd")
                result = Parity.Odd;
            return result;
        }
        public bool Open(string PortName, string baudratestr, string paritystr)
        {
            int baudrate = 9600;
            try
            {
                // An empty string keeps 9600, while a non-numeric one throws; the message box
                // reports the error and the method still returns the port's real state instead of
                // propagating it.
                if (baudratestr != "")
                    baudrate = Convert.ToInt32(baudratestr);
                if (PortName == "")
                    PortName = "COM1";
                serial_handler.PortName = PortName;
                serial_handler.BaudRate = baudrate;
                serial_handler.Parity = ParityGet(paritystr);
                serial_handler.Open();
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return serial_handler.IsOpen;
        }
        public void Close()
        {
            if (serial_handler.IsOpen)
            {
                serial_handler.Close();
            }
        }
        public bool IsOpen()
        {
            return serial_handler.IsOpen;
        }
        public bool Write_data(byte[] data, byte length)
        {
            if (serial_handler.IsOpen == false)
                return false;
            serial_handler.Write(data,0,length);
            return true;
        }
        public bool Read_data(ref byte[] data, byte length)
        {
            // Nothing is consumed unless the full length is already buffered, so a partial frame
            // stays queued.
            if (RX_fifo.FIFO_GetSize() < length)
                return false;
            RX_fifo.FIFO_Read(ref data, length);
            return true;
        }
        public byte Data_to_read()
        {
            return (byte)RX_fifo.FIFO_GetSize();
        }
        public void Discard_data()
        {
            RX_fifo.FIFO_Discard_All();
        }
        public bool Wait_timeout(byte Bytes_to_read,byte time)
        {
            timer_counter = 0;
            // time counts 100 ms ticks, so a time of 5 waits about 500 ms. DoEvents is needed
            // because Tick is raised through this thread's message loop, and without it
            // timer_counter would never advance.
            while (timer_counter < time)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
                if (Data_to_read() >= Bytes_to_read)
                    return true;
            }
            return false;
        }

        void serial_handler_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Only the bytes available when the handler starts are copied into the buffer.
            int length = serial_handler.BytesToRead;

            byte[] data = new byte[length];
            for (int i = 0; i < length; i++)
            {
                data[i] = (byte)serial_handler.ReadByte();
            }
            RX_fifo.FIFO_Write(data, data.Length);

        }
    }
}
