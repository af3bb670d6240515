using System;

namespace GalsafenUtils
{
    public enum SecureDataType
    {
        eGold,
    }

    /// <summary>
    /// Keeps each value XOR a per-instance random mask, so the number is not found as it is in memory.
    /// </summary>
    public class SecureData
    {
        private readonly int _mask;
        private readonly int[] _values;

        public SecureData()
        {
            _mask = Random.Shared.Next(int.MinValue, int.MaxValue);
            int count = Enum.GetValues(typeof(SecureDataType)).Length;
            _values = new int[count];
            for (int i = 0; i < count; i++)
            {
                SetDataNum((SecureDataType)i, 0);
            }
        }

        public int GetDataNum(SecureDataType type)
        {
            return _values[(int)type] ^ _mask;
        }

        public void SetDataNum(SecureDataType type, int value)
        {
            _values[(int)type] = value ^ _mask;
        }
    }
}
