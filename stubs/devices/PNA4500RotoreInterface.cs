using System;
using Stubs;

namespace PNA4500RotoreInterface
{
    /// <summary>
    /// Stand-in for the antenna rotor's interface DLL (PNA4500RotoreInterfaceClass). The rotor turns
    /// at VECTOR_SIM_ROTOR_DEG_S degrees per second as commanded (manual CW/CCW until stopped, or to
    /// a degree by the shorter way) and reports its angle in whole degrees. Once connected, the
    /// receiver stand-in hears the carrier through the antenna it turns (AntennaGainDb).
    /// </summary>
    public static class PNA4500RotoreInterfaceClass
    {
        private static readonly object sync = new object();
        private static bool connected;
        private static double angle;
        private static int direction;          // +1 CW, -1 CCW, 0 stopped
        private static double? target;
        private static DateTime since = DateTime.Now;

        public static int OpenRotoreConnection()
        {
            lock (sync) connected = true;
            return 0;
        }

        /// <summary>Moving flag, power flag, angle (degrees), elevation and battery level.</summary>
        public static int ReadRotoreStato(ref sbyte osc, ref sbyte acc, ref int step, ref short elev, ref short bat)
        {
            lock (sync)
            {
                Advance();
                osc = (sbyte)(direction != 0 ? 1 : 0);
                acc = 1;
                step = (int)Math.Round(angle) % 360;
                elev = 0;
                bat = (short)Simulation.BatteryLevel;
            }
            return 0;
        }

        public static int RotoreManualStop() { return Move(0, null); }

        public static int RotoreManualCW() { return Move(1, null); }

        public static int RotoreManualCCW() { return Move(-1, null); }

        public static int GotoDegree(int degree)
        {
            lock (sync)
            {
                Advance();
                double way = Normalise(degree - angle);
                return Move(way <= 180 ? 1 : -1, Normalise(degree));
            }
        }

        /// <summary>Takes the present position as the given degree.</summary>
        public static int SetZero(int deg)
        {
            lock (sync)
            {
                Advance();
                angle = Normalise(deg);
                target = null;
                direction = 0;
            }
            return 0;
        }

        /// <summary>Gain (dB) of the turned antenna towards a bearing: a cardioid held at -30 dB; 0 without a rotor.</summary>
        internal static double AntennaGainDb(double bearing)
        {
            lock (sync)
            {
                if (!connected) return 0;
                Advance();
                return Simulation.CardioidDb(angle - bearing);
            }
        }

        private static int Move(int newDirection, double? newTarget)
        {
            lock (sync)
            {
                Advance();
                direction = newDirection;
                target = newTarget;
            }
            return 0;
        }

        private static void Advance()
        {
            DateTime now = DateTime.Now;
            double turn = (now - since).TotalSeconds * Simulation.Setting("VECTOR_SIM_ROTOR_DEG_S", 20);
            since = now;
            if (direction == 0) return;
            if (target.HasValue && turn >= Normalise(direction * (target.Value - angle)))
            {
                angle = target.Value;
                direction = 0;
                target = null;
                return;
            }
            angle = Normalise(angle + direction * turn);
        }

        private static double Normalise(double degrees)
        {
            return ((degrees % 360) + 360) % 360;
        }
    }
}
