/*
 * A value-type wrapper around System.Numerics.BigInteger for game quantities. It provides
 * arithmetic, comparison, equality and decimal string round-tripping. The default struct value is
 * zero, because the wrapped value defaults to zero. Code in the same assembly reaches the
 * underlying number through Value for operations the wrapper does not offer, such as division.
 */
using System;

/// <summary>
/// 大数（金钱、经验等），包装 System.Numerics.BigInteger；ToString() 为十进制文本，new BigInteger(text, 10) 可读回
/// </summary>
public struct BigInteger : IEquatable<BigInteger>, IComparable<BigInteger>
{
    private System.Numerics.BigInteger _value;

    internal BigInteger(System.Numerics.BigInteger value)
    {
        _value = value;
    }

    public BigInteger(int value)
    {
        _value = value;
    }

    public BigInteger(long value)
    {
        _value = value;
    }

    public BigInteger(string value, int radix = 10)
    {
        _value = System.Numerics.BigInteger.Zero;
        // Null or empty text gives zero instead of throwing.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        string s = value.Trim();
        if (radix == 10)
        {
            // Decimal text may have only a leading sign and digits after trimming; group
            // separators, decimal points or other characters throw FormatException.
            _value = System.Numerics.BigInteger.Parse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture);
            return;
        }
        // Other radixes are parsed one character at a time: each character is read as a hex digit
        // and must be below radix. For example, "-1A" in radix 16 gives -(1*16+10) = -26, and a
        // non-hex character throws.
        bool negative = s.StartsWith("-");
        for (int i = negative ? 1 : 0; i < s.Length; i++)
        {
            int digit = Convert.ToInt32(s[i].ToString(), 16);
            if (digit >= radix)
            {
                throw new FormatException("BigInteger: bad digit in " + value);
            }
            _value = _value * radix + digit;
        }
        if (negative)
        {
            _value = -_value;
        }
    }

    internal System.Numerics.BigInteger Value
    {
        get { return _value; }
    }

    public static implicit operator BigInteger(int value)
    {
        return new BigInteger(value);
    }

    public static implicit operator BigInteger(long value)
    {
        return new BigInteger(value);
    }

    public static BigInteger operator +(BigInteger a, BigInteger b)
    {
        return new BigInteger(a._value + b._value);
    }

    public static BigInteger operator -(BigInteger a, BigInteger b)
    {
        return new BigInteger(a._value - b._value);
    }

    public static BigInteger operator *(BigInteger a, BigInteger b)
    {
        return new BigInteger(a._value * b._value);
    }

    /// <summary>
    /// Returns a new value one greater; because this is a struct operator, x++ replaces x with that
    /// result.
    /// </summary>
    public static BigInteger operator ++(BigInteger a)
    {
        return new BigInteger(a._value + 1);
    }

    public static bool operator <(BigInteger a, BigInteger b) { return a._value < b._value; }
    public static bool operator >(BigInteger a, BigInteger b) { return a._value > b._value; }
    public static bool operator <=(BigInteger a, BigInteger b) { return a._value <= b._value; }
    public static bool operator >=(BigInteger a, BigInteger b) { return a._value >= b._value; }
    public static bool operator ==(BigInteger a, BigInteger b) { return a._value == b._value; }
    public static bool operator !=(BigInteger a, BigInteger b) { return a._value != b._value; }

    public bool Equals(BigInteger other)
    {
        return _value == other._value;
    }

    public override bool Equals(object obj)
    {
        return obj is BigInteger && Equals((BigInteger)obj);
    }

    public int CompareTo(BigInteger other)
    {
        return _value.CompareTo(other._value);
    }

    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public override string ToString()
    {
        return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
