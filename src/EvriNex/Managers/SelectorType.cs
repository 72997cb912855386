namespace EvriNex.Managers
{
    /// <summary>
    /// Why the nickname window opens: the first login, entering a match without a name, or a
    /// later change of name.
    /// </summary>
    public enum SelectorType
    {
        Login,
        Enter,
        Commit
    }
}
