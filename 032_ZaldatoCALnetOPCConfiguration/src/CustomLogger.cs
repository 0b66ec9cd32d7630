/*
 * Keeps every logged message in memory, stamped with local time, and raises ItemsChanged after
 * each Log or Clear so listeners can reread Items.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Logging;
using Zaldato.CAL.Infrastructure.Interface;


namespace Zaldato.CAL.netOPCConfiguration
{
    /// <summary>
    /// Provides a custom implementation of the <see cref="ILoggerFacade"/>.
    /// </summary>
    public class CustomLogger : ILoggerFacadeData
    {
        private List<LoggerData> _loggerData = new List<LoggerData>();

        public CustomLogger()
        {
        }

        public void Log(string message, Category category, Priority priority)
        {
            _loggerData.Add(new LoggerData(message, category, priority, DateTime.Now));
            OnItemsChanged();
        }

        public event EventHandler ItemsChanged;

        void OnItemsChanged()
        {
            // Handler is null when nobody has subscribed, so raising is skipped.
            if (ItemsChanged != null)
            {
                ItemsChanged(this, EventArgs.Empty);
            }
        }

        ///<summary>
        ///Clear the loggerdata.
        ///</summary>
        public void Clear()
        {
            _loggerData.Clear();
            OnItemsChanged();
        }
        /// <summary>
        /// The Logged messages in one Array.
        /// </summary>
        public LoggerData[] Items
        {
            // Returns a new array copy on each read, so callers cannot change the stored list.
            get { return _loggerData.ToArray(); }
        }

    }
}
