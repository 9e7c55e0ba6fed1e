namespace Services.Users
{
    /// <summary>
    /// Raised when a user's name, ids or avatar change.
    /// </summary>
    public delegate void DataUpdateDelegate();
}
