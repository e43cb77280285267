// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Color, Mathf, LayerMask): not Unity.
// Rotations are 2D: a Quaternion carries only its turn about z.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        /// <summary>
        /// Only the z angle is used and x and y are ignored, whereas Unity's Quaternion.Euler
        /// builds a full 3D rotation from all three angles; eulerAngles below likewise reads back
        /// only z.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            float half = z * Mathf.Deg2Rad / 2;
            return new Quaternion(0, 0, System.MathF.Sin(half), System.MathF.Cos(half));
        }
        public Vector3 eulerAngles => new Vector3(0, 0, Mathf.Repeat(2 * System.MathF.Atan2(z, w) * Mathf.Rad2Deg, 360));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        /// <summary>
        /// This gives a hex string such as "#FF8000" with alpha left out, whereas Unity's
        /// Color.ToString gives a form like "RGBA(1.000, 0.502, 0.000, 1.000)".
        /// </summary>
        public override string ToString() => $"#{(int)(r * 255):X2}{(int)(g * 255):X2}{(int)(b * 255):X2}";
    }

    public static class Mathf
    {
        public const float Deg2Rad = System.MathF.PI / 180, Rad2Deg = 180 / System.MathF.PI;
        public static float Abs(float f) => System.MathF.Abs(f);
        public static float Log10(float f) => System.MathF.Log10(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Repeat(float t, float length) => t - System.MathF.Floor(t / length) * length;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}
