namespace CraftyNetworkEngine.Authorization
{
    /// <summary>
    /// The inputs of an authorisation form.
    /// </summary>
    public enum AuthBlockType
    {
        Login,
        Password,
        Email,
        Name
    }
}
