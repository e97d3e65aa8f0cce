namespace E850_DTU
{
    class RingBuff
    {
        byte[] buffer;
        ushort head;
        ushort tail;

        public RingBuff(ushort size)
        {
            buffer = new byte[size];
        }
        public void FIFO_Write(byte[] data, ushort length)
        {
            for (int i = 0; i < length && FIFO_GetSize() < buffer.Length - 1; i++)
            {
                buffer[head] = data[i];
                head = (ushort)((head + 1) % buffer.Length);
            }
        }
        public ushort FIFO_GetSize()
        {
            return (ushort)((head + buffer.Length - tail) % buffer.Length);
        }
        public void FIFO_Read(ref byte[] data, ushort length)
        {
            for (int i = 0; i < length; i++)
            {
                data[i] = buffer[tail];
                tail = (ushort)((tail + 1) % buffer.Length);
            }
        }
        public void FIFO_Discard_All()
        {
            tail = head;
        }
    }
}
