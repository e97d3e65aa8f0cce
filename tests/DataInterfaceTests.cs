/*
 * Checks RingBuff ordering, overflow and discard directly, and DataInterface both with no device
 * and against the serial port named by the DTU_PORT environment variable.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace E850_DTU
{
    public class DataInterfaceTests
    {
        [Fact]
        public void RingBuff_keeps_order_across_wrap_drops_when_full_and_discards()
        {
            RingBuff fifo = new RingBuff(4);
            byte[] data = new byte[3];
            fifo.FIFO_Write(new byte[] { 1, 2 }, 2);
            fifo.FIFO_Read(ref data, 2);
            // Size 4 holds 3; after head and tail reach 2, bytes 3,4,5 fill slots 2,3,0 and 6 is
            // dropped.
            fifo.FIFO_Write(new byte[] { 3, 4, 5, 6 }, 4);
            Assert.Equal(3, fifo.FIFO_GetSize());
            fifo.FIFO_Read(ref data, 3);
            Assert.Equal(new byte[] { 3, 4, 5 }, data);
            fifo.FIFO_Write(data, 2);
            fifo.FIFO_Discard_All();
            Assert.Equal(0, fifo.FIFO_GetSize());
        }

        [Fact]
        public void DataInterface_without_device_fails()
        {
            DataInterface data_interface = new DataInterface();
            Assert.False(data_interface.Write_data(new byte[1], 1));
            Assert.False(data_interface.Wait_timeout(1, 2));
            bool shown = false;
            // Open with these arguments is expected to show a window; this timer closes it after
            // 500 ms so the test continues, and shown proves a tick occurred.
            Timer closer = new Timer { Interval = 500 };
            closer.Tick += (sender, e) => { shown = true; Application.OpenForms[0].Close(); };
            closer.Start();
            Assert.False(data_interface.Open("", "fast", ""));
            Assert.False(data_interface.Open("", "", ""));
            closer.Stop();
            Assert.True(shown);
        }

        [Fact]
        public void DataInterface_echo_through_stand_in_port()
        {
            DataInterface data_interface = new DataInterface();
            Assert.True(data_interface.Open(System.Environment.GetEnvironmentVariable("DTU_PORT"), "19200", "Odd"));
            Assert.True(data_interface.IsOpen());
            // Length 3 sends only the first three bytes; the sleep gives the port time to return
            // them.
            Assert.True(data_interface.Write_data(new byte[] { 1, 2, 3, 4 }, 3));
            System.Threading.Thread.Sleep(300);
            // Invokes the private receive handler with null sender and event args to pull the
            // arrived bytes in.
            typeof(DataInterface).GetMethod("serial_handler_DataReceived", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(data_interface, new object[2]);
            Assert.Equal(3, data_interface.Data_to_read());
            Assert.True(data_interface.Wait_timeout(3, 5));
            byte[] data = new byte[4];
            // Asking for more than the 3 buffered bytes fails; the trailing zeros in the later
            // check show it wrote nothing.
            Assert.False(data_interface.Read_data(ref data, 4));
            Assert.True(data_interface.Read_data(ref data, 2));
            Assert.Equal(new byte[] { 1, 2, 0, 0 }, data);
            data_interface.Discard_data();
            Assert.Equal(0, data_interface.Data_to_read());
            data_interface.Close();
            Assert.False(data_interface.IsOpen());
        }
    }
}
