/*
 * Asynchronous file access by name: checking existence, reading text and saving string data.
 */
using System.Threading.Tasks;

namespace QLibUI.Utils.XFs
{
    public interface IXFFileRunTime
    {
        Task<bool> IsExists(string filename);

        Task<string> Read(string filename);

        Task Save(string filename, string data);
    }
}
