/*
 * Holds a user name, organization and serial string, set by the constructor and not writable from
 * outside.
 */
using System;

namespace Zaldato.CAL.Infrastructure
{
   public class MsiUserInfo
   {
      public MsiUserInfo(String user, String organization, String serial)
      {
         User = user;
         Organization = organization;
         Serial = serial;
      }

      public String User { get; private set; }

      public String Organization { get; private set; }

      public String Serial { get; private set; }
   }
}
