// Stands in for Java.Lang.Object, Java.Lang.String, Java.Lang.Integer, Java.Lang.Exception and
// Java.Lang.Class of Mono.Android: the Java objects that Android hands to C# code.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Base of every object that crosses to Android; a string comes back through the explicit cast.
    /// </summary>
    public class Object
    {
        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }
    }

    /// <summary>
    /// A Java string held in a Bundle.
    /// </summary>
    public class String : Object
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }

    /// <summary>
    /// A Java int held in a Bundle.
    /// </summary>
    public class Integer : Object
    {
        public Integer(int value)
        {
            this.IntValue = value;
        }

        public int IntValue { get; }
    }

    /// <summary>
    /// A Java exception, as failure listeners receive it.
    /// </summary>
    public class Exception : System.Exception
    {
    }

    /// <summary>
    /// The Java class of a C# type: names the component that Android starts.
    /// </summary>
    public class Class : Object
    {
        private Class(Type type)
        {
            this.Type = type;
        }

        public Type Type { get; }

        public static Class FromType(Type type)
        {
            return new Class(type);
        }
    }
}
