/*
 * Serializable two-value enum; Day comes first, so it is the default.
 */
using System;

[Serializable]
public enum TimeOfDay
{
    Day,
    Night
}
