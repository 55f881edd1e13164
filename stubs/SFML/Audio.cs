// Stands in for SFML.Net 2.5 (over Debian's CSFML 2.5): SFML.Audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SFML.Graphics;

namespace SFML.Audio
{
    public enum SoundStatus
    {
        Stopped,
        Paused,
        Playing
    }

    public class SoundBuffer : ObjectBase
    {
        [DllImport("csfml-audio")] private static extern IntPtr sfSoundBuffer_createFromFile(string filename);
        [DllImport("csfml-audio")] private static extern void sfSoundBuffer_destroy(IntPtr soundBuffer);

        public SoundBuffer(string filename) : base(sfSoundBuffer_createFromFile(filename))
        {
            if (CPointer == IntPtr.Zero)
            {
                // A failed load throws IOException in this stub, and Music below does the same,
                // where SFML.Net throws its own LoadingFailedException.
                throw new IOException("Failed to load sound buffer from file " + filename);
            }
        }

        protected override void Destroy() => sfSoundBuffer_destroy(CPointer);
    }

    public class Sound : ObjectBase
    {
        [DllImport("csfml-audio")] private static extern IntPtr sfSound_create();
        [DllImport("csfml-audio")] private static extern void sfSound_destroy(IntPtr sound);
        [DllImport("csfml-audio")] private static extern void sfSound_setBuffer(IntPtr sound, IntPtr buffer);
        [DllImport("csfml-audio")] private static extern void sfSound_setVolume(IntPtr sound, float volume);
        [DllImport("csfml-audio")] private static extern void sfSound_play(IntPtr sound);
        [DllImport("csfml-audio")] private static extern SoundStatus sfSound_getStatus(IntPtr sound);

        // A sound that is played and then dropped is kept here until it has stopped.
        private static readonly List<Sound> _playing = new List<Sound>();
        // Kept so the buffer lives as long as the sound that plays it.
        private readonly SoundBuffer _buffer;

        public Sound(SoundBuffer buffer) : base(sfSound_create())
        {
            _buffer = buffer;
            sfSound_setBuffer(CPointer, buffer.CPointer);
        }

        /// <summary>
        /// Write-only here, like Music.Loop below; in SFML.Net both properties can also be read.
        /// </summary>
        public float Volume
        {
            set => sfSound_setVolume(CPointer, value);
        }

        public void Play()
        {
            lock (_playing)
            {
                _playing.RemoveAll(sound => sfSound_getStatus(sound.CPointer) == SoundStatus.Stopped);
                sfSound_play(CPointer);
                _playing.Add(this);
            }
        }

        protected override void Destroy() => sfSound_destroy(CPointer);
    }

    public class Music : ObjectBase
    {
        [DllImport("csfml-audio")] private static extern IntPtr sfMusic_createFromFile(string filename);
        [DllImport("csfml-audio")] private static extern void sfMusic_destroy(IntPtr music);
        [DllImport("csfml-audio")] private static extern void sfMusic_setLoop(IntPtr music, bool loop);
        [DllImport("csfml-audio")] private static extern void sfMusic_play(IntPtr music);
        [DllImport("csfml-audio")] private static extern void sfMusic_pause(IntPtr music);
        [DllImport("csfml-audio")] private static extern void sfMusic_stop(IntPtr music);
        [DllImport("csfml-audio")] private static extern SoundStatus sfMusic_getStatus(IntPtr music);

        public Music(string filename) : base(sfMusic_createFromFile(filename))
        {
            if (CPointer == IntPtr.Zero)
            {
                throw new IOException("Failed to open music from file " + filename);
            }
        }

        public bool Loop
        {
            set => sfMusic_setLoop(CPointer, value);
        }

        public void Play() => sfMusic_play(CPointer);

        public void Pause() => sfMusic_pause(CPointer);

        public void Stop() => sfMusic_stop(CPointer);

        public SoundStatus Status => sfMusic_getStatus(CPointer);

        protected override void Destroy() => sfMusic_destroy(CPointer);
    }
}
