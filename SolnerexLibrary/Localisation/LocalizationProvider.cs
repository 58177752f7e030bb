// SolnerexLibrary (written from the Scage callers): looks up the application's localised strings.
using System;
using System.Reflection;
using System.Resources;

namespace SolnerexLibrary.Localisation;

/// <summary>
/// Reads the entry assembly's string resources ("&lt;assembly name&gt;.Resources.Strings", e.g. the
/// app's Resources/Strings.resx). Returns null for a null or unknown key, or when there are none.
/// </summary>
public static class LocalizationProvider
{
    private static readonly Lazy<ResourceManager?> Manager = new(() =>
    {
        var assembly = Assembly.GetEntryAssembly();
        var name = assembly?.GetName().Name;
        return assembly == null || name == null ? null : new ResourceManager(name + ".Resources.Strings", assembly);
    });

    public static string? Get(string? key)
    {
        if (key == null || Manager.Value == null) return null;
        try
        {
            return Manager.Value.GetString(key);
        }
        catch (MissingManifestResourceException)
        {
            return null;
        }
    }
}
