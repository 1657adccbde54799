/*
 * Pairs a success flag with an optional result object; the parameterless constructor leaves OK
 * false and Result null.
 */
namespace EvroLio.Utils.Classes
{
    public class BoolOjectChecker
    {
        public object? Result { get; set; }
        public bool OK { get; set; }
        public BoolOjectChecker()
        {

        }

        public BoolOjectChecker(bool ok, object? result)
        {
            OK = ok;
            Result = result;
        }
    }
}
