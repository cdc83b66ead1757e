// Stand-in for the global-namespace BigInteger class that RSAHelper.DecryptString uses
// (constructed from big-endian bytes or from a string in a radix, modPow, getBytes).
// The arithmetic is handed on to System.Numerics.BigInteger.
using System;
using System.Globalization;
using Numerics = System.Numerics;

public class BigInteger
{
    private readonly Numerics.BigInteger value;

    private BigInteger(Numerics.BigInteger value)
    {
        this.value = value;
    }

    /// <summary>An unsigned number from big-endian bytes.</summary>
    public BigInteger(byte[] inData)
        : this(new Numerics.BigInteger(inData, isUnsigned: true, isBigEndian: true))
    {
    }

    /// <summary>An unsigned number from its digits in the given radix (2 to 36).</summary>
    public BigInteger(string value, int radix)
    {
        if (radix < 2 || radix > 36)
            throw new ArgumentException("radix must be 2 to 36");
        Numerics.BigInteger result = Numerics.BigInteger.Zero;
        foreach (char c in value.Trim().ToUpperInvariant())
        {
            int digit = char.IsDigit(c) ? c - '0' : c - 'A' + 10;
            if (digit < 0 || digit >= radix)
                throw new FormatException("invalid digit '" + c + "' for radix " + radix.ToString(CultureInfo.InvariantCulture));
            result = result * radix + digit;
        }
        this.value = result;
    }

    public BigInteger modPow(BigInteger exp, BigInteger n)
    {
        return new BigInteger(Numerics.BigInteger.ModPow(value, exp.value, n.value));
    }

    /// <summary>The magnitude as big-endian bytes, without leading zeros.</summary>
    public byte[] getBytes()
    {
        return value.ToByteArray(isUnsigned: true, isBigEndian: true);
    }
}
