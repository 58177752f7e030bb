namespace ViewModels.Messages;

/// <summary>Asks the views to refresh what they show from the model.</summary>
public class RefreshMessage
{
}

/// <summary>A phase source changed (its kind or its file).</summary>
public class PhaseSourceChangedMessage
{
}

public enum CalculationType
{
    /// <summary>Module 1: the case as a whole (preliminary design).</summary>
    Case,
    /// <summary>Module 2: the case phase by phase (cages).</summary>
    Phase
}

/// <summary>Asks the main view model to calculate the current case and load its results.</summary>
public class LaunchCalculationMessage
{
    public LaunchCalculationMessage(CalculationType calculationType)
    {
        CalculationType = calculationType;
    }

    public CalculationType CalculationType { get; }
}
