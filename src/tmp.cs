namespace gardeto
{
    /// <summary>
    /// USB ids of the model looked for, upper-case hex as in the registry names; the caller sets them.
    /// </summary>
    class tmp
    {
        public static string dev_vid = "";

        public static string dev_pid = "";
    }
}
