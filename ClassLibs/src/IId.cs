/*
 * Declares a single read-write integer Id property for implementers to expose.
 */
namespace ClassLibs.ClassLib
{
    public interface IId
    {
        int Id { get; set; }
    }
}
