// Stands in for SFML.Net 2.5 (over Debian's CSFML 2.5): SFML.Window.
using System;
using System.Runtime.InteropServices;

namespace SFML.Window
{
    [StructLayout(LayoutKind.Sequential)]
    public struct VideoMode
    {
        public uint Width;
        public uint Height;
        public uint BitsPerPixel;

        public VideoMode(uint width, uint height)
        {
            Width = width;
            Height = height;
            BitsPerPixel = 32;
        }
    }

    [Flags]
    public enum Styles
    {
        Titlebar = 1,
        Resize = 2,
        Close = 4
    }

    // sfContextSettings: depth, stencil, antialiasing, major, minor, attribute flags, sRgb; all zero
    // asks for the defaults.
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    public struct ContextSettings
    {
        [FieldOffset(8)] public uint AntialiasingLevel;
    }

    public static class Keyboard
    {
        // CSFML's sfKeyCode values of the keys the game reads.
        public enum Key
        {
            C = 2,
            L = 11,
            M = 12,
            P = 15,
            V = 21,
            X = 23,
            Z = 25,
            Escape = 36,
            Return = 58,
            Left = 71,
            Right = 72,
            Up = 73,
            Down = 74
        }

        [DllImport("csfml-window")] private static extern bool sfKeyboard_isKeyPressed(Key key);

        // Asks the system for the key's state now, not the state last seen in an event.
        public static bool IsKeyPressed(Key key) => sfKeyboard_isKeyPressed(key);
    }

    public class KeyEventArgs : EventArgs
    {
        public Keyboard.Key Code;

        public KeyEventArgs(Keyboard.Key code)
        {
            Code = code;
        }
    }
}
