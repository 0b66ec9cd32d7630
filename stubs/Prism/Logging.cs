// Stand-in for Prism v2 (Composite Application Library): logging (ILoggerFacade, Category, Priority, TraceLogger).
using System;
using System.Diagnostics;
using System.Globalization;

namespace Microsoft.Practices.Composite.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>
    /// The bootstrapper's default logger: writes each entry to System.Diagnostics.Trace.
    /// </summary>
    public class TraceLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:u} {1} ({2}): {3}", DateTime.Now, category, priority, message));
        }
    }
}
