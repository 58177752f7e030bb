using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;

namespace ViewModels.ViewModel.Shared;

public static class LimitStates
{
    /// <summary>Whether a phase is shown at a limit state: ULS shows Uls and SlsUls phases, SLS shows Sls and SlsUls.</summary>
    public static bool IsShownAt(this Phase phase, EnumSlsUls slsUls) =>
        phase.LimitState == EnumLimitState.SlsUls || phase.LimitState == (slsUls == EnumSlsUls.Uls ? EnumLimitState.Uls : EnumLimitState.Sls);
}
