/*
 * Key enum whose members take implicit values zero through five in order.
 */
namespace EvroLio.Utils.EnumDefs
{
    public enum ResExitKey
    {
        TitleExit,
        ExitMsg,
        Yes,
        No,
        OK,
        Nothing_Internet_Connected,
    }
}
