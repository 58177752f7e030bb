using System;
using System.Collections.Generic;

namespace AutomaticValidation.Entites
{
    /// <summary>
    /// The report of one scientific validation run: what was validated, with which kernel, and the
    /// result of each project.
    /// </summary>
    public class ReportValidation
    {
        public string PathToValidate { get; set; } = "";
        public string SoftwareName { get; set; } = "";
        public string Version { get; set; } = "";
        public string KernelHash { get; set; } = "";
        public DateTime StartDate { get; set; } = DateTime.Now;
        public DateTime EndDate { get; set; }
        public List<ProjectValidation> Projects { get; set; } = new();
    }

    public class ProjectValidation
    {
        public string Path { get; set; } = "";
        public bool IsValid { get; set; } = true;
        public List<CaseValidation> Cases { get; set; } = new();
    }

    /// <summary>One case compared: valid when every recalculated result equals the stored one.</summary>
    public class CaseValidation
    {
        public string Name { get; set; } = "";
        public bool IsValid { get; set; } = true;
        public List<ResultDifference> Differences { get; set; } = new();
    }

    /// <summary>A result that differs: where it is in the case's model, and both values.</summary>
    public class ResultDifference
    {
        public string Path { get; set; } = "";
        public string Stored { get; set; } = "";
        public string Recalculated { get; set; } = "";
    }
}
