/*
 * Runs the tool's command-line application inside the test process and collects stdout and stderr
 * together in one StringWriter. Commands are loaded once from the tool's assembly by the static
 * constructor. Console and Application writers are process-wide, so the assembly disables test
 * parallelization to keep captures from mixing.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quarizo.Tests
{
    /// <summary>
    /// Runs ioctool's commands the way its Main does, capturing what they print.
    /// </summary>
    public static class ToolRunner
    {
        static ToolRunner()
        {
            CommandLine.Application.LoadCommands(typeof(Program).Assembly);
        }

        public static int Run(out string output, params string[] args)
        {
            TextWriter oldOut = Console.Out, oldError = Console.Error;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            Console.SetError(writer);
            // Application keeps its own Out and Error apart from Console, so both pairs must be
            // redirected to capture everything and put back afterwards.
            TextWriter appOut = CommandLine.Application.Out, appError = CommandLine.Application.Error;
            CommandLine.Application.Out = writer;
            CommandLine.Application.Error = writer;
            try
            {
                return CommandLine.Application.Run(args);
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
                CommandLine.Application.Out = appOut;
                CommandLine.Application.Error = appError;
                // The captured text is read in finally, after the old writers are restored.
                output = writer.ToString();
            }
        }

        /// <summary>
        /// A new empty folder under the temp folder.
        /// </summary>
        public static string TempDir()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets its own folder
            // under quarizo-tests.
            string dir = Path.Combine(Path.GetTempPath(), "quarizo-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
