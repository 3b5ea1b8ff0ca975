/*
 * Serializable container holding one integer field, k, for serialized settings data.
 */
using System;

[Serializable]
public class AISetting
{
    public int k;
}
