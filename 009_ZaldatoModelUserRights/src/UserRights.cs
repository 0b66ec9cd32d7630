/*
 * Holds the current user level, starting as administrator, and raises UserLevelChanged only when a
 * set actually changes it. The level's name comes from using its integer value as an index into a
 * fixed list of six names.
 */
using System;
using Zaldato.CAL.Infrastructure.Interface;
using Microsoft.Practices.Composite.Modularity;
using Unity;

namespace Zaldato.Model.UserRights
{
	public class UserRights : IUserRights 
	{
        private UserLevel curUserLevel = UserLevel.administrator;							//default is administrator

        private string[] userLevels =
            {
                "noUser", "observer", "operator", "maintenance", 
                "planningEngineer", "administrator"
            };

		//Observer can be implemented if a value is changed
		public event EventHandler UserLevelChanged;

        //UserLevel variable
        public UserLevel CurUserLevel
        {
            get { return curUserLevel; }
            set
            {
                // Assigning the same level again raises no event.
                if (curUserLevel != value)
                {
                    curUserLevel = value;
                    if (UserLevelChanged != null)
                        this.UserLevelChanged(this, new EventArgs());
                }
            }
        }

        public string CurUserLevelAsString
        {
            // The name is correct only while the enum's integer values match this array's order; a
            // value outside 0 to 5 throws IndexOutOfRangeException.
            get { return userLevels[(int)curUserLevel]; }
        }

	}
}
