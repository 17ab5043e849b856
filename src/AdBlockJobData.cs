/*
 * Holds a single serializable DateTime, ExpireTime, with no logic of its own.
 */
using System;

[Serializable]
public class AdBlockJobData
{
    public DateTime ExpireTime;
}
