// Stands in for SFML.Net 2.5 (over Debian's CSFML 2.5): SFML.Graphics values, Drawable, RenderTarget and Transformable.
using System;
using System.Runtime.InteropServices;
using SFML.System;

namespace SFML.Graphics
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte red, byte green, byte blue) : this(red, green, blue, 255) { }

        public Color(byte red, byte green, byte blue, byte alpha)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        /// <summary>
        /// Only four named colours exist here; SFML.Net's Color also has Blue, Green, Yellow, Cyan
        /// and Transparent.
        /// </summary>
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color White = new Color(255, 255, 255);
        public static readonly Color Red = new Color(255, 0, 0);
        public static readonly Color Magenta = new Color(255, 0, 255);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IntRect
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;

        public IntRect(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FloatRect
    {
        public float Left;
        public float Top;
        public float Width;
        public float Height;

        public FloatRect(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        [DllImport("csfml-graphics")] private static extern bool sfFloatRect_intersects(ref FloatRect rect1, ref FloatRect rect2, IntPtr intersection);

        public bool Intersects(FloatRect rect) => sfFloatRect_intersects(ref this, ref rect, IntPtr.Zero);
    }

    // sfTransform: a 3x3 matrix, row by row.
    [StructLayout(LayoutKind.Sequential)]
    public struct Transform
    {
        private float _a00, _a01, _a02, _a10, _a11, _a12, _a20, _a21, _a22;

        public Transform(float a00, float a01, float a02, float a10, float a11, float a12, float a20, float a21, float a22)
        {
            _a00 = a00; _a01 = a01; _a02 = a02;
            _a10 = a10; _a11 = a11; _a12 = a12;
            _a20 = a20; _a21 = a21; _a22 = a22;
        }

        public static readonly Transform Identity = new Transform(1, 0, 0, 0, 1, 0, 0, 0, 1);

        [DllImport("csfml-graphics")] private static extern void sfTransform_combine(ref Transform transform, ref Transform other);
        [DllImport("csfml-graphics")] private static extern FloatRect sfTransform_transformRect(ref Transform transform, FloatRect rectangle);

        public static Transform operator *(Transform left, Transform right)
        {
            sfTransform_combine(ref left, ref right);
            return left;
        }

        /// <summary>
        /// Internal in this stub. SFML.Net's Transform makes TransformRect public and also offers
        /// TransformPoint, Translate, Rotate, Scale and GetInverse, none of which exist here.
        /// </summary>
        internal FloatRect TransformRect(FloatRect rectangle) => sfTransform_transformRect(ref this, rectangle);
    }

    /// <summary>
    /// Holds only a transform and a texture, while SFML.Net's RenderStates also has BlendMode and
    /// Shader fields.
    /// </summary>
    public struct RenderStates
    {
        public Transform Transform;
        public Texture Texture;

        public static readonly RenderStates Default = new RenderStates { Transform = Transform.Identity };

        // sfRenderStates: blend mode (always alpha blending here), transform, texture, shader.
        [StructLayout(LayoutKind.Sequential)]
        internal struct MarshalData
        {
            public int ColorSrcFactor, ColorDstFactor, ColorEquation, AlphaSrcFactor, AlphaDstFactor, AlphaEquation;
            public Transform Transform;
            public IntPtr Texture;
            public IntPtr Shader;
        }

        internal MarshalData Marshal() => new MarshalData
        {
            ColorSrcFactor = 6, ColorDstFactor = 7, ColorEquation = 0,  // SrcAlpha, OneMinusSrcAlpha, Add
            AlphaSrcFactor = 1, AlphaDstFactor = 7, AlphaEquation = 0,  // One, OneMinusSrcAlpha, Add
            Transform = Transform,
            Texture = Texture?.CPointer ?? IntPtr.Zero
        };
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vertex
    {
        public Vector2f Position;
        public Color Color;
        public Vector2f TexCoords;

        public Vertex(Vector2f position, Vector2f texCoords)
        {
            Position = position;
            Color = Color.White;
            TexCoords = texCoords;
        }
    }

    /// <summary>
    /// Only Quads is defined; SFML.Net's PrimitiveType also has the point, line and triangle types,
    /// numbered 0 to 5.
    /// </summary>
    public enum PrimitiveType
    {
        Quads = 6
    }

    public interface Drawable
    {
        void Draw(RenderTarget target, RenderStates states);
    }

    public interface RenderTarget
    {
        void Draw(Drawable drawable, RenderStates states);
    }

    // Position, rotation, scale and origin, combined into a Transform as SFML does; the CSFML
    // object of a derived class keeps the identity transform.
    public class Transformable : ObjectBase
    {
        private float _rotation;

        public Transformable() : base(IntPtr.Zero) { }

        protected Transformable(IntPtr cPointer) : base(cPointer) { }

        public Vector2f Position { get; set; }
        public Vector2f Origin { get; set; }
        public Vector2f Scale { get; set; } = new Vector2f(1, 1);

        public float Rotation
        {
            get => _rotation;
            set => _rotation = (value % 360 + 360) % 360;
        }

        public Transform Transform
        {
            get
            {
                double angle = -_rotation * Math.PI / 180;
                float cosine = (float)Math.Cos(angle), sine = (float)Math.Sin(angle);
                float sxc = Scale.X * cosine, syc = Scale.Y * cosine, sxs = Scale.X * sine, sys = Scale.Y * sine;
                float tx = -Origin.X * sxc - Origin.Y * sys + Position.X;
                float ty = Origin.X * sxs - Origin.Y * syc + Position.Y;
                return new Transform(sxc, sys, tx, -sxs, syc, ty, 0, 0, 1);
            }
        }

        protected override void Destroy() { }
    }
}
