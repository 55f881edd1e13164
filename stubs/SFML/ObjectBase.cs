// Stands in for SFML.Net 2.5 (over Debian's CSFML 2.5): the base of every class that owns a CSFML object.
using System;
using System.Collections.Concurrent;

namespace SFML
{
    public abstract class ObjectBase
    {
        // Finalizers run on their own thread, where CSFML (textures above all) must not be called,
        // so dropped objects wait here until the window's next Display destroys them.
        private static readonly ConcurrentQueue<Action> _dropped = new ConcurrentQueue<Action>();

        internal IntPtr CPointer { get; }

        protected ObjectBase(IntPtr cPointer)
        {
            CPointer = cPointer;
        }

        ~ObjectBase()
        {
            if (CPointer != IntPtr.Zero)
            {
                _dropped.Enqueue(Destroy);
            }
        }

        protected abstract void Destroy();

        internal static void DestroyDropped()
        {
            while (_dropped.TryDequeue(out Action destroy))
            {
                destroy();
            }
        }
    }
}
