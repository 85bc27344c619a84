// The host's entry point: loads the game scene and runs the commands read from standard input (see HostShell).
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var shell = new HostShell { Paced = Array.IndexOf(args, "--fast") < 0 };
            shell.Start();
            shell.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
