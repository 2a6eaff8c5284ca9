/*
 * Stores a uint offset by a fresh random seed from 0 to 999 on each set; unsigned wraparound
 * cancels out, so values near uint.MaxValue read back unchanged.
 */
using System;
using UnityEngine;

public class SecureUInt
{
    private uint mValue;
    private int mSeed;
    public uint val
    {
        get
        {
            return this.mValue - (uint)this.mSeed;
        }
        set
        {
            this.mSeed = UnityEngine.Random.Range(0, 1000);
            this.mValue = value + (uint)this.mSeed;
        }
    }
}
