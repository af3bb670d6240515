using System;

namespace GalsafenUtils
{
    public enum SecureDataType
    {
        eGold,
    }

    /// <summary>
    /// Keeps each value XOR a per-instance random mask, beside a checksum made with a second random
    /// salt. A stored value changed without SetDataNum fails the checksum: GetDataNum logs it,
    /// resets that value to 0 and returns 0.
    /// </summary>
    public class SecureData
    {
        private readonly int _mask;
        private readonly int _salt;
        private readonly int[] _values;
        private readonly int[] _checks;

        public SecureData()
        {
            _mask = Random.Shared.Next(int.MinValue, int.MaxValue);
            _salt = Random.Shared.Next(int.MinValue, int.MaxValue);
            int count = Enum.GetValues(typeof(SecureDataType)).Length;
            _values = new int[count];
            _checks = new int[count];
            for (int i = 0; i < count; i++)
            {
                SetDataNum((SecureDataType)i, 0);
            }
        }

        public int GetDataNum(SecureDataType type)
        {
            int i = (int)type;
            int value = _values[i] ^ _mask;
            if (_checks[i] != Check(value))
            {
                GalsafenDebug.Log(string.Format("SecureData: {0} was changed from outside, reset to 0", type));
                SetDataNum(type, 0);
                return 0;
            }
            return value;
        }

        public void SetDataNum(SecureDataType type, int value)
        {
            int i = (int)type;
            _values[i] = value ^ _mask;
            _checks[i] = Check(value);
        }

        private int Check(int value)
        {
            unchecked
            {
                uint h = (uint)(value ^ _salt) * 0x9E3779B1u;
                return (int)(h ^ (h >> 15)) ^ _salt;
            }
        }
    }
}
