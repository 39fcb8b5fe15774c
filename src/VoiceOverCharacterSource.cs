// Stand-in for the game's VoiceOverCharacterSource: who speaks a voice clip.
public enum VoiceOverCharacterSource
{
    Snuffy
}
