// Stands in for SFML.Net 2.5 (over Debian's CSFML 2.5): SFML.Graphics RenderWindow and View.
using System;
using System.Runtime.InteropServices;
using SFML.System;
using SFML.Window;

namespace SFML.Graphics
{
    public class View : ObjectBase
    {
        [DllImport("csfml-graphics")] private static extern IntPtr sfView_create();
        [DllImport("csfml-graphics")] private static extern IntPtr sfView_copy(IntPtr view);
        [DllImport("csfml-graphics")] private static extern void sfView_destroy(IntPtr view);
        [DllImport("csfml-graphics")] private static extern void sfView_setCenter(IntPtr view, Vector2f center);
        [DllImport("csfml-graphics")] private static extern Vector2f sfView_getCenter(IntPtr view);
        [DllImport("csfml-graphics")] private static extern void sfView_setSize(IntPtr view, Vector2f size);
        [DllImport("csfml-graphics")] private static extern void sfView_setViewport(IntPtr view, FloatRect viewport);

        public View(Vector2f center, Vector2f size) : base(sfView_create())
        {
            Center = center;
            sfView_setSize(CPointer, size);
        }

        // A copy of a view that CSFML owns, such as the window's default view.
        internal View(IntPtr view) : base(sfView_copy(view)) { }

        public Vector2f Center
        {
            get => sfView_getCenter(CPointer);
            set => sfView_setCenter(CPointer, value);
        }

        public FloatRect Viewport
        {
            set => sfView_setViewport(CPointer, value);
        }

        protected override void Destroy() => sfView_destroy(CPointer);
    }

    public class RenderWindow : ObjectBase, RenderTarget
    {
        [DllImport("csfml-graphics")] private static extern IntPtr sfRenderWindow_create(VideoMode mode, [MarshalAs(UnmanagedType.LPUTF8Str)] string title, Styles style, ref ContextSettings settings);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_destroy(IntPtr window);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_close(IntPtr window);
        [DllImport("csfml-graphics")] private static extern bool sfRenderWindow_pollEvent(IntPtr window, out Event e);
        [DllImport("csfml-graphics")] private static extern bool sfRenderWindow_hasFocus(IntPtr window);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_setFramerateLimit(IntPtr window, uint limit);
        [DllImport("csfml-graphics")] private static extern bool sfRenderWindow_setActive(IntPtr window, bool active);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_display(IntPtr window);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_clear(IntPtr window, Color color);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_setView(IntPtr window, IntPtr view);
        [DllImport("csfml-graphics")] private static extern IntPtr sfRenderWindow_getDefaultView(IntPtr window);

        // sfEvent: a 24-byte union; a key event holds its code after the type.
        [StructLayout(LayoutKind.Explicit, Size = 24)]
        private struct Event
        {
            [FieldOffset(0)] public int Type;
            [FieldOffset(4)] public Keyboard.Key Code;
        }

        public event EventHandler Closed;
        public event EventHandler LostFocus;
        public event EventHandler GainedFocus;
        public event EventHandler<KeyEventArgs> KeyPressed;
        public event EventHandler<KeyEventArgs> KeyReleased;

        public RenderWindow(VideoMode mode, string title, Styles style, ContextSettings settings)
            : base(sfRenderWindow_create(mode, title, style, ref settings)) { }

        public bool HasFocus() => sfRenderWindow_hasFocus(CPointer);

        public void SetFramerateLimit(uint limit) => sfRenderWindow_setFramerateLimit(CPointer, limit);

        public bool SetActive(bool active) => sfRenderWindow_setActive(CPointer, active);

        public void DispatchEvents()
        {
            while (sfRenderWindow_pollEvent(CPointer, out Event e))
            {
                // Only the closed, focus and key events are raised here. CSFML still takes any
                // other event (resizing, text, mouse and the rest) off the queue, but this stub
                // drops it. SFML.Net raises an event for each kind.
                switch (e.Type)
                {
                    case 0: Closed?.Invoke(this, EventArgs.Empty); break;
                    case 2: LostFocus?.Invoke(this, EventArgs.Empty); break;
                    case 3: GainedFocus?.Invoke(this, EventArgs.Empty); break;
                    case 5: KeyPressed?.Invoke(this, new KeyEventArgs(e.Code)); break;
                    case 6: KeyReleased?.Invoke(this, new KeyEventArgs(e.Code)); break;
                }
            }
        }

        public void Clear() => sfRenderWindow_clear(CPointer, Color.Black);

        public void SetView(View view) => sfRenderWindow_setView(CPointer, view.CPointer);

        public View DefaultView => new View(sfRenderWindow_getDefaultView(CPointer));

        public void Draw(Drawable drawable) => Draw(drawable, RenderStates.Default);

        public void Draw(Drawable drawable, RenderStates states) => drawable.Draw(this, states);

        public void Display()
        {
            sfRenderWindow_display(CPointer);
            DestroyDropped();
        }

        public void Close() => sfRenderWindow_close(CPointer);

        protected override void Destroy() => sfRenderWindow_destroy(CPointer);
    }
}
