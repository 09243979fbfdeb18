using System;

/// <summary>
/// A range set in the inspector.
/// </summary>
[Serializable]
public class MaxMinValue
{
    public float Max;
    public float Min;
}
