namespace AnasysSheet
{
    /// <summary>
    /// One tempo of the song's tempo map, in force from Tick until the next entry.
    /// </summary>
    public class TempoInfo
    {
        /// <summary>
        /// Microseconds per quarter note (500000 is 120 beats a minute).
        /// </summary>
        public int Tempo;
        /// <summary>
        /// MIDI tick where this tempo starts.
        /// </summary>
        public long Tick;
        /// <summary>
        /// Milliseconds from the start of the song to Tick.
        /// </summary>
        public double Time;
    }
}
