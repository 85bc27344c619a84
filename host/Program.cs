// The host's entry point: loads the game scene and runs the commands read from standard input (see HostShell).
using System;

namespace Host
{
    public static class Program
    {
        public static int Main()
        {
            var shell = new HostShell();
            shell.Start();
            shell.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
