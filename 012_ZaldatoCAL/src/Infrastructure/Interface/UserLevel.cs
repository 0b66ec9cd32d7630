using System;

namespace Zaldato.CAL.Infrastructure.Interface
{
   /// <summary>
   /// User levels, lowest first; the values index UserRights' name table.
   /// </summary>
   public enum UserLevel
   {
      noUser,
      observer,
      @operator,
      maintenance,
      planningEngineer,
      administrator
   }

   /// <summary>
   /// The current user's level.
   /// </summary>
   public interface IUserRights
   {
      UserLevel CurUserLevel { get; }
      event EventHandler UserLevelChanged;
   }

   /// <summary>
   /// Opens the user configuration.
   /// </summary>
   public interface IUserManager
   {
      void ConfigUsers();
   }
}
