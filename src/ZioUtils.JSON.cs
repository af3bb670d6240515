namespace ZioUtils
{
    /// <summary>
    /// The older utils' JSON; the same format as GalsafenUtils.JSON.
    /// </summary>
    public static class JSON
    {
        public static object JsonDecode(string json)
        {
            return GalsafenUtils.JSON.JsonDecode(json);
        }

        public static string JsonEncode(object json)
        {
            return GalsafenUtils.JSON.JsonEncode(json);
        }
    }
}
