namespace IAPStore
{
    /// <summary>
    /// A store action that waits until billing is set up.
    /// </summary>
    public delegate void StoreActionDelegate();
}
