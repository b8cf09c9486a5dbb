using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// How serious a logged message is. Some callers use other spellings of the same levels.
    /// </summary>
    public enum MessageTypeEnum
    {
        Debug,
        Info,
        Information = Info,
        Warning,
        Error,
        ERROR = Error,
        Fatal,
        FatalError = Fatal
    }

    /// <summary>
    /// Writes the program's log messages, but debug messages, to the console.
    /// </summary>
    public static class Logger
    {
        public static void WriteLog(MessageTypeEnum type, string message)
        {
            if (type != MessageTypeEnum.Debug)
                Console.WriteLine("{0:HH:mm:ss} {1}: {2}", DateTime.Now, type, message);
        }
    }
}
