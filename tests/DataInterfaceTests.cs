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
            Timer closer = new Timer { Interval = 500 };
            closer.Tick += (sender, e) =>
            {
                shown = Application.OpenForms.Count > 0;
                if (shown)
                    Application.OpenForms[0].Close();
            };
            closer.Start();
            Assert.False(data_interface.Open("", "", ""));
            closer.Stop();
            Assert.True(shown);
        }
    }
}
