namespace AnasysSheet
{
    /// <summary>
    /// The start of one bar, where the game draws a bar line.
    /// </summary>
    public class Bar
    {
        /// <summary>
        /// Place on the track: Absolutetime times LoadMidi's factor.
        /// </summary>
        public float StartTime;
        /// <summary>
        /// Milliseconds from the start of the song to the bar's first beat.
        /// </summary>
        public float Absolutetime;
    }
}
