/*
 * Declares parameterless start and stop calls for a service.
 */
namespace DefineLibs.IFaceDefines.AndroidOnly;

public interface IServiceRunner
{
    void Start();
    void Stop();
}
