/*
 * Draws one orbiting icon sprite and runs its show and hide effects through a small state machine
 * held in state. reallocate picks a frame from a shared 20-column sprite sheet, fadeOut and the
 * explode methods move the icon into an exit or swap effect, and update is then called once per
 * frame before draw. loadContent must run once before any Icon is built, because the constructor
 * reads the static texture sizes. Finishing a fade-out or a plain explosion clears active and
 * calls back into the owning Player.
 */
namespace Ascension
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using MyFirstLibrary;

    public class Icon
    {
        /// <summary>
        /// Alpha step per update. With maxColor's alpha of 175, a full fade in or out takes 35
        /// updates, and because 175 is a multiple of 5 the byte lands exactly on 175 and 0.
        /// </summary>
        private const byte colorChange = 5;
        /// <summary>
        /// Orbit radius in pixels, shared by every icon through the static field.
        /// </summary>
        public static float distanceFromCenter = 100f;
        private static Texture2D tex;
        private static Texture2D explosion;
        /// <summary>
        /// Greyscale tint used at full fade-in. Every fade step keeps R, G and B equal to A.
        /// </summary>
        private static Color maxColor = new Color(175, 175, 175, 175);
        private static int frameWidth;
        private static Vector2 origin;
        private Animation explode;
        /// <summary>
        /// Frame rectangle on the sheet. Its width and height are set once in the constructor, and
        /// only X changes afterwards.
        /// </summary>
        private Rectangle source;
        public int reference;
        public bool active;
        public bool projectile;
        private Vector2 pos;
        /// <summary>
        /// The angle currently in use: the caller's base rotation plus this icon's eased offset.
        /// </summary>
        private float rotation;
        /// <summary>
        /// Offset that update eases toward rotationModTarget, so icons slide to new slots instead
        /// of jumping.
        /// </summary>
        private float rotationModActual;
        private float rotationModTarget;
        private Color color = maxColor;
        /// <summary>
        /// 0 fades in, 1 is steady, 2 fades out, 3 explodes and then deactivates, 4 explodes and
        /// then shows the new frame at full colour.
        /// </summary>
        public int state;

        public Icon()
        {
            // tex and frameWidth come from loadContent, and tex is null until that has run.
            this.source = new Rectangle(0, 0, frameWidth, tex.Height);

            // Each icon owns its own Animation over the one shared explosion texture, so their
            // explosions advance independently.
            this.explode = new Animation(explosion, 11, 64);
        }

        public float changeRotationModTarget
        {
            set { this.rotationModTarget = value; }
        }

        public static void loadContent(ContentManager Content)
        {
            explosion = Content.Load<Texture2D>("Players/iconExplode");
            tex = Content.Load<Texture2D>("Players/icons");

            // The sheet is split into 20 equal columns. A 1280-pixel-wide sheet gives 64-pixel
            // frames.
            frameWidth = tex.Width / 20;
            // Half a frame. update subtracts this from the orbit point so that the frame's centre,
            // not its top-left corner, sits on the circle.
            origin = new Vector2(frameWidth * 0.5f, tex.Height * 0.5f);
        }

        public void reset()
        {
            this.active = false;
            this.rotationModActual = 0;
            this.rotationModTarget = 0;
        }

        public void reallocate(int Reference, float rotationMod)
        {
            this.active = true;
            this.reference = Reference;
            this.rotationModTarget = rotationMod;
            this.state = 0;
            // The icon starts fully transparent, and state 0 in update then fades it in.
            this.color.A = 0;
            this.color.R = this.color.A;
            this.color.G = this.color.A;
            this.color.B = this.color.A;

            // Maps a reference to a sheet column and sets whether it counts as a projectile.
            // Reference 30 uses column 4 and 29 uses column 11. Reference 4 and any unlisted value
            // leave source.X and projectile as they were from the previous allocation.
            switch (this.reference)
            {
                case 0:
                    this.source.X = 0;
                    this.projectile = false;
                    break;
                case 1:
                    this.source.X = frameWidth;
                    this.projectile = false;
                    break;
                case 2:
                    this.source.X = frameWidth * 2;
                    this.projectile = false;
                    break;
                case 3:
                    this.source.X = frameWidth * 3;
                    this.projectile = false;
                    break;
                case 30:
                    this.source.X = frameWidth * 4;
                    this.projectile = true;
                    break;
                case 5:
                    this.source.X = frameWidth * 5;
                    this.projectile = false;
                    break;
                case 6:
                    this.source.X = frameWidth * 6;
                    this.projectile = false;
                    break;
                case 7:
                    this.source.X = frameWidth * 7;
                    this.projectile = false;
                    break;
                case 8:
                    this.source.X = frameWidth * 8;
                    this.projectile = false;
                    break;
                case 9:
                    this.source.X = frameWidth * 9;
                    this.projectile = true;
                    break;
                case 10:
                    this.source.X = frameWidth * 10;
                    this.projectile = true;
                    break;
                case 29:
                    this.source.X = frameWidth * 11;
                    this.projectile = true;
                    break;
                case 4:
                default:
                    break;
            }
        }

        public void fadeOut()
        {
            this.state = 2;
        }

        public void explodeOut()
        {
            this.explode.reset();
            this.state = 3;
        }

        public void explodeToSkull()
        {
            // reallocate sets state to 0, so state 4 must be set after it. Passing
            // rotationModActual as the target keeps the icon where it is instead of easing it to a
            // new slot.
            this.reallocate(ID.skull, this.rotationModActual);
            this.explode.reset();
            this.state = 4;
        }

        public void explodeToNewIcon(int reference)
        {
            this.reallocate(reference, this.rotationModActual);
            this.explode.reset();
            this.state = 4;
        }

        public void update(GameTime gameTime, Vector2 centre, float Rotation, Player player)
        {
            // Each update moves the offset 0.01 toward the target.
            if (this.rotationModActual != this.rotationModTarget)
            {
                this.rotationModActual += this.rotationModTarget > this.rotationModActual ? 0.01f : -0.01f;
                // Without this snap, a target that is not a multiple of 0.01 would make the offset
                // overshoot and swing back and forth forever. For example, with a target of 0.105
                // the offset reaches about 0.09 after nine steps, is within 0.02, and snaps.
                if (Math.Abs(this.rotationModActual - this.rotationModTarget) < 0.02f)
                    this.rotationModActual = this.rotationModTarget;
            }

            switch (this.state)
            {
                case 0:
                    // Fade in until the alpha reaches 175, then switch to the steady state on the
                    // next update.
                    if (this.color.A < maxColor.A)
                    {
                        this.color.A += colorChange;
                        this.color.R = this.color.A;
                        this.color.G = this.color.A;
                        this.color.B = this.color.A;
                    }
                    else
                        this.state++;

                    this.rotation = Rotation + this.rotationModActual;
                    this.pos = Helper.AngleToVector(this.rotation);
                    // The orbit point is centre plus the direction from Helper.AngleToVector
                    // scaled by the radius, shifted back by half a frame.
                    this.pos = centre - origin + (this.pos * distanceFromCenter);
                    break;
                case 1:

                    this.rotation = Rotation + this.rotationModActual;
                    this.pos = Helper.AngleToVector(this.rotation);
                    this.pos = centre - origin + (this.pos * distanceFromCenter);

                    break;
                case 2:
                    if (this.color.A > 0)
                    {
                        this.color.A -= colorChange;
                        this.color.R = this.color.A;
                        this.color.G = this.color.A;
                        this.color.B = this.color.A;
                    }
                    else
                    {
                        // The fade-out is complete, so the icon leaves the ring and the player is
                        // told to rearrange the remaining offsets.
                        this.active = false;
                        player.alterRotationMod();
                    }

                    this.rotation = Rotation + this.rotationModActual;
                    this.pos = Helper.AngleToVector(this.rotation);
                    this.pos = centre - origin + (this.pos * distanceFromCenter);
                    break;
                case 3:
                    this.explode.updateOnce(gameTime);

                    // Reaching the last frame column ends the explosion. explodeOut reset the
                    // animation beforehand, so it starts from the first frame.
                    if (this.explode.currentFrameX == this.explode.frameCountX - 1)
                    {
                        this.active = false;
                        player.alterRotationMod();
                    }

                    this.rotation = Rotation + this.rotationModActual;
                    this.pos = Helper.AngleToVector(this.rotation);
                    this.pos = centre - origin + (this.pos * distanceFromCenter);
                    break;
                case 4:
                    this.explode.updateOnce(gameTime);

                    if (this.explode.currentFrameX == this.explode.frameCountX - 1)
                    {
                        // The new frame is shown straight away at full colour, skipping the
                        // fade-in that reallocate prepared.
                        this.color = maxColor;
                        this.state = 1;
                    }

                    this.rotation = Rotation + this.rotationModActual;
                    this.pos = Helper.AngleToVector(this.rotation);
                    this.pos = centre - origin + (this.pos * distanceFromCenter);
                    break;
            }
        }

        public void draw(SpriteBatch sb)
        {
            // States 3 and 4 draw only the explosion. Any value outside 0 to 4 draws nothing.
            switch (this.state)
            {
                case 0:
                    sb.Draw(tex, this.pos, this.source, this.color);
                    break;
                case 1:
                    sb.Draw(tex, this.pos, this.source, this.color);
                    break;
                case 2:
                    sb.Draw(tex, this.pos, this.source, this.color);
                    break;
                case 3:
                    this.explode.draw(sb, this.pos);
                    break;
                case 4:
                    this.explode.draw(sb, this.pos);
                    break;
            }
        }
    }
}
