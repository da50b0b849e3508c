// The Unity engine's stand-in: vectors, rotations, random numbers and the frame clock.
using System;

namespace UnityEngine {

    public struct Vector3 {

        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>
        /// Moves at most maxDistanceDelta toward the target, without passing it.
        /// </summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget / distance * maxDistanceDelta;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public struct Quaternion {

        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Rotates z degrees about z, then x about x, then y about y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) {
            return AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);
        }

        private static Quaternion AngleAxis(float degrees, float ax, float ay, float az) {
            double half = degrees * Math.PI / 360;
            float sin = (float)Math.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }

        /// <summary>
        /// The angles that Euler takes back to this rotation, each in 0 to 360.
        /// </summary>
        public Vector3 eulerAngles {
            get {
                double sinX = Math.Clamp(2 * (w * x - y * z), -1, 1);
                double atanY = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                double atanZ = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(Math.Asin(sinX)), Degrees(atanY), Degrees(atanZ));
            }
        }

        private static float Degrees(double radians) {
            double degrees = radians * 180 / Math.PI;
            return (float)(degrees < 0 ? degrees + 360 : degrees);
        }

        /// <summary>
        /// Turns from a toward b by the fraction t of the shorter arc, t held in 0 to 1.
        /// </summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
            t = Math.Clamp(t, 0f, 1f);
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double angle = Math.Acos(Math.Min(dot, 1));
            double sin = Math.Sin(angle);
            double wa = sin < 1e-6 ? 1 - t : Math.Sin((1 - t) * angle) / sin;
            double wb = sin < 1e-6 ? t : Math.Sin(t * angle) / sin;
            return new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
        }
    }

    public static class Random {

        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// NextDouble is below 1, so this never returns max, unlike Unity, whose float Range can
        /// return max as well.
        /// </summary>
        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        public static Vector3 insideUnitSphere {
            get {
                Vector3 point;
                do {
                    point = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
                } while (point.magnitude > 1);
                return point;
            }
        }
    }

    /// <summary>
    /// Every frame lasts 1/60 s; time is the start of the current frame.
    /// </summary>
    public static class Time {
        /// <summary>
        /// Fixed here, unlike Unity, where deltaTime is the measured length of the last frame, so
        /// sixty Steps always add about one second to time.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }
}
