/*
 * Pairs a type string with a header string, set by the constructor and still writable through
 * public setters.
 */
namespace Zaldato.CAL.Infrastructure
{
   public class Context
   {
      public Context(string type, string header)
      {
         Type = type;
         Header = header;
      }

      public string Header { get; set; }
      public string Type { get; set; }
   }
}
