/// <summary>
/// Lists the three game modes as distinct enum values.
/// </summary>
public enum GameMode
{
    Standart,
    Survive,
    Zombie
}
