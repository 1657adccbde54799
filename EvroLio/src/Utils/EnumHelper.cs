/*
 * Lists every value of an enum type, each boxed as Enum.
 */
namespace EvroLio.Utils
{
    public static class EnumHelper
    {
        /// <summary> 列舉的每個成員值 </summary>
        public static Enum[] GetEnums(Type enumType) => Enum.GetValues(enumType).Cast<Enum>().ToArray();
    }
}
