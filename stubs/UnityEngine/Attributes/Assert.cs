// Stand-in for UnityEngine.Assertions' Assert (Unity engine, not available here): a failed assertion throws
// AssertionException, as Unity does when assertions raise exceptions.
using System;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                throw new AssertionException("Value was False", message);
            }
        }

        public static void IsNotNull(object value, string message = null)
        {
            bool isNull = value == null || (value is Object unityObject && unityObject == null);
            if (isNull)
            {
                throw new AssertionException("Value was Null", message);
            }
        }
    }

    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage)
            : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }
}
