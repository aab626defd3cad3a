/// <summary>
/// The names are translation keys too ("bf_" + type).
/// </summary>
public enum BuffType
{
    Coin,
    Damage,
    Hp,
    Cooltime,
    Speed,
    Invinsible,
    Heal,
}
