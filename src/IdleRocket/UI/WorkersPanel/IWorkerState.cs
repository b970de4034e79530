using UnityEngine;

namespace IdleRocket.UI.WorkersPanel
{
    /// <summary>
    /// One view of a worker slot; the slot recolours the frame of the active view.
    /// </summary>
    public interface IWorkerState
    {
        void SetFrameColor(Color color);
    }
}
