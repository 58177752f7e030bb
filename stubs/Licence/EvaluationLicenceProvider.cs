// Stand-in for the licence server, which is not rebuilt: it always answers "evaluation", so
// everything the licence gates (bitmap export) stays off. No key, setting or start changes that.
using SolnerexLibrary.Licence;

namespace Scage.Licence;

public class EvaluationLicenceProvider : ILicenceProvider
{
    public bool IsEvaluation => true;
}
