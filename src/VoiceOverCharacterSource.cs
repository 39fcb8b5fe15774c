/// <summary>
/// Who speaks a voice clip.
/// </summary>
public enum VoiceOverCharacterSource
{
    Snuffy
}
