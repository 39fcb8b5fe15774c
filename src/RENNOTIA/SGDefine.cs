/*
 * Small shared enums and two delegate signatures used as callbacks.
 */
namespace RENNOTIA
{
    public enum ESGLanguage
    {
        None = -1,
        EN = 0,
        CN,
        TW,
    }

    public enum EShareMessage
    {
        Painting = 0,
        Buildingblocks,
        Story,
        Baking,
    }

    public enum RearrangeMode
    {
        Vertical = 0,
        Horizontal,
    }

    public enum VersionMode
    {
        /// <summary>
        /// Numbering starts at 1, so default(VersionMode) is 0 and matches neither member.
        /// </summary>
        Debug = 1,
        Release = 2,
    }

    public delegate void KidAction(string kidName, string kidFace);

    public delegate void UnityWebRequestAction(bool ok, UnityEngine.Networking.UnityWebRequest www);
}
