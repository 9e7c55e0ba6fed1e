/// <summary>
/// UpgradeMods builds its units by casting 0, 1 and 2, so the values are fixed.
/// </summary>
public enum UpgradeStoreProductName
{
    JumpUpgrade = 0,
    RotatingUpgrade = 1,
    WrapUpgrade = 2
}
