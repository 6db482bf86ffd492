// Stand-in for the EF6 provider for Npgsql (EntityFramework6.Npgsql is not served): EF's canonical
// functions (string, date and math functions LINQ calls map to) in PostgreSQL.
using System;
using System.Collections.Generic;

namespace Npgsql
{
    internal static class NpgsqlFunctions
    {
        // a: the arguments' SQL; type: the PostgreSQL type of the result.
        public static string Canonical(string name, IList<string> a, string type)
        {
            switch (name)
            {
                case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                case "Contains": return "(strpos(" + a[0] + ", " + a[1] + ") > 0)";
                case "StartsWith": return "(strpos(" + a[0] + ", " + a[1] + ") = 1)";
                case "EndsWith": return "(right(" + a[0] + ", char_length(" + a[1] + ")) = " + a[1] + ")";
                case "IndexOf": return "strpos(" + a[1] + ", " + a[0] + ")";
                case "Length": return "char_length(" + a[0] + ")";
                case "Substring": return Call("substr", a);
                case "ToLower": return Call("lower", a);
                case "ToUpper": return Call("upper", a);
                case "Trim": return Call("btrim", a);
                case "LTrim":
                case "RTrim":
                case "Left":
                case "Right":
                case "Replace":
                case "Reverse":
                case "Abs":
                case "Ceiling":
                case "Floor":
                case "Power":
                    return Call(name.ToLowerInvariant(), a);
                case "Round":
                case "Truncate":
                    var function = name == "Round" ? "round" : "trunc";
                    return a.Count == 1 ? Call(function, a) : "CAST(" + function + "(CAST(" + a[0] + " AS numeric), " + a[1] + ") AS " + type + ")";
                case "Year":
                case "Month":
                case "Day":
                case "Hour":
                case "Minute":
                    return "CAST(date_part('" + name.ToLowerInvariant() + "', " + a[0] + ") AS int4)";
                case "DayOfYear": return "CAST(date_part('doy', " + a[0] + ") AS int4)";
                case "Second": return "CAST(floor(date_part('second', " + a[0] + ")) AS int4)";
                case "Millisecond": return "(CAST(floor(date_part('milliseconds', " + a[0] + ")) AS int4) % 1000)";
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "CurrentUtcDateTime": return "(now() AT TIME ZONE 'UTC')";
                case "TruncateTime": return "date_trunc('day', " + a[0] + ")";
                case "CreateDateTime": return Call("make_timestamp", a);
                case "AddYears": return Add(a, "years => ", "");
                case "AddMonths": return Add(a, "months => ", "");
                case "AddDays": return Add(a, "days => ", "");
                case "AddHours": return Add(a, "hours => ", "");
                case "AddMinutes": return Add(a, "mins => ", "");
                case "AddSeconds": return Add(a, "secs => ", "");
                case "AddMilliseconds": return Add(a, "secs => ", " / 1000.0");
                case "DiffYears": return "CAST(date_part('year', " + a[1] + ") - date_part('year', " + a[0] + ") AS int4)";
                case "DiffMonths":
                    return "CAST((date_part('year', " + a[1] + ") - date_part('year', " + a[0] + ")) * 12 + date_part('month', " + a[1] + ") - date_part('month', " + a[0] + ") AS int4)";
                case "DiffDays": return "CAST(date_part('day', date_trunc('day', " + a[1] + ") - date_trunc('day', " + a[0] + ")) AS int4)";
                case "DiffHours": return Diff(a, "hour", 3600);
                case "DiffMinutes": return Diff(a, "minute", 60);
                case "DiffSeconds": return Diff(a, "second", 1);
                case "NewGuid": return "gen_random_uuid()";
                case "BitwiseAnd": return "(" + a[0] + " & " + a[1] + ")";
                case "BitwiseOr": return "(" + a[0] + " | " + a[1] + ")";
                case "BitwiseXor": return "(" + a[0] + " # " + a[1] + ")";
                case "BitwiseNot": return "(~" + a[0] + ")";
                default: throw new NotSupportedException("Canonical function Edm." + name);
            }
        }

        static string Call(string function, IList<string> a) => function + "(" + string.Join(", ", a) + ")";

        static string Add(IList<string> a, string unit, string scale) => "(" + a[0] + " + make_interval(" + unit + a[1] + scale + "))";

        static string Diff(IList<string> a, string unit, int seconds) =>
            "CAST(floor(date_part('epoch', date_trunc('" + unit + "', " + a[1] + ") - date_trunc('" + unit + "', " + a[0] + ")) / " + seconds + ") AS int4)";
    }
}
