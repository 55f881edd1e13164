// Stands in for SFML.Net 2.5 (over Debian's CSFML 2.5): SFML.System.
using System;
using System.Runtime.InteropServices;

namespace SFML.System
{
    /// <summary>
    /// Only equality is defined here. SFML.Net's Vector2f also has arithmetic operators such as +
    /// and *.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2f
    {
        public float X;
        public float Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(Vector2f a, Vector2f b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2f a, Vector2f b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector2f v && v == this;
        public override int GetHashCode() => HashCode.Combine(X, Y);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Time
    {
        private long _microseconds;

        public float AsSeconds() => _microseconds / 1000000f;
        public int AsMilliseconds() => (int)(_microseconds / 1000);
    }

    public class Clock : ObjectBase
    {
        [DllImport("csfml-system")] private static extern IntPtr sfClock_create();
        [DllImport("csfml-system")] private static extern void sfClock_destroy(IntPtr clock);
        [DllImport("csfml-system")] private static extern Time sfClock_getElapsedTime(IntPtr clock);
        [DllImport("csfml-system")] private static extern Time sfClock_restart(IntPtr clock);

        public Clock() : base(sfClock_create()) { }

        public Time ElapsedTime => sfClock_getElapsedTime(CPointer);

        public Time Restart() => sfClock_restart(CPointer);

        protected override void Destroy() => sfClock_destroy(CPointer);
    }
}
