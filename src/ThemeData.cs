/*
 * Serializable record of a theme's index, an object count and an array of object values.
 */
using System;

[Serializable]
public class ThemeData
{
    public int ThemeIndex;
    public int ObjectCount;
    public int[] Objects;
}
