using System;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// Parses an enum member by name.
    /// </summary>
    public static class EnumUtil<T> where T : struct
    {
        public static T Parse(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
