namespace CraftyNetworkEngine.Authorization
{
    /// <summary>
    /// The forms of authorisation: sign in, register, bind the guest account.
    /// </summary>
    public enum AuthStateType
    {
        Login,
        Registration,
        Rebind
    }
}
