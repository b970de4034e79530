/// <summary>
/// Holds one hangar's settings copied from a base-values table row: an identification built from
/// the row's hangar id, the base resource and time goals, the rocket count needed to unlock it, and
/// its name. ToString formats all of these as one line.
/// </summary>
public class HangarBalance
{
    public readonly HangarIdentification Hangar;

    public readonly double BaseResourcesGoal;
    public readonly double BaseTimeGoal;

    public readonly int RocketsToUnlock;

    public readonly string HangarName;

    public HangarBalance(GameBaseValuesCSV csv)
    {
        Hangar = new HangarIdentification(csv.HangarId);
        BaseResourcesGoal = csv.BaseResourcesGoal;
        BaseTimeGoal = csv.BaseTimeGoal;
        RocketsToUnlock = csv.RocketsToUnlock;
        HangarName = csv.HangarName;
    }

    public override string ToString()
    {
        return $"Hangar={Hangar}, " +
               $"BaseResourcesGoal={BaseResourcesGoal:N}, " +
               $"BaseTimeGoal={BaseTimeGoal:N}, " +
               $"RocketsToUnlock={RocketsToUnlock:N}, " +
               $"HangarName={HangarName}";
    }
}
