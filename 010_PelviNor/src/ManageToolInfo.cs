using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviNor
{
    public class ManageToolInfo
    {
        public enum Action
        {
            OpenTool,
            CloseTool,
            IsOpen,
            AvailableFormats
        }
        public enum ToolStatus
        {
            OK, 
            NotAvailable, 
            Yes, 
            No
        }
        public enum DefinedTools
        {
            Layers,
            Import,
            UpdateImport,
            Export
        }
        public ToolStatus Result;
        public string Message;
        public UserControl ToolControl;
        public List<ImportExportFormat> ImportFormats;
        public List<ImportExportFormat> ExportFormats; 
    }
}
