/*
 * Drives two fixed pools of short-lived particles held in GameState. Ship particles step one unit
 * per tick in one of eight directions; moving particles carry a float velocity and a type. The
 * emit methods write into the next slot of a 256-entry ring and reuse the object already there, so
 * once the ring is full the newest particle overwrites the oldest. A particle whose ticks reach
 * zero is finished: ProcessShipParticle counts ticks down and Reset zeroes them all. Explode, Dig,
 * Eject and EjectBinary are presets that call the two emit methods with chosen directions,
 * lifetimes and positions.
 */
using System;

namespace Game
{
    internal class ParticleUtil
    {
        private static readonly Random random;

        static ParticleUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Moves the particle one unit in its direction and spends one tick. x grows to the east
        /// and z grows to the south, matching the 0 to 7 order of LanguageUtil.GetDirectionName. A
        /// direction outside 0 to 7 still spends the tick without moving.
        /// </summary>
        public static void ProcessShipParticle(ShipParticle particle)
        {
            if (particle != null && particle.ticks > 0)
            {
                switch (particle.dir)
                {
                    case 0:
                        particle.z--;
                        break;
                    case 1:
                        particle.x++;
                        particle.z--;
                        break;
                    case 2:
                        particle.x++;
                        break;
                    case 3:
                        particle.x++;
                        particle.z++;
                        break;
                    case 4:
                        particle.z++;
                        break;
                    case 5:
                        particle.x--;
                        particle.z++;
                        break;
                    case 6:
                        particle.x--;
                        break;
                    case 7:
                        particle.x--;
                        particle.z--;
                        break;
                }

                particle.ticks--;
            }
        }

        public static void Reset()
        {
            foreach (var p in GameState.shipParticles)
            {
                if (p != null)
                    p.ticks = 0;
            }

            foreach (var p in GameState.movingParticles)
            {
                if (p != null)
                    p.ticks = 0;
            }
        }

        /// <summary>
        /// Reuses the existing ShipParticle through Initialise instead of creating a new one. The
        /// index wraps from 255 back to 0, so GameState.shipParticles needs at least 256 slots.
        /// </summary>
        public static void EmitShipParticle(byte dir, int x, int z, int ticks, short colour)
        {
            if (GameState.shipParticles[GameState.lastShipParticle] == null)
                GameState.shipParticles[GameState.lastShipParticle] = new ShipParticle(dir, x, z, ticks, colour);
            else
                GameState.shipParticles[GameState.lastShipParticle].Initialise(dir, x, z, ticks, colour);

            GameState.lastShipParticle++;

            if (GameState.lastShipParticle >= 256)
                GameState.lastShipParticle = 0;
        }

        public static void EmitMovingParticle(int x, int z, float vx, float vz, int ticks, short type)
        {
            // A type of zero or below emits nothing and leaves the ring index unchanged.
            if (type > 0)
            {
                if (GameState.movingParticles[GameState.lastMovingParticle] == null)
                    GameState.movingParticles[GameState.lastMovingParticle] = new MovingParticle(x, z, vx, vz, ticks, type);
                else
                    GameState.movingParticles[GameState.lastMovingParticle].Initialise(x, z, vx, vz, ticks, type);

                GameState.lastMovingParticle++;

                if (GameState.lastMovingParticle >= 256)
                    GameState.lastMovingParticle = 0;
            }
        }

        /// <summary>
        /// Sends one particle in each of the eight directions. Even (straight) directions live 2 to
        /// 11 ticks and odd (diagonal) ones 2 to 6, so the burst reaches further along the axes.
        /// </summary>
        public static void Explode(int x, int z, short colour)
        {
            for (byte dir = 0; dir < 8; dir++)
                EmitShipParticle(dir, x, z, 2 + random.Next((dir & 1) == 0 ? 10 : 5), colour);
        }

        /// <summary>
        /// Emits a single five-tick particle in a random direction.
        /// </summary>
        public static void Dig(int x, int z, short colour)
            => EmitShipParticle((byte)random.Next(8), x, z, 5, colour);

        /// <summary>
        /// Emits 2*radius+1 particles along a line through (x, z) at a random angle, all sharing
        /// one drift velocity whose components lie between -0.25 and 0.225. The z offset is halved,
        /// which flattens the line; for example, radius 5 gives 11 particles. A negative radius
        /// emits none.
        /// </summary>
        public static void Eject(int x, int z, int radius, int ticks, short type)
        {
            int angle = random.Next(360);
            float vx = (random.Next(20) - 10) / 40f;
            float vz = (random.Next(20) - 10) / 40f;

            for (int r = radius; r >= -radius; r--)
            {
                // 0.017453292519943295 is pi/180, which converts the angle from degrees to
                // radians.
                int x2 = (int)(Math.Cos(angle * 0.017453292519943295) * r);
                int z2 = (int)(Math.Sin(angle * 0.017453292519943295) * r * 0.5);

                EmitMovingParticle(x + x2, z + z2, vx, vz, ticks, type);
            }
        }

        public static void EjectBinary(int radiusA, int radiusB, short colourA, short colourB)
        {
            // The angle advances one degree per cosmosClock unit, and the zoom percentage scales
            // the offset. x is doubled, like the halved z in Eject.
            int angle = (int)(GameState.cosmosClock % 360);
            double cosVal = Math.Cos(angle * 0.017453292519943295);
            double sinVal = Math.Sin(angle * 0.017453292519943295);
            double zoomModifier = GameState.zoom / 100f;

            if (radiusA > 0)
                Eject((int)(cosVal * radiusA * zoomModifier * 2), (int)(sinVal * radiusA * zoomModifier), 5, 500, colourA);

            // The second body uses negated offsets, which puts it on the opposite side of the
            // origin. Colours are passed as the particle type, so a colour of zero or less emits
            // nothing.
            if (radiusB > 0)
                Eject((int)(cosVal * radiusB * -zoomModifier * 2), (int)(sinVal * radiusB * -zoomModifier), 5, 500, colourB);
        }
    }
}
