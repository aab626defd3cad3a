/// <summary>
/// The ladder runs from 1 (Bronze) to 7 (Challenger); UnRanked (0) is below it. The names after
/// Challenger are other names of ladder tiers (declared last, so ToString gives the ladder name).
/// </summary>
public enum Tier
{
    UnRanked,
    Bronze,
    Silver,
    Gold,
    Platinum,
    Diamond,
    Master,
    Challenger,

    Common = UnRanked,
    IV = Bronze,
    Evolved = Silver,
    Perfect = Gold,
    Immortal = Diamond,
}
