/*
 * Per-upgrade modifier tables. Each UpgradeModUnit pairs an upgrade name with a list of floats
 * indexed by upgrade level, and UpgradeMods looks up a value by name and level.
 */
using System.Collections.Generic;
using UnityEngine;

// Класс - юниты - представляющие моды для каких-либо способностей
public sealed class UpgradeModUnit {
    public UpgradeStoreProductName UpgradeName;
    public List<float> ListMod;

    public UpgradeModUnit() { }

    public UpgradeModUnit(UpgradeStoreProductName newName)
    {
        UpgradeName = newName;
        ListMod = new List<float>();
        // Six zero slots, one per level from 0 to 5, the range UpgradeStoreProduct clamps levels
        // to.
        for (int i = 0; i < 6; i++)
            ListMod.Add(0);

    }

    public float GetMod(int upgradeLevel)
    {
        // No bounds check: a level outside the list throws ArgumentOutOfRangeException.
        return ListMod[upgradeLevel];
    }
}

public sealed class UpgradeMods
{
    public List<UpgradeModUnit> Upgrades = new List<UpgradeModUnit>();
    public UpgradeMods() { }



    public void _EditorCreate()
    {
        for (int i = 0; i < 3; i++)
            Upgrades.Add(new UpgradeModUnit((UpgradeStoreProductName)i));
    }

    public float GetUpgradeParam(UpgradeStoreProductName paramName, int upgradeLevel)
    {

        UpgradeModUnit ups = Upgrades.Find(a => a.UpgradeName == paramName);
        // Find returns the first unit with that name; an unknown name yields 0.
        if (ups != null) return ups.GetMod(upgradeLevel);


        return 0;
    }

    public UpgradeStoreProductName GetUpgradeName(int upgradeNumber)
    {
        return Upgrades[upgradeNumber].UpgradeName;
    }
}
