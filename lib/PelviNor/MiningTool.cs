/*
 * Keeps one static registry of tools, shared by all subclasses, and routes a command to the first
 * registered tool whose Handles accepts it. AddTool refuses a tool only when some registered tool
 * already handles its handledCommand. Its other commands may overlap, so registration order
 * decides which tool wins. CommandHandlerFor hands the caller's context and the command to the
 * chosen tool before returning it. CloseTool raises ToolClosedEvent for any subscribers.
 */
using System;
using System.Collections.Generic;

namespace PelviNor
{
    public abstract class MiningTool
    {
        public enum ToolCategoryEnum
        {
            ModifierTool,
            CameraTool,
            UtilityTool,
            SelectTool,
            ImportExport
        }
        public MiningTool(ToolCategoryEnum toolCategory)
        {
            ToolCategory = toolCategory;
        }
        public delegate void ToolClosedDelegate(MiningTool tool);
        public event ToolClosedDelegate ToolClosedEvent;

        protected CommandsAndStates state;
        /// <summary>
        /// Static, so every subclass shares one list, and its entries stay in it for the life of
        /// the process.
        /// </summary>
        protected static List<MiningTool> availableTools = new List<MiningTool>();

        public ToolCategoryEnum ToolCategory { get; private set; }
        public abstract void Exec(int startMode);
        protected abstract bool Handles(CommandsAndStates command);
        protected abstract CommandsAndStates handledCommand { get; }
        protected abstract object localContext { get; set; }
        public static bool IsHandled(CommandsAndStates command)
        {
            for (var c = 0; c < availableTools.Count; c++)
                if (availableTools[c].Handles(command))
                    return true;
            return false;
        }
        /// <summary>
        /// Returns null when no tool handles the command. Otherwise the same registered instance is
        /// reused, so its state and localContext are overwritten on each call.
        /// </summary>
        public static MiningTool CommandHandlerFor(CommandsAndStates command, Object localContext)
        {
            for (var c = 0; c < availableTools.Count; c++)
            {
                if (availableTools[c].Handles(command))
                {
                    availableTools[c].localContext = localContext;
                    availableTools[c].state = command;
                    return availableTools[c];
                }
            }
            return null;
        }
        public static bool AddTool(MiningTool tool)
        {
            var exists = IsHandled(tool.handledCommand);
            if (exists)
                return false;
            availableTools.Add(tool);
            return true;
        }
        public virtual void CloseTool()
        {
            ToolClosed();
        }
        protected void ToolClosed()
        {
            if (ToolClosedEvent!=null)
                ToolClosedEvent(this);
        }
    }
}
