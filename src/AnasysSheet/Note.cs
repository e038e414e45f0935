namespace AnasysSheet
{
    /// <summary>
    /// One struck note of a chart.
    /// </summary>
    public class Note
    {
        /// <summary>
        /// MIDI pitch: 47 high (slap), 45 middle (tone), 43 low (bass).
        /// </summary>
        public int Noteid;
        /// <summary>
        /// Place on the track: Absolutetime times LoadMidi's factor. The game spawns the note at
        /// Starttime times the song factor and sorts the notes by it.
        /// </summary>
        public float Starttime;
        /// <summary>
        /// Milliseconds from the start of the song to the stroke, through every tempo change.
        /// </summary>
        public float Absolutetime;
        /// <summary>
        /// Hand: 1 left, 2 right.
        /// </summary>
        public int LR;
    }
}
