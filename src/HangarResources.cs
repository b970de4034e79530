using System;

/// <summary>
/// Per-hangar art references set in the inspector and exposed read-only.
/// </summary>
[Serializable]
public class HangarResources
{
    [UnityEngine.SerializeField]
    private TextureDatabase payloadTextures;

    [UnityEngine.SerializeField] private SpriteDatabase workerSprites;
    
    [UnityEngine.SerializeField]
    private WorkerSpriteCoordinateTranslator workerCoordinateTranslator;
    
    public TextureDatabase PayloadTextures => payloadTextures;
    public SpriteDatabase WorkerSprites => workerSprites;
    public WorkerSpriteCoordinateTranslator WorkerCoordinateTranslator => workerCoordinateTranslator;
}
