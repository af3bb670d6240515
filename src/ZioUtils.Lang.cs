namespace ZioUtils
{
    /// <summary>
    /// The older utils' texts; the same tables as GalsafenUtils.Lang.
    /// </summary>
    public static class Lang
    {
        public static string Get(string key)
        {
            return GalsafenUtils.Lang.Get(key);
        }
    }
}
