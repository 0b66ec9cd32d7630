/*
 * Checks that the user-rights module registers a single shared IUserRights in a Unity container,
 * and that setting the same level twice raises UserLevelChanged once, with the sender already
 * showing the new level.
 */
using System.Collections.Generic;
using Unity;
using Xunit;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Model.UserRights;

namespace Zaldato.Tests.Base.UserRights
{
    public class UserRightsTests
    {
        [Fact]
        public void ModuleSharesOneUserRightsWhoseLevelChangeIsSeen()
        {
            var container = new UnityContainer();
            new UserRightsModule(container).Initialize();
            var rights = (Zaldato.Model.UserRights.UserRights)container.Resolve<IUserRights>();
            Assert.Same(rights, container.Resolve<IUserRights>());
            var seen = new List<UserLevel>();
            container.Resolve<IUserRights>().UserLevelChanged += (s, e) => seen.Add(((IUserRights)s).CurUserLevel);

            rights.CurUserLevel = UserLevel.@operator;
            // Repeating the level must not raise the event again, since Assert.Single below fails
            // otherwise.
            rights.CurUserLevel = UserLevel.@operator;

            Assert.Equal(UserLevel.@operator, Assert.Single(seen));
            Assert.Equal("operator", rights.CurUserLevelAsString);
        }
    }
}
