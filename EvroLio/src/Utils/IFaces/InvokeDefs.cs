/*
 * Nests two void delegate types: one without parameters, one taking a bool.
 */
namespace EvroLio.Utils.IFaces
{
    public class InvokeDefs
    {
        public InvokeDefs()
        {

        }
        public delegate void InvokeVoid();
        public delegate void InvokeBool(bool val);
    }
}
