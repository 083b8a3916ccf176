/// <summary>
/// Lists the six weapon kinds as distinct enum values.
/// </summary>
public enum WeaponType
{
    Pistol,
    Revolver,
    Shootgun,
    Uzi,
    Riffle,
    Minigun
}
