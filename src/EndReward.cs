/// <summary>
/// The reward that the end-of-battle reward dialog passes on with "BATTLE_END_REWARD_OVER".
/// </summary>
public static class EndReward
{
    public static object SourceReward;
}
