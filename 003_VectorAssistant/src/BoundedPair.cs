/*
 * Keeps an integer value clamped to a min/max range, along with a second value and a step size.
 * AdjustPrimary moves the first value by a rounded multiple of the step, and the parse and format
 * methods move the value and step to and from semicolon-separated text. The bounds are public
 * fields, so changing them later does not re-clamp values already stored.
 */
using System;

public sealed class BoundedPair
{
    private int primary;
    private int secondary;
    private int step;
    public int maxPrimary;
    public int minPrimary;
    public int maxSecondary;
    public int minSecondary;

    public BoundedPair()
    {
    }

    /// <summary>
    /// Values passed here are stored as given, without clamping to the bounds.
    /// </summary>
    public BoundedPair(int primary, int secondary, int step, int maxPrimary, int minPrimary, int maxSecondary, int minSecondary)
    {
        this.maxPrimary = maxPrimary;
        this.minPrimary = minPrimary;
        this.maxSecondary = maxSecondary;
        this.minSecondary = minSecondary;
        this.primary = primary;
        this.secondary = secondary;
        this.step = step;
    }

    public int GetPrimary()
    {
        return primary;
    }

    /// <summary>
    /// Clamps into [minPrimary, maxPrimary]: with bounds 0..100, 150 stores 100 and -5 stores 0.
    /// </summary>
    public void SetPrimary(int value)
    {
        if (value > maxPrimary)
        {
            primary = maxPrimary;
            return;
        }
        if (value < minPrimary)
        {
            primary = minPrimary;
            return;
        }
        primary = value;
    }

    public int GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(int value)
    {
        if (value > maxPrimary)
        {
            secondary = maxPrimary;
            return;
        }
        if (value < minPrimary)
        {
            secondary = minPrimary;
            return;
        }
        secondary = value;
    }

    public int GetStep()
    {
        return step;
    }

    public void SetSecondaryBounded(int value)
    {
        if (value > maxSecondary)
        {
            secondary = maxSecondary;
            return;
        }
        if (value < minSecondary)
        {
            secondary = minSecondary;
            return;
        }
        secondary = value;
    }

    public void AdjustPrimary(ChatLog direction, double amount)
    {
        // Convert.ToInt32 rounds to nearest with ties to even, so amount 2.6 with step 5 gives 15;
        // the delta is then clamped to [minSecondary, maxSecondary].
        int delta = System.Convert.ToInt32(amount) * step;
        if (delta < minSecondary)
        {
            delta = minSecondary;
        }
        if (delta > maxSecondary)
        {
            delta = maxSecondary;
        }
        // The default ChatLog value adds the delta and any other value subtracts it; SetPrimary
        // clamps either result.
        if (direction == default(ChatLog))
        {
            SetPrimary(GetPrimary() + delta);
            return;
        }
        SetPrimary(GetPrimary() - delta);
    }

    public void ParsePrimaryAndStep(string text)
    {
        try
        {
            string source = text;
            char[] separators = new char[]
            {
                ';'
            };
            string[] parts = source.Split(separators);
            // The empty catch drops the first failure, so "7;x" sets primary to 7 but leaves step
            // unchanged.
            primary = System.Convert.ToInt32(parts[0]);
            step = System.Convert.ToInt32(parts[1]);
        }
        catch
        {
        }
    }

    public void ParseStep(string text)
    {
        try
        {
            string source = text;
            char[] separators = new char[]
            {
                ';'
            };
            string[] parts = source.Split(separators);
            // Only the second field is read, so text without a semicolon leaves step unchanged.
            step = System.Convert.ToInt32(parts[1]);
        }
        catch
        {
        }
    }

    public string FormatText()
    {
        string result = string.Empty;

        result = string.Format(ResourceKeyDecoder.alm(1927228356), primary.ToString(), step.ToString());

        return result;
    }
}
