/*
 * Sends the fourth command-line argument as ASCII over a DataInterface opened with the first
 * three, then prints the reply or "No reply".
 */
using System;
using System.Text;

namespace E850_DTU
{
    class Program
    {
        static void Main(string[] args)
        {
            DataInterface data_interface = new DataInterface();
            if (!data_interface.Open(args[0], args[1], args[2]))
                return;
            byte[] data = Encoding.ASCII.GetBytes(args[3]);
            byte length = (byte)data.Length;
            data_interface.Write_data(data, length);
            // Waits for as many bytes as were sent, then reads them back into the same array.
            if (data_interface.Wait_timeout(length, 10) && data_interface.Read_data(ref data, length))
                Console.WriteLine(Encoding.ASCII.GetString(data));
            else
                Console.WriteLine("No reply");
            data_interface.Close();
        }
    }
}
