using System;
using UnityEngine;

/// <summary>
/// A major.minor.patch version, saved as its text ({"versionText":"1.4.0"}). A loaded version
/// holds only the text, so it must be parsed before it is compared.
/// </summary>
[Serializable]
public class SemanticVersion
{
    public static readonly SemanticVersion ZeroVersion = new SemanticVersion("0.0.0");

    [SerializeField]
    private string versionText;

    private Version version;

    public SemanticVersion(string versionText)
    {
        this.versionText = versionText;
        version = new Version(versionText);
    }

    public SemanticVersion Parse()
    {
        return new SemanticVersion(versionText);
    }

    public static bool operator <=(SemanticVersion v1, SemanticVersion v2) => v1.version <= v2.version;
    public static bool operator >=(SemanticVersion v1, SemanticVersion v2) => v1.version >= v2.version;
    public static bool operator ==(SemanticVersion v1, SemanticVersion v2) => Equals(v1, v2);
    public static bool operator !=(SemanticVersion v1, SemanticVersion v2) => !Equals(v1, v2);

    public override bool Equals(object obj) => obj is SemanticVersion other && version == other.version;

    public override int GetHashCode() => version?.GetHashCode() ?? 0;

    public override string ToString() => versionText;
}
