// Stand-in for ImageRecovery.exe, the main application that the launcher starts; the real one is
// another program and not in this repo. It only says that it was started.
using System;

namespace ImageRecovery
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("ImageRecovery started");
        }
    }
}
