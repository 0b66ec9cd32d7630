/*
 * Declares an empty class ODM with no state and a constructor that does nothing.
 */
namespace Zaldato.Net.ODMV3
{
    public class ODM
    {
        public ODM()
        {
            
        }
    }
}
