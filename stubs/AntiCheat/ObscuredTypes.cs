// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes (ObscuredInt, ObscuredBool):
// plain values with the conversions and operators the scripts use; nothing is obscured.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;

        /// <summary>
        /// Only ++ is defined. The toolkit's ObscuredInt also defines -- and arithmetic operators,
        /// which here resolve through the implicit int conversions instead.
        /// </summary>
        public static ObscuredInt operator ++(ObscuredInt input) => new ObscuredInt(input.value + 1);

        public bool Equals(ObscuredInt other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredInt other && Equals(other);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private bool value;

        private ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.value;

        public bool Equals(ObscuredBool other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredBool other && Equals(other);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }
}
