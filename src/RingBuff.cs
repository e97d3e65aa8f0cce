/*
 * Byte FIFO over a fixed array where head marks the next write and tail the next read; one slot
 * stays unused so equal indices mean empty, giving a capacity of size minus one.
 */
namespace E850_DTU
{
    class RingBuff
    {
        byte[] buffer;
        int head;
        int tail;

        public RingBuff(int size)
        {
            buffer = new byte[size];
        }
        public void FIFO_Write(byte[] data, int length)
        {
            // Bytes past capacity are dropped.
            for (int i = 0; i < length && FIFO_GetSize() < buffer.Length - 1; i++)
            {
                buffer[head] = data[i];
                head = (head + 1) % buffer.Length;
            }
        }
        public int FIFO_GetSize()
        {
            // E.g. size 4, head 1, tail 3: (1+4-3)%4 = 2 bytes.
            return (head + buffer.Length - tail) % buffer.Length;
        }
        public void FIFO_Read(ref byte[] data, int length)
        {
            for (int i = 0; i < length; i++)
            {
                data[i] = buffer[tail];
                tail = (tail + 1) % buffer.Length;
            }
        }
        public void FIFO_Discard_All()
        {
            tail = head;
        }
    }
}
