/*
 * Serializable pair of unsigned 64-bit totals, one for money inserted and one for money consumed.
 */
using System;
using I2.Loc;


[System.Serializable]
public class MoneyPool
{
    public UInt64 MoneyInsert = 0;

    public UInt64 MoneyConsume = 0;
}
