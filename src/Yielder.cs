using UnityEngine;

/// <summary>
/// Shared yield instructions, so coroutines that wait often do not allocate a new one each time.
/// </summary>
public static class Yielder
{
    public static readonly WaitForSeconds WaitOneSecond = new WaitForSeconds(1f);
}
