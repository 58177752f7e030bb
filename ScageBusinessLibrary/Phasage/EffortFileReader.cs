/*
 * Parses an effort file line by line into phases, kept in file order. A Phase line opens a new
 * phase, and each later effort line is added to the most recent phase. Any malformed line throws a
 * FormatException naming the path and the line number, so a partly read file returns nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ScageBusinessLibrary.Phasage;

/// <summary>
/// Reads internal efforts from a plain text effort file, the stand-in for the K-Rea project
/// format (see README): '#' starts a comment; "Phase;name;ULS|SLS|SLS/ULS" opens a phase; each
/// following line is "level m;M kN.m;V kN;N kN" with a decimal point, levels from top to bottom.
/// </summary>
public static class EffortFileReader
{
    public static List<Phase> Read(string path, PhaseSource source)
    {
        var phases = new List<Phase>();
        Phase? current = null;
        // This counts every raw line, blank and comment lines included, so the numbers in error
        // messages match the file.
        var lineNumber = 0;
        foreach (var rawLine in File.ReadLines(path))
        {
            lineNumber++;
            // Text after the first '#' is dropped, so a phase name cannot contain '#'.
            var line = rawLine.Split('#')[0].Trim();
            if (line.Length == 0)
                continue;
            var fields = line.Split(';');
            if (fields[0].Trim().Equals("Phase", StringComparison.OrdinalIgnoreCase))
            {
                if (fields.Length != 3 || !TryParseLimitState(fields[2].Trim(), out var limitState))
                    throw Error(path, lineNumber, "expected Phase;<name>;<ULS|SLS|SLS/ULS>");
                current = new Phase
                {
                    Name = fields[1].Trim(),
                    LimitState = limitState,
                    PhaseSourceId = source.Id + "." + (phases.Count + 1)
                };
                phases.Add(current);
                continue;
            }
            if (current == null)
                throw Error(path, lineNumber, "efforts before the first Phase line");
            // The field order level;M;V;N maps to Level, Mx, Vx and N, while My and Vy stay 0.
            if (fields.Length != 4 || !TryParse(fields, out var values))
                throw Error(path, lineNumber, "expected <level>;<M>;<V>;<N>");
            current.Efforts.Add(new EffortLevel { Level = values[0], Mx = values[1], Vx = values[2], N = values[3] });
        }
        // The list is empty when the file has no Phase line, and a phase with no effort lines is
        // kept with no efforts.
        return phases;
    }

    private static bool TryParseLimitState(string text, out EnumLimitState limitState)
    {
        // The match is case-insensitive, so "uls" and "Sls/Uls" are accepted.
        switch (text.ToUpperInvariant())
        {
            case "ULS": limitState = EnumLimitState.Uls; return true;
            case "SLS": limitState = EnumLimitState.Sls; return true;
            case "SLS/ULS": limitState = EnumLimitState.SlsUls; return true;
            default: limitState = default; return false;
        }
    }

    private static bool TryParse(string[] fields, out double[] values)
    {
        values = new double[fields.Length];
        for (var i = 0; i < fields.Length; i++)
        {
            // With the invariant culture "1,5" fails, and the Float style also accepts exponents
            // such as "1e3".
            if (!double.TryParse(fields[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                return false;
        }
        return true;
    }

    private static FormatException Error(string path, int lineNumber, string message) =>
        new($"{path}, line {lineNumber}: {message}");
}
