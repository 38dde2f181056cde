// Stand-in for hid2ser.exe (the Hid2Ser service's program): answers the virtual serial port
// commands that evbelor runs, without any ports to remove.
using System;

namespace hid2ser
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "-delete-vcoms")
            {
                Console.WriteLine("VSP " + args[1] + " removed");
                return 0;
            }
            if (args.Length == 1 && args[0] == "-delete-all-vcoms")
            {
                Console.WriteLine("VSP all removed");
                return 0;
            }
            Console.WriteLine("usage: hid2ser -delete-vcoms <port> | -delete-all-vcoms");
            return 1;
        }
    }
}
