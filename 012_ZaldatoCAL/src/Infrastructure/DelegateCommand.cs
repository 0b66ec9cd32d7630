/*
 * Fixes the library's generic DelegateCommand parameter type to object; both constructors pass
 * their delegates straight to the base.
 */
using System;
using Microsoft.Practices.Composite.Presentation.Commands;

namespace Zaldato.CAL.Infrastructure
{

   public class DelegateCommand : DelegateCommand<object>
   {
      public DelegateCommand(Action<object> executeMethod)
         : base(executeMethod)
      {
      }

      public DelegateCommand(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
         : base(executeMethod, canExecuteMethod)
      {
      }
   }
}
