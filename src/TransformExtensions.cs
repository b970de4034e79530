using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Will return the first gameobject with the name of the string passed to it
    /// </summary>
    /// <param name="parent">Must be a Gameobject which is a member of the scene currently loaded</param>
    public static Transform FindChildRecursive(string name, Transform parent)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            else
            {
                var result = FindChildRecursive(name, child);
                if (result != null)
                {
                    return result;
                }
            }
        }
        return null;
    }
}
