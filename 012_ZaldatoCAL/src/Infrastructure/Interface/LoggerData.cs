/*
 * Holds one log entry's message, category and priority, the same values the logging facade takes,
 * together with a time stamp. All four are fixed by the constructor and only readable from
 * outside.
 */
using System;
using Microsoft.Practices.Composite.Logging;

namespace Zaldato.CAL.Infrastructure.Interface
{
   /// <summary>
   /// Single class for holding the datavalues for logger output
   /// </summary>
   public class LoggerData
   {
      /// <summary>
      /// Supplied by the caller; nothing here stamps the current time.
      /// </summary>
      private DateTime _date;
      private string _message;
      private Category _category;
      private Priority _priority;

      public LoggerData(string message, Category category, Priority priority, DateTime date)
      {
         this._message = message;
         this._category = category;
         this._priority = priority;
         this._date = date;
      }

      public DateTime Date
      {
         get { return _date; }
         private set { _date = value; }
      }

      public string Message
      {
         get { return _message; }
         private set { _message = value; }
      }

      public Category Category
      {
         get { return _category; }
         private set { _category = value; }
      }

      public Priority Priority
      {
         get { return _priority; }
         private set { _priority = value; }
      }
   }
}
