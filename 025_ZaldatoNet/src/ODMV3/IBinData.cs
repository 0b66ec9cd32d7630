/*
 * Declares an empty class whose parameterless constructor does nothing; it holds no data.
 */
namespace Zaldato.Net.ODMV3
{
    public class IBinData
    {
        public IBinData()
        {
        }
    }
}
