using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AutomaticValidation.Entites;

namespace Automatic_Validation.Business
{
    /// <summary>
    /// Compares the results stored in a project with the recalculated ones and records each
    /// difference in the report.
    /// </summary>
    public static class ValidationFactory
    {
        /// <summary>Numbers that differ by less than this fraction of the larger one are equal.</summary>
        public const double RelativeTolerance = 1e-6;

        public static CaseValidation CreateCase<T>(ProjectValidation project, string caseName, T reference, T current)
        {
            var caseValidation = new CaseValidation { Name = caseName };
            Compare(caseValidation, typeof(T).Name, reference, current, new HashSet<object>(ReferenceEqualityComparer.Instance));
            caseValidation.IsValid = caseValidation.Differences.Count == 0;
            project.IsValid &= caseValidation.IsValid;
            project.Cases.Add(caseValidation);
            return caseValidation;
        }

        /// <summary>
        /// Walks both objects side by side through their public properties and list items; each
        /// stored object is visited once, since the model's objects refer to each other.
        /// </summary>
        private static void Compare(CaseValidation result, string path, object? stored, object? recalculated, HashSet<object> visited)
        {
            if (stored is double a && recalculated is double b)
            {
                if (Math.Abs(a - b) > RelativeTolerance * Math.Max(Math.Abs(a), Math.Abs(b)))
                    AddDifference(result, path, a, b);
                return;
            }
            if (stored == null || recalculated == null || stored is string || stored.GetType().IsValueType)
            {
                if (!Equals(stored, recalculated))
                    AddDifference(result, path, stored, recalculated);
                return;
            }
            if (!visited.Add(stored))
                return;
            if (stored is IList storedList && recalculated is IList recalculatedList)
            {
                if (storedList.Count != recalculatedList.Count)
                    AddDifference(result, path + ".Count", storedList.Count, recalculatedList.Count);
                for (var i = 0; i < Math.Min(storedList.Count, recalculatedList.Count); i++)
                    Compare(result, path + "[" + i + "]", storedList[i], recalculatedList[i], visited);
                return;
            }
            foreach (var property in stored.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                Compare(result, path + "." + property.Name, property.GetValue(stored), property.GetValue(recalculated), visited);
        }

        private static void AddDifference(CaseValidation result, string path, object? stored, object? recalculated) =>
            result.Differences.Add(new ResultDifference
            {
                Path = path,
                Stored = Convert.ToString(stored, CultureInfo.InvariantCulture) ?? "",
                Recalculated = Convert.ToString(recalculated, CultureInfo.InvariantCulture) ?? ""
            });
    }
}
