namespace ViewModels.ViewModel.Calculator;

/// <summary>
/// The plane strain distribution of a section of a given height, from its bottom and top strains
/// (‰, compression positive); heights in m from the bottom face.
/// </summary>
internal static class SectionStrains
{
    public static double At(double y, double height, double bottom, double top) => bottom + (top - bottom) * y / height;

    /// <summary>The heights where the concrete is compressed, or null when the whole section is in tension.</summary>
    public static (double From, double To)? CompressedRange(double height, double bottom, double top)
    {
        if (bottom <= 0 && top <= 0)
            return null;
        if (bottom >= 0 && top >= 0)
            return (0, height);
        var neutralAxis = height * bottom / (bottom - top);
        return top > 0 ? (neutralAxis, height) : (0, neutralAxis);
    }
}
