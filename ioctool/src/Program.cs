namespace Quarizo
{
    /// <summary>
    /// The ioctool start: loads the [Command] classes of this assembly and runs the one named on the command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            CommandLine.Application.Initialize();
            return CommandLine.Application.Run(args);
        }
    }
}
