/*
 * Carries the outcome of a tool-management request: a status, a message, an optional user control
 * and lists of import and export formats, beside enums naming requests, statuses and tools.
 */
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
            CloseTools,
            ClobberableFlag,
            QueryFormat
        }
        public enum ToolStatus
        {
            OK, 
            Error, 
            OverlayStatus, 
            NotPresent
        }
        public enum DefinedTools
        {
            Layering,
            ImportDXF,
            ImportFBX,
            Export3D
        }
        /// <summary>
        /// Until assigned, this holds OK, the first enum member, as the default value.
        /// </summary>
        public ToolStatus Result;
        public string Message;
        public UserControl ToolControl;
        public List<ImportExportFormat> ImportFormats;
        public List<ImportExportFormat> ExportFormats; 
    }
}
