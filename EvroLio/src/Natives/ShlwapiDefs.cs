/*
 * Declares a class that cannot be instantiated and has no members.
 */
namespace EvroLio.Natives
{
    
    public class ShlwapiDefs
    {
        private ShlwapiDefs()
        {
        }
    }
}
