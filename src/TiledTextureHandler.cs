/*
 * Shows one tile of an atlas texture that is split into tilesInTexture.x by tilesInTexture.y
 * tiles, on the first child Renderer. Awake scales the material to one tile and can pick a random
 * tile; SetTexture moves the offset to the tile asked for.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Handles the tiled texture logic for a given object.
/// </summary>
public class TiledTextureHandler : MonoBehaviour
{
    [SerializeField] private Vector2Int tilesInTexture;
    [SerializeField] private bool randomTexture = true;

    private Renderer targetRenderer;
    private float    scaleX;
    private float    scaleY;

    public Vector2Int CurrentTextureOffset { get; private set; }

    private void Awake()
    {
        targetRenderer = GetComponentInChildren<Renderer>();

        if (targetRenderer == null)
        {
            // With no renderer, the scales stay at zero and no tile is chosen.
            return;
        }

        // A 4×2 grid gives a scale of (0.25, 0.5).
        scaleX = 1f / tilesInTexture.x;
        scaleY = 1f / tilesInTexture.y;

        // Renderer.material gives this renderer its own material copy, so other objects keep their
        // own tiles.
        targetRenderer.material.mainTextureScale = new Vector2(scaleX, scaleY);

        if (randomTexture)
        {
            SetRandomTexture();
        }
    }

    public void SetTexture(Vector2Int coords)
    {
        CurrentTextureOffset = new Vector2Int(coords.x, coords.y);

        // For coords (3, 1) on a 4×2 grid, the offset is (0.75, 0.5).
        targetRenderer.material.mainTextureOffset = new Vector2(scaleX * coords.x, scaleY * coords.y);
    }

    public Vector2Int SetRandomTexture()
    {
        // The int ranges exclude the upper bound, so the coordinates stay inside the grid.
        var randomCoords = new Vector2Int(Random.Range(0, tilesInTexture.x), Random.Range(0, tilesInTexture.y));
        SetTexture(randomCoords);

        return randomCoords;
    }
}
