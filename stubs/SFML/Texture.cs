// Stands in for SFML.Net 2.5 (over Debian's CSFML 2.5): SFML.Graphics Texture, Sprite, RectangleShape and VertexArray.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SFML.System;

namespace SFML.Graphics
{
    public class Texture : ObjectBase
    {
        [DllImport("csfml-graphics")] private static extern IntPtr sfTexture_createFromFile(string filename, IntPtr area);
        [DllImport("csfml-graphics")] private static extern void sfTexture_destroy(IntPtr texture);

        public Texture(string filename) : base(sfTexture_createFromFile(filename, IntPtr.Zero))
        {
            // A file that fails to load throws IOException here. SFML.Net throws its own
            // LoadingFailedException, so a catch clause written for one misses the other.
            if (CPointer == IntPtr.Zero)
            {
                throw new IOException("Failed to load texture from file " + filename);
            }
        }

        protected override void Destroy() => sfTexture_destroy(CPointer);
    }

    public class Sprite : Transformable, Drawable
    {
        [DllImport("csfml-graphics")] private static extern IntPtr sfSprite_create();
        [DllImport("csfml-graphics")] private static extern void sfSprite_destroy(IntPtr sprite);
        [DllImport("csfml-graphics")] private static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, bool resetRect);
        [DllImport("csfml-graphics")] private static extern void sfSprite_setTextureRect(IntPtr sprite, IntRect rectangle);
        [DllImport("csfml-graphics")] private static extern IntRect sfSprite_getTextureRect(IntPtr sprite);
        [DllImport("csfml-graphics")] private static extern void sfSprite_setColor(IntPtr sprite, Color color);
        [DllImport("csfml-graphics")] private static extern FloatRect sfSprite_getLocalBounds(IntPtr sprite);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_drawSprite(IntPtr window, IntPtr sprite, ref RenderStates.MarshalData states);

        // Kept so the texture lives as long as the sprite that draws it.
        private readonly Texture _texture;

        public Sprite(Texture texture) : base(sfSprite_create())
        {
            _texture = texture;
            sfSprite_setTexture(CPointer, texture.CPointer, false);
        }

        public Sprite(Texture texture, IntRect rectangle) : this(texture)
        {
            TextureRect = rectangle;
        }

        public IntRect TextureRect
        {
            get => sfSprite_getTextureRect(CPointer);
            set => sfSprite_setTextureRect(CPointer, value);
        }

        public Color Color
        {
            set => sfSprite_setColor(CPointer, value);
        }

        public FloatRect GetGlobalBounds() => Transform.TransformRect(sfSprite_getLocalBounds(CPointer));

        public void Draw(RenderTarget target, RenderStates states)
        {
            states.Transform *= Transform;
            RenderStates.MarshalData marshaled = states.Marshal();
            // The target is cast to RenderWindow, so any other RenderTarget throws
            // InvalidCastException here. SFML.Net can also draw to a RenderTexture.
            sfRenderWindow_drawSprite(((RenderWindow)target).CPointer, CPointer, ref marshaled);
        }

        protected override void Destroy() => sfSprite_destroy(CPointer);
    }

    public class RectangleShape : Transformable, Drawable
    {
        [DllImport("csfml-graphics")] private static extern IntPtr sfRectangleShape_create();
        [DllImport("csfml-graphics")] private static extern void sfRectangleShape_destroy(IntPtr shape);
        [DllImport("csfml-graphics")] private static extern void sfRectangleShape_setSize(IntPtr shape, Vector2f size);
        [DllImport("csfml-graphics")] private static extern Vector2f sfRectangleShape_getSize(IntPtr shape);
        [DllImport("csfml-graphics")] private static extern void sfRectangleShape_setTexture(IntPtr shape, IntPtr texture, bool resetRect);
        [DllImport("csfml-graphics")] private static extern void sfRectangleShape_setTextureRect(IntPtr shape, IntRect rect);
        [DllImport("csfml-graphics")] private static extern void sfRectangleShape_setFillColor(IntPtr shape, Color color);
        [DllImport("csfml-graphics")] private static extern void sfRectangleShape_setOutlineColor(IntPtr shape, Color color);
        [DllImport("csfml-graphics")] private static extern void sfRectangleShape_setOutlineThickness(IntPtr shape, float thickness);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_drawRectangleShape(IntPtr window, IntPtr shape, ref RenderStates.MarshalData states);

        private Texture _texture;

        public RectangleShape(Vector2f size) : base(sfRectangleShape_create())
        {
            sfRectangleShape_setSize(CPointer, size);
        }

        public Vector2f Size => sfRectangleShape_getSize(CPointer);

        // Kept so the texture lives as long as the shape that draws it; the first texture shows whole.
        public Texture Texture
        {
            set
            {
                _texture = value;
                sfRectangleShape_setTexture(CPointer, value?.CPointer ?? IntPtr.Zero, false);
            }
        }

        public IntRect TextureRect
        {
            set => sfRectangleShape_setTextureRect(CPointer, value);
        }

        public Color FillColor
        {
            set => sfRectangleShape_setFillColor(CPointer, value);
        }

        public Color OutlineColor
        {
            set => sfRectangleShape_setOutlineColor(CPointer, value);
        }

        public float OutlineThickness
        {
            set => sfRectangleShape_setOutlineThickness(CPointer, value);
        }

        public void Draw(RenderTarget target, RenderStates states)
        {
            states.Transform *= Transform;
            RenderStates.MarshalData marshaled = states.Marshal();
            // As in Sprite.Draw, only a RenderWindow target works; any other target throws
            // InvalidCastException.
            sfRenderWindow_drawRectangleShape(((RenderWindow)target).CPointer, CPointer, ref marshaled);
        }

        protected override void Destroy() => sfRectangleShape_destroy(CPointer);
    }

    public class VertexArray : ObjectBase, Drawable
    {
        [DllImport("csfml-graphics")] private static extern IntPtr sfVertexArray_create();
        [DllImport("csfml-graphics")] private static extern void sfVertexArray_destroy(IntPtr vertexArray);
        [DllImport("csfml-graphics")] private static extern void sfVertexArray_setPrimitiveType(IntPtr vertexArray, PrimitiveType type);
        [DllImport("csfml-graphics")] private static extern void sfVertexArray_resize(IntPtr vertexArray, UIntPtr vertexCount);
        [DllImport("csfml-graphics")] private static extern IntPtr sfVertexArray_getVertex(IntPtr vertexArray, UIntPtr index);
        [DllImport("csfml-graphics")] private static extern void sfRenderWindow_drawVertexArray(IntPtr window, IntPtr vertexArray, ref RenderStates.MarshalData states);

        public VertexArray() : base(sfVertexArray_create()) { }

        public PrimitiveType PrimitiveType
        {
            set => sfVertexArray_setPrimitiveType(CPointer, value);
        }

        public void Resize(uint vertexCount) => sfVertexArray_resize(CPointer, (UIntPtr)vertexCount);

        public unsafe Vertex this[uint index]
        {
            set => *(Vertex*)sfVertexArray_getVertex(CPointer, (UIntPtr)index) = value;
        }

        public void Draw(RenderTarget target, RenderStates states)
        {
            RenderStates.MarshalData marshaled = states.Marshal();
            // As in Sprite.Draw, only a RenderWindow target works; any other target throws
            // InvalidCastException.
            sfRenderWindow_drawVertexArray(((RenderWindow)target).CPointer, CPointer, ref marshaled);
        }

        protected override void Destroy() => sfVertexArray_destroy(CPointer);
    }
}
