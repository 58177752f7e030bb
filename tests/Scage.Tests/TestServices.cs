using SolnerexLibrary.Licence;

namespace Scage.Tests;

/// <summary>The licence as the stand-in answers it: evaluation.</summary>
internal class EvaluationLicence : ILicenceProvider
{
    public bool IsEvaluation => true;
}
