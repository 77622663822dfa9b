namespace Salt
{
    /// <summary>
    /// One named key of TonicCryptSystem.
    /// </summary>
    public class KeyIvSet
    {
        private byte[] _key;

        public KeyIvSet(byte[] key)
        {
            _key = key;
        }

        public byte[] GetKey()
        {
            return _key;
        }
    }
}
