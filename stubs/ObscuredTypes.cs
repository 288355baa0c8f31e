// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredString.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    // No encryption: the value is kept plain; the type only converts to and from string.
    public struct ObscuredString
    {
        private string value;

        public static implicit operator ObscuredString(string value)
        {
            return new ObscuredString { value = value };
        }

        public static implicit operator string(ObscuredString obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
