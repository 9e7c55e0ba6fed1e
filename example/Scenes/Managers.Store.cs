using IAPStore;
using IAPStore.Game;
using UnityEngine;

/// <summary>The store's persistent managers: billing (StoreManager adds AndroidStoreManagerBind) and GameStore.</summary>
public static partial class Managers
{
    static partial void AddStore()
    {
        Kit.Add<StoreManager>(Kit.Obj("StoreManager"), "{\"_connectPrefab\":{\"resource\":\"Store/ConnectScreen\"}}");
        Kit.Add<GameStore>(Kit.Obj("GameStore"));
    }
}
