/*
 * Contract for types that return an image link as a string.
 */
namespace EvroLio.Utils.IFaces;
public interface IImageLink
{
    string GetImageLink();
}
