/*
 * Builds a rig with a child camera, a CameraDrag and two pivots at y -1000 and 1000, then feeds it
 * single touches one frame at a time. A touch that moves up 10 pixels must leave the rig below y
 * 0, and ten stationary frames after it must not move the rig at all.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The camera drag on its own rig (the hangar's camera sits at depth 0, where a drag moves nothing), fed touches.
/// </summary>
public class CameraDragTests : IDisposable
{
    public void Dispose() => Session.Restart(PlayerPrefs.DeleteAll);

    /// <summary>
    /// Each call sets one touch at x 0 and runs exactly one frame, so each phase lasts a single
    /// frame.
    /// </summary>
    private static void Touch(TouchPhase phase, float y)
    {
        Input.SetTouches(new Touch { phase = phase, position = new Vector2(0, y) });
        EngineLoop.RunFrame();
    }

    [Fact]
    public void AFingerHeldStillAfterADragHoldsTheCamera()
    {
        Session.NewGame();
        var rig = new GameObject("Rig");
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.transform.SetParent(rig.transform, false);
        camera.transform.position = new Vector3(0, 0, -1000);
        var drag = rig.AddComponent<CameraDrag>();
        drag.LowerLeftPivot = new GameObject("Lower").transform;
        drag.LowerLeftPivot.position = new Vector3(0, -1000, 0);
        drag.UpperRightPivot = new GameObject("Upper").transform;
        drag.UpperRightPivot.position = new Vector3(0, 1000, 0);

        Touch(TouchPhase.Began, 0);
        Touch(TouchPhase.Moved, 10);
        var dragged = rig.transform.position.y;
        for (var i = 0; i < 10; i++) Touch(TouchPhase.Stationary, 10);
        Input.SetTouches();

        Assert.True(dragged < 0);
        Assert.Equal(dragged, rig.transform.position.y);
    }
}
