/*
 * Returns the executing assembly's simple name; it is marked obsolete as an error, so any
 * reference fails to compile.
 */
using System;
using System.Reflection;
namespace EvroLio.Utils
{
    [Obsolete("Maui not used", true)]
    public class Apps
    {
        public Apps()
        {
        }
        public string GetProjectName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }
    }
}
