using System.Collections.Generic;
using System.Linq;
using NAudio.Midi;

namespace AnasysSheet
{
    /// <summary>
    /// Reads a chart MIDI file into its tempo map, its notes by hand and its bar lines.
    /// </summary>
    public class Anasyssheet
    {
        /// <summary>
        /// The tempo map, ordered by tick. Entry 0 is the tempo at the start of the song.
        /// </summary>
        public List<TempoInfo> Tempolist = new List<TempoInfo>();
        public List<Note> Out_Normal_Hands = new List<Note>();
        public List<List<Note>> Out_Legato_Hands = new List<List<Note>>();
        public List<Bar> Bars_List = new List<Bar>();

        private int ticksPerQuarter;

        /// <summary>
        /// Reads the file at path. Times are in milliseconds; x scales them into Starttime and
        /// Bar.StartTime, the place on the track (1 keeps milliseconds).
        /// </summary>
        public void LoadMidi(string path, float x)
        {
            MidiFile midi = new MidiFile(path, false);
            ticksPerQuarter = midi.DeltaTicksPerQuarterNote;
            Tempolist = new List<TempoInfo>();
            Out_Normal_Hands = new List<Note>();
            Out_Legato_Hands = new List<List<Note>>();
            Bars_List = new List<Bar>();

            // Events of all tracks in time order; OrderBy keeps the file order at equal ticks.
            List<MidiEvent> events = midi.Events.SelectMany(track => track).OrderBy(e => e.AbsoluteTime).ToList();
            long songEnd = events.Count == 0 ? 0 : events[events.Count - 1].AbsoluteTime;

            // Until the first tempo event, MIDI's default of 120 beats a minute holds.
            Tempolist.Add(new TempoInfo { Tempo = 500000, Tick = 0, Time = 0 });
            foreach (TempoEvent te in events.OfType<TempoEvent>())
            {
                TempoInfo last = Tempolist[Tempolist.Count - 1];
                if (te.AbsoluteTime == last.Tick)
                {
                    last.Tempo = te.MicrosecondsPerQuarterNote;
                }
                else
                {
                    Tempolist.Add(new TempoInfo { Tempo = te.MicrosecondsPerQuarterNote, Tick = te.AbsoluteTime, Time = TickToMs(te.AbsoluteTime) });
                }
            }

            // Legato here is a quick run: onsets each at most a sixteenth note after the one
            // before (notes struck together are one onset). A run of two or more onsets is one
            // Out_Legato_Hands group; the notes of a lone onset go to Out_Normal_Hands. Within a
            // run or a lone onset the hands alternate note by note, in time then pitch order,
            // starting with the right hand (LR 2): the right hand plays lone strokes, and the left
            // hand (LR 1) plays every second note of a run and the second of two notes struck
            // together.
            List<NoteOnEvent> strokes = events.OfType<NoteOnEvent>().Where(n => n.Velocity > 0).OrderBy(n => n.AbsoluteTime).ThenBy(n => n.NoteNumber).ToList();
            long runGap = ticksPerQuarter / 4;
            int first = 0;
            while (first < strokes.Count)
            {
                int end = first + 1;
                while (end < strokes.Count && strokes[end].AbsoluteTime - strokes[end - 1].AbsoluteTime <= runGap)
                {
                    end++;
                }
                List<Note> group = new List<Note>();
                for (int i = first; i < end; i++)
                {
                    float ms = (float)TickToMs(strokes[i].AbsoluteTime);
                    group.Add(new Note { Noteid = strokes[i].NoteNumber, Absolutetime = ms, Starttime = ms * x, LR = (i - first) % 2 == 0 ? 2 : 1 });
                }
                if (strokes[end - 1].AbsoluteTime > strokes[first].AbsoluteTime)
                {
                    Out_Legato_Hands.Add(group);
                }
                else
                {
                    Out_Normal_Hands.AddRange(group);
                }
                first = end;
            }

            // One bar line at the start of each bar up to the end of the song, 4/4 until a time
            // signature says otherwise. A signature that falls inside a bar starts a new bar there.
            List<TimeSignatureEvent> signatures = events.OfType<TimeSignatureEvent>().ToList();
            int beats = 4;
            int beatPower = 2;
            int next = 0;
            long tick = 0;
            while (tick < songEnd)
            {
                while (next < signatures.Count && signatures[next].AbsoluteTime <= tick)
                {
                    beats = signatures[next].Numerator;
                    beatPower = signatures[next].Denominator;
                    next++;
                }
                float ms = (float)TickToMs(tick);
                Bars_List.Add(new Bar { StartTime = ms * x, Absolutetime = ms });
                tick += (long)beats * ticksPerQuarter * 4 / (1 << beatPower);
                if (next < signatures.Count && signatures[next].AbsoluteTime < tick)
                {
                    tick = signatures[next].AbsoluteTime;
                }
            }
        }

        /// <summary>
        /// Milliseconds from the start of the song to tick, through the tempo map so far.
        /// </summary>
        private double TickToMs(long tick)
        {
            TempoInfo tempo = Tempolist.Last(t => t.Tick <= tick);
            return tempo.Time + (tick - tempo.Tick) * (double)tempo.Tempo / ticksPerQuarter / 1000.0;
        }
    }
}
