using System;
using System.Reflection;

public class Singleton<T> where T : new()
{
    static T sInstance;

    public static T instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new T();
            }
            return sInstance;
        }
    }
}

/// <summary>
/// A manager that lives for the whole program; the start creates every one (CreateAll).
/// </summary>
public class BaseManager<T> : Singleton<T> where T : new()
{
}

/// <summary>
/// Marks a static method that the start runs once; [InitOnLoadMethod] is the same mark.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitOnLoadAttribute : Attribute
{
    public static void RunAll(Assembly assembly)
    {
        foreach (Type type in assembly.GetTypes())
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.IsDefined(typeof(InitOnLoadAttribute), false) && !type.ContainsGenericParameters)
                {
                    method.Invoke(null, null);
                }
            }
        }
    }
}

public class InitOnLoadMethodAttribute : InitOnLoadAttribute
{
}
