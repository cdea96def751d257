/*
 * Reads private fields and calls private methods by name through reflection, so tests can work
 * forms' designer controls and handlers without making them public.
 */
using System.Reflection;

namespace PrimeLogUI.Tests
{
    /// <summary>Reaches a form's designer fields and event handlers, as a user reaches its controls.</summary>
    internal static class Reflect
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Field<T>(object a_objTarget, string a_strName)
        {
            // Walks the base types because GetField does not return private fields declared on a
            // base class; the first match wins.
            for (System.Type t = a_objTarget.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(a_strName, Any);
                if (f != null)
                    return (T)f.GetValue(a_objTarget);
            }
            throw new MissingFieldException(a_strName);
        }

        public static object Call(object a_objTarget, string a_strName, params object[] a_objArgs)
        {
            // Unlike Field, this looks only on the runtime type; a name that is not found gives
            // null and a NullReferenceException on Invoke.
            return a_objTarget.GetType().GetMethod(a_strName, Any).Invoke(a_objTarget, a_objArgs);
        }

        private class MissingFieldException : System.Exception
        {
            public MissingFieldException(string a_strName) : base(a_strName) { }
        }
    }
}
