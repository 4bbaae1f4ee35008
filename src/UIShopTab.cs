/*
 * Provides shop tab pages that fill a scroll grid either from a server pack's purchase list or
 * from free-offer entries. UIShopTab also takes part in tab switching by showing its game object
 * only while enabled, and UIShopTabIOS has the same filling logic without tab state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

[Serializable]
public class UIShopTab : BaseUITabItem
{
    #region Private fields
    
    [SerializeField]
    private UIScrollGrid _scrollGrid;
    #endregion

    #region Public methods

    public void Init(BaseServerPack pack)
    {
        // The pack is kept so callers can read it back through AssociatedPack; the free-offer
        // overload leaves it unset.
        AssociatedPack = pack;
        _scrollGrid.Init(AssociatedPack.PurchaseList);
    }

    public void Init(List<FreePurchaseInfo> info)
    {
        _scrollGrid.Init(info);
    }

    public override bool SetTabState(UITabState state)
    {
        if(base.SetTabState(state))
        {
            // Visibility changes only when the base class accepts the new state.
            gameObject.SetActive(state == UITabState.Enabled);
            return true;
        }
        return false;
    }
    #endregion

    #region Properties

    public UIScrollGrid ScrollGrid {
        get {
            return _scrollGrid;
        }
    }

    public BaseServerPack AssociatedPack
    {
        get;
        private set;
    }
    #endregion
}

public class UIShopTabIOS : MonoBehaviour
{
    #region Private fields

    [SerializeField]
    private UIScrollGrid _scrollGrid;
    #endregion

    #region Public methods

    public void Init(BaseServerPack bonusPurchases)
    {
        AssociatedPack = bonusPurchases;
        _scrollGrid.Init(AssociatedPack.PurchaseList);
    }

    public void Init(List<FreePurchaseInfo> info)
    {
        _scrollGrid.Init(info);
    }



    #endregion

    #region Properties

    public UIScrollGrid ScrollGrid
    {
        get
        {
            return _scrollGrid;
        }
    }

    public BaseServerPack AssociatedPack
    {
        get;
        private set;
    }
    #endregion
}
