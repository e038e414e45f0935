/// <summary>
/// Drum pad of a note: Low (MIDI 43, bass), Middle (45, tone), High (47, slap).
/// </summary>
public enum HitType
{
    Low,
    Middle,
    High
}
