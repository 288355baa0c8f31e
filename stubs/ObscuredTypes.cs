// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredString and ObscuredBool.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    // No encryption: the value is kept plain; the types only convert to and from their plain type.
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

    public struct ObscuredBool
    {
        private bool value;

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool { value = value };
        }

        public static implicit operator bool(ObscuredBool obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
