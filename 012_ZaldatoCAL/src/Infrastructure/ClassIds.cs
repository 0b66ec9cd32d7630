/*
 * Groups driver class ids as brace-formatted GUID constants. Being const, their values are copied
 * into calling assemblies at compile time.
 */
namespace Zaldato.CAL.Infrastructure
{
   public sealed class ClassIds
   {
      public const string CIFXDriver = "{368BEC5B-0E92-4C0E-B4A9-64F62AE7AAFA}";
      public const string SerialDriver = "{8BAF8E0F-495E-408e-8E78-4DD45405F47C}";
      public const string TCPIPDriver = "{1719D5A0-DD3B-48E2-BBF6-DDDAAED7E8B7}";
      public const string USBDriver = "{25B4406D-7E0E-45D4-B63A-21B22C386A99}";
   }
}
