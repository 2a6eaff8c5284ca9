/*
 * Stores an int offset by a random seed from 0 to 999 that is drawn again on every set; the getter
 * subtracts it back.
 */
using System;
using UnityEngine;

public class SecureInt
{
    private int mValue;
    private int mSeed;
    public int val
    {
        get
        {
            return this.mValue - this.mSeed;
        }
        set
        {
            this.mSeed = UnityEngine.Random.Range(0, 1000);
            this.mValue = value + this.mSeed;
        }
    }
}
