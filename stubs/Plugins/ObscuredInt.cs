// Stands in for CodeStage Anti-Cheat Toolkit's ObscuredInt: an int kept XOR-masked in memory.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        static readonly System.Random keys = new System.Random();

        readonly int key;
        readonly int hidden;

        ObscuredInt(int value)
        {
            key = keys.Next(int.MinValue, int.MaxValue);
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        /// <summary>
        /// Unlike the toolkit's ObscuredInt, this decode never reports tampering to a cheating
        /// detector.
        /// </summary>
        public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }

        public override string ToString() { return ((int)this).ToString(); }
    }
}
