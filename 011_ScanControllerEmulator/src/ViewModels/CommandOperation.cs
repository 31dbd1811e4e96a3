/*
 * Describes a protocol command: its command byte, a description, and the handler that turns
 * request parameters into a response. The constructor turns any subcommands into a dictionary of
 * private copies keyed by subcommand byte. Each copy points back to this command as Parent, so its
 * Description reads as the parent's text followed by its own. CommandKey returns the command byte
 * for a command and the subcommand byte for a subcommand.
 */
using System;
using System.Collections.Generic;

namespace ScanControllerEmulator.ViewModels
{
    public class CommandOperation
    {
        private List<CommandOperationSub> subCommands;
        private string localDescription;

        // Keyed by subcommands, if present.
        public Dictionary<int, CommandOperationSub> SubCommandsDictonary { get; private set; }

        // Supplementary
        public int Command { get; private set; }

        public Func<EciResponseParameters, EciResponseBasic> Operation { get; private set; }

        // This is what gets overridden by the
        // CommandOperationSub so that it can show
        // both its own description and that of its parent.
        public virtual string Description { get { return localDescription; } }

        // Another thing that gets overridden
        public virtual int CommandKey()
        {
            return Command;
        }

        public CommandOperation
            (uint command,
            string description,
            Func<EciResponseParameters, EciResponseBasic> operation,
            List<CommandOperationSub>  subCommands = null)
        {
            this.Command = (int)command;
            this.localDescription = description;
            this.Operation = operation;
            this.subCommands = subCommands;
            BuildDictionary();
        }

        /// <summary>
        /// With a null list the dictionary stays null; otherwise it is rebuilt from scratch, and
        /// two subcommands with the same subcommand byte make Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public void BuildDictionary()
        {
            if (subCommands != null)
            {
                SubCommandsDictonary = new Dictionary<int, CommandOperationSub>();

                foreach (var subCommand in subCommands)
                {
                    // Copying lets one subcommand instance be listed under several parents without
                    // their Parent assignments overwriting each other; the original keeps its own
                    // Parent.
                    var copy = subCommand.MemberwiseClone() as CommandOperationSub;
                    copy.Parent = this;
                    SubCommandsDictonary.Add(copy.CommandKey(), copy);
                }
            }
        }
    }

    // Command and subcommand combined
    // to key commands with subcommands.
    public class CommandOperationSub : CommandOperation
    {
        private string localDescription;

        // Supplementary
        public CommandOperation Parent { get; set; }
        public int SubCommand { get; private set; }

        /// <summary>
        /// A parent described as Read and a subcommand described as Status give Read Status;
        /// without a parent only the subcommand's own text is returned.
        /// </summary>
        public override string Description
        {
            get
            {
                if (Parent == null)
                    return localDescription;
                else
                    return Parent.Description + " " + localDescription;
            }
        }

        public override int CommandKey()
        {
            return SubCommand;
        }

        public CommandOperationSub
            (uint command,
            uint subCommand,
            string description,
            Func<EciResponseParameters, EciResponseBasic> operation)
            : base(command, description, operation, null)
        {
            this.localDescription = description;
            this.SubCommand = (int)subCommand;
        }
    }
}
