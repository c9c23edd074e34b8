using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Quarizo.Core
{
    /// <summary>
    /// A command to play back other commands in a specific order
    /// </summary>

    public class ClientScript : Command
    {
        List<Command> commands;

        /// <summary>
        /// List of commands to execute
        /// </summary>

        public List<Command> Commands
        {
            get { return commands; }
            set { commands = value; }
        }

        /// <summary>
        /// Ensure commands list is non-null
        /// </summary>
        public override void CheckRequirements()
        {
            base.CheckRequirements();

            if (Commands == null)
                throw new RequirementNotMetException("Commands", this);
        }

        bool failOnScriptException = true;

        /// <summary>
        /// If set, quit script when a command inside the script fails
        /// </summary>

        public bool FailOnScriptException
        {
            get { return failOnScriptException; }
            set { failOnScriptException = value; }
        }

        /// <summary>
        /// Execute scripted commands
        /// </summary>
        protected override void InnerRun()
        {
            int i = 0;

            // Progress starts at zero of the full command count, so a caller can size its progress
            // display before any inner command runs.
            NotifyTaskProgress(DisplayName, i, commands.Count);

            foreach (Command c in Commands)
            {
                try
                {
                    NotifyTaskProgress(c.DisplayName, 0, i);
                    // Each inner command runs through its own Run, so its own requirement checks
                    // and progress reporting apply as if it ran alone.
                    c.Run();
                }
                catch (Exception e)
                {
                    Debug.WriteLine(string.Format("Error: {0} - {1}",this, e));
                    // When FailOnScriptException is false, a failing command is only written to
                    // the debug output and the remaining commands still run.
                    if (FailOnScriptException)
                        throw;
                }
                finally
                {
                    // The counter advances in finally so that it stays in step with the loop
                    // position even when a command throws.
                    i++;
                }
            }
        }
    }
}
