namespace Ixbenix.Enums;

/// <summary>
/// Unit ids: items sold by weight are counted in grams.
/// </summary>
public enum UnitMainModel
{
    Piece = 1,
    Weight = 2,
}
