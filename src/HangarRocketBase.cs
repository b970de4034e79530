using System;

/// <summary>
/// Links a hangar id to its mission builder and art resources, all set in the inspector.
/// </summary>
[Serializable]
public class HangarRocketBase
{
    [UnityEngine.SerializeField] private HangarIdentification hangarIdentification;
    [UnityEngine.SerializeField] private MissionBuilder rocketBase;
    [UnityEngine.SerializeField] private HangarResources hangarResources;
    
    public HangarIdentification Hangar => hangarIdentification;
    public MissionBuilder RocketBase => rocketBase;
    public HangarResources HangarResources => hangarResources;
}
