/*
 * Gives each class T one shared instance, created once when Singleton<T> is first initialized and
 * read through I.
 */
using System;

public class Singleton<T>
    where T : class, new()
{
    private static readonly T singleton = Activator.CreateInstance<T>();
    public static T I { get { return singleton; } }
}
