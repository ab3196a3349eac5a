/*
 * Holds one score entry and converts it to and from a text line of id, value, owner and timestamp
 * joined by "&", e.g. 1, 50, "p", 100 gives "1&50&p&100". CompareTo puts higher values first and,
 * on equal values, the earlier timestamp first.
 */
using UnityEngine;
using System;

public class ScoreShell : IComparable<ScoreShell>
{
    private const string divider = "&";

    private int id;
    private int value;
    private string owner;
    private long timestamp;

    public ScoreShell(int id, int value, string owner, long timestamp)
    {
        this.id = id;
        this.value = value; 
        this.owner = owner;
        this.timestamp = timestamp;
    }

    public ScoreShell(string score_string)
    {
        initFromString(score_string);
    }

    private void initFromString(string score_string)
    {
        string[] raw_string_info = score_string.Split(divider.ToCharArray());

        // A part that doesn't parse leaves its field 0, since TryParse sets the out value to zero
        // on failure; the split must yield at least four parts.
        int.TryParse(raw_string_info[0], out id);
        int.TryParse(raw_string_info[1], out value);
        owner = raw_string_info[2];
        long.TryParse(raw_string_info[3], out timestamp);
    }

    public string getAsString()
    {
        return id + divider + value + divider + owner + divider + timestamp;
    }

    public int Id
    {
        get
        {
            return id;
        }
    }

    public int Value
    {
        get
        {
            return value;
        }
    }

    public string Owner
    {
        get
        {
            return owner;
        }
    }

    public long Timestamp
    {
        get
        {
            return timestamp;
        }
    }

    public int CompareTo(ScoreShell other)
    {
        int result = 0;
        // Value 50 against 40 gives -1, so 50 sorts first; equal values and equal timestamps give
        // 0.
        if (value > other.Value)
        {
            result = -1;
        }
        else if (value < other.Value)
        {
            result = 1;
        }
        else
        {
            if (timestamp < other.Timestamp)
            {
                result = -1;
            }
            else if (timestamp > other.Timestamp)
            {
                result = 1;
            }
        }
        return result;
    }
}
