/// <summary>
/// Lists the five bonus kinds as distinct enum values.
/// </summary>
public enum BonusType
{
    Light,
    Health,
    Radius,
    Explosion,
    Shield
}
