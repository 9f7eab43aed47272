/*
 * Lenient conversions of any object to bool, int or float. A value already of the exact type is
 * unboxed, and a string is parsed through the string extensions of the same names, which return a
 * nullable. Null, any other type, or a string that fails to parse gives false or 0.
 */
using System;
using System.Linq;

public static class UTObject
{
    public static bool AsBoolean(this System.Object obj)
    {
        if (obj == null)
            return false;
        if (obj is System.Boolean)
            return (bool)obj;
        if (obj is System.String)
        {
            var parsed = (obj.ToString()).AsBoolean();
            if (parsed.HasValue)
                return parsed.Value;
        }
        return false;
    }

    public static int AsInteger(this System.Object obj)
    {
        if (obj == null)
            return 0;
        // Only an exact Int32 is unboxed, so a boxed long such as 5L falls through to 0.
        if (obj is System.Int32)
            return (int)obj;
        if (obj is System.String)
        {
            var parsed = (obj.ToString()).AsInteger();
            if (parsed.HasValue)
                return parsed.Value;
        }
        return 0;
    }

    public static float AsFloat(this System.Object obj)
    {
        if (obj == null)
            return 0;
        if (obj is System.Single)
            return (float)obj;
        if (obj is System.String)
        {
            var parsed = (obj.ToString()).AsFloat();
            if (parsed.HasValue)
                return parsed.Value;
        }
        return 0;
    }
}
