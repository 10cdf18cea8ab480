using System;
using System.Collections.Generic;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

/// <summary>
/// The event arguments of <c>ProductViewsSetupFinished</c> event.
/// </summary>
public sealed class ShopProductViewsLayoutSetupFinishedEventArgs : EventArgs
{
    /// <summary>
    /// views is the sorted live list of the section, not a copy, so later setups change what it
    /// yields.
    /// </summary>
    public ShopProductViewsLayoutSetupFinishedEventArgs(IEnumerable<ShopProductView> views, bool hasViewsCountChanged)
    {
        this.ProductViewsSorted = views;
        this.HasViewsCountChanged = hasViewsCountChanged;
    }

    public IEnumerable<ShopProductView> ProductViewsSorted { get; private set; }

    public bool HasViewsCountChanged { get; private set; }
}

/// <summary>
/// The object pool of <c>ShopProductView</c> objects.
/// </summary>
/// <remarks>
/// The initial population of the pool is done via inspector: different pool items for different product visualizing classes.
/// </remarks>
public sealed class ShopProductViewsPool : MonoBehaviour
{
    #region Constants and variables
    
    /// <summary>
    /// Reference to the game object, which holds all the game objects in the pool as children.
    /// </summary>
    [Tooltip("Reference to the game object, which holds all the game objects in the pool as children.")]
    [SerializeField]
    private Transform poolPivot = null;

    /// <summary>
    /// Array of pool items of shop product views. 
    /// </summary>
    [Tooltip("Array of pool items of shop product views. ")]
    [SerializeField]
    private PoolItem[] productViewPoolItems = null;

    #endregion

    /// <summary>
    /// The preinitialized collection of shop product views.
    /// </summary>
    private List<ShopProductView> views = new List<ShopProductView>(20);
    
    #region Overrides
    
    /// <summary>
    /// Prewarms each pool item's count of instances, parented inactive under the pivot.
    /// </summary>
    private void Awake()
    {
        foreach (var pool in productViewPoolItems)
        {
            for (int i = 0; i < pool.PrewarmCount; i++)
            {
                // CacheObject is cast, so every pool item must hold a ShopProductView or this
                // throws.
                var shopProductView = CreateProductView((ShopProductView)pool.CacheObject);
                PutItem(shopProductView);
            }
        }
    }
    
    #endregion

    #region Public methods
    
    /// <summary>
    /// Gets the product view for the shop product.
    /// </summary>
    /// <param name='product'>
    /// Product.
    /// </param>
    /// <param name='parent'>
    /// Parent.
    /// </param>
    public ShopProductView GetProductView(ShopProduct product, Transform parent = null)
    {
        return GetView(product, parent);
    }
    
    /// <summary>
    /// Gets the shop product views for the specified shop products, visualizing them in the specified parent.
    /// </summary>
    /// <param name='products'>
    /// Shop products which need to be visualized by views.
    /// </param>
    /// <param name='parent'>
    /// The parent, into which all the shop products views will be instantiated.
    /// </param>
    public List<ShopProductView> GetProductViews(IList<ShopProduct> products, Transform parent = null)
    {
        // Views that cannot be made are skipped, so the result may be shorter than products.
        var sortedViews = new List<ShopProductView>(products.Count);
        foreach (var product in products)
        {
            var view = GetView(product, parent);
            if (view)
            {
                sortedViews.Add(view);
            }
        }
        return sortedViews;
    }
    
    /// <summary>
    /// Puts the shop product views back to the pool.
    /// </summary>
    /// <param name='productViews'>
    /// Shop product views to put into pool.
    /// </param>
    public void PutItems(IList<ShopProductView> productViews)
    {
        foreach (var view in productViews)
        {
            view.transform.parent = poolPivot;
            view.transform.localPosition = Vector3.zero;
            view.gameObject.SetActive(false);
        }
        // Views are not checked for duplicates, so putting the same view twice lists it twice.
        views.AddRange(productViews);
    }
    
    public void PutItem(ShopProductView productView)
    {
        productView.transform.parent = poolPivot;
        productView.transform.localPosition = Vector3.zero;
        productView.gameObject.SetActive(false);
        views.Add(productView);
    }
    
    #endregion
    
    #region Methods


    /// <summary>
    /// Tries a pooled view first, then instantiates from a matching prefab. Returns null only when
    /// no prefab can show the product, and that case is logged.
    /// </summary>
    private ShopProductView GetView(ShopProduct product, Transform parent)
    {
        var view = GetViewFromPool(product);
        if (!view)
        {
            view = CreateProductView(product);
        }

        if (view)
        {
            view.gameObject.SetActive(true);
            view.Initialize(product);
            // A fresh instance is not in the list, so Remove then does nothing.
            views.Remove(view);            
        }
        else
        {
            Logger.LogError(string.Format("There is no view in the pool for visualization of a shop product of type {0}", product.GetType().Name), "UI");
        }

        if (parent && view)
        {
            // Reset runs after reparenting, so the local transform is cleared relative to the new
            // parent.
            view.transform.SetParent(parent);
            view.transform.Reset();
        }
        return view;
    }
    
    private ShopProductView GetViewFromPool(ShopProduct product)
    {
        foreach (var productView in views)
        {
            // The first match wins, so pool order decides which compatible view is reused.
            if (productView.CanShow(product))
            {
                return productView;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Gets the shop product view prefab, which can visualize the provided shop product.
    /// </summary>
    /// <returns>
    /// The prefab.
    /// </returns>
    /// <param name='product'>
    /// Shop product, which is going to be visualized by the returned view.
    /// </param>
    private ShopProductView GetPrefab(ShopProduct product)
    {
        // The first pool item whose prefab can show the product wins.
        foreach (var poolItem in productViewPoolItems)
        {
            var view = (ShopProductView)poolItem.CacheObject;
            if (view.CanShow(product))
            {
                return view;
            }
        }
        return null;
    }
    
    private ShopProductView CreateProductView(ShopProduct product)
    {
        var prefab = GetPrefab(product);
        return prefab ? CreateProductView(prefab) : null;
    }
    
    private ShopProductView CreateProductView(ShopProductView prefab)
    {
        var instantiatedView = (GameObject)GameObject.Instantiate(prefab.gameObject);
        instantiatedView.transform.SetParent(poolPivot);
        instantiatedView.transform.Reset();
        
        return instantiatedView.GetComponent<ShopProductView>();
    }
    
    #endregion
}

/// <summary>
/// The view of section (scrollview) of the shop.
/// </summary>
public sealed class ShopSectionProductsViewSetup : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Object responsible for layout of the shop product views.
    /// </summary>
    [Tooltip("Object responsible for layout of the shop product views.")]
    [SerializeField]
    private UILayout layout = null;

    /// <summary>
    /// Object responsible for animated layout of the shop product views.
    /// </summary>
    [Tooltip("Object responsible for animated layout of the .")]
    [SerializeField]
    private UILayoutContentsAnimation layoutContentsAnimation = null;

    /// <summary>
    /// Object responsible for removing anchors from the scroll view panel.
    /// </summary>
    [Tooltip("Object responsible for removing anchors from the scroll view panel.")]
    [SerializeField]
    private ScrollViewAnchorsReset scrollViewAnchorsReset = null;

    /// <summary>
    /// Parent of all shop product views.
    /// </summary>
    [Tooltip("Parent of all shop product views.")]
    [SerializeField]
    private Transform viewsRoot = null;

    /// <summary>
    /// Pool of shop product view.
    /// </summary>
    [Tooltip("Pool of shop product view.")]
    [SerializeField]
    private ShopProductViewsPool pool;

    /// <summary>
    /// Object performing specific setup of the view.
    /// </summary>
    [Tooltip("Object performing specific setup of the view.")]
    [OptionalProperty]
    [SerializeField]
    private SpecificShopProductsSetup specificSetup = null;

    private ShopSectionSetupParameters setupParams;
    private bool hasViewsNumberChanged;

    private List<ShopProductView> productViews = new List<ShopProductView>(10);

    #endregion

    #region Events and event handlers

    /// <summary>
    /// Called when products setup process has been finished.
    /// </summary>
    public event Action<ShopProductViewsLayoutSetupFinishedEventArgs> LayoutSetupFinished;

    #endregion

    #region Public methods

    public void StartSetup(ShopSectionSetupParameters setupParams)
    {
        this.setupParams = setupParams;
        // A change in count alone forces a full setup and animation. Same-count changes are caught
        // in IsNeedSetup.
        hasViewsNumberChanged = setupParams.Products.Count != productViews.Count;
        // Extras are reset before layout and rebuilt only when the setup finishes.
        ResetSpecificSetup();
        StartSetup();
    }

    public void ResetSetup()
    {
        HideProductViews();
        ResetSpecificSetup();
    }

    public bool HasProductView(ShopProduct product)
    {
        var view = this.GetProductView(product.Id);
        return view != null;
    }

    public Vector3 GetProductViewPositionGlobal(string productId)
    {
        var view = this.GetProductView(productId);
        if (view)
        {
            return view.transform.position;
        }
        else
        {
            throw new ArgumentException(string.Format("There is no view, visualizing shop product with ID {0}.", productId));
        }
    }

    #endregion

    /// <summary>
    /// Starts setup process. If needed, resets the anchors first.
    /// </summary>
    private void StartSetup()
    {
        // Without a membership change the list is not re-sorted or laid out. The views are only
        // refreshed.
        if (IsNeedSetup())
        {
            // Layout waits until the scroll view anchors are removed. Otherwise it finishes over
            // several frames in the coroutine.
            if (scrollViewAnchorsReset.AreAnchorsRemoved)
            {
                Setup();
            }
            else
            {
                SetupDelayed();
            }
        }
        else
        {
            UpdateProductViews();
            FinishSetup();
        }
    }

    private void Setup()
    {
        UpdateProductViewsList(setupParams.Products);
        StartReposition();
    }

    private void SetupDelayed()
    {
        StartCoroutine(SetupCoroutine());
    }

    private bool IsNeedSetup()
    {
        if (hasViewsNumberChanged)
        {
            return true;
        }
        else
        {
            foreach (var view in productViews)
            {
                // Uses Contains, that is equality, while SelectNewShopProducts matches by
                // reference. A product that is equal but a different object skips setup here yet
                // would be added there.
                if (!setupParams.Products.Contains(view.Product))
                {
                    return true;
                }
            }
            return false;
        }
    }

    private System.Collections.IEnumerator SetupCoroutine()
    {
        scrollViewAnchorsReset.StartRemoveAnchors();
        while (!scrollViewAnchorsReset.AreAnchorsRemoved)
        {
            yield return null;
        }

        Setup();
    }

    private void HideProductViews()
    {
        layoutContentsAnimation.HideContents(false);
    }

    private void StartSpecificSetupOfRepositionedViews(bool animate)
    {
        if (specificSetup)
        {
            specificSetup.SetupRepositionedViews(this.productViews, animate);
        }
    }

    private void ResetSpecificSetup()
    {
        if (specificSetup)
        {
            specificSetup.ResetSetup();
        }
    }

    private void FinishSetup()
    {
        // Animation happens when preferred or when the tile count changed.
        StartSpecificSetupOfRepositionedViews(setupParams.IsPrefereAnimatedReposition || hasViewsNumberChanged);
        ShowProductViews(setupParams.IsPrefereAnimatedReposition || hasViewsNumberChanged);
        // The event carries the live list, not a snapshot.
        var e = new ShopProductViewsLayoutSetupFinishedEventArgs(this.productViews, hasViewsNumberChanged);
        OnLayoutSetupFinished(e);
    }

    private ShopProductView GetProductView(string productId)
    {
        foreach (var view in productViews)
        {
            if (view.Product.Id == productId)
            {
                return view;
            }
        }
        return null;
    }

    #region Events and event handlers

    private void OnLayoutSetupFinished(ShopProductViewsLayoutSetupFinishedEventArgs e)
    {
        var eh = this.LayoutSetupFinished;
        if (eh != null)
        {
            eh(e);
        }
    }

    #endregion

    #region Setup methods

    private void UpdateProductViewsList(IList<ShopProduct> products)
    {
        // Removal comes before adding, so freed views can be reused for new products in the same
        // pass.
        RemoveExtraOf(products);
        AddNewFrom(products);
        UpdateProductViews();
        // Sorting follows the update, so the comparison sees refreshed views. The layout then uses
        // this order.
        SortScrollList();
    }


    /// <summary>
    /// Removes the views of shop products, which are not in the passed collection, from the scroll list.
    /// </summary>
    /// <param name='shopProducts'>
    /// Shop products to keep.
    /// </param>
    private void RemoveExtraOf(ICollection<ShopProduct> shopProducts)
    {
        // Views are collected first, because removing from productViews while iterating it would
        // throw.
        var extraViews = new List<ShopProductView>(shopProducts.Count);
        foreach (var view in this.productViews)
        {
            if (!shopProducts.Contains(view.Product))
            {
                extraViews.Add(view);
            }
        }
        
        foreach (var view in extraViews)
        {
            this.productViews.Remove(view);
        }
        pool.PutItems(extraViews);
    }

    /// <summary>
    /// Adds the new shop products to the shop product views list.
    /// </summary>
    /// <param name='shopProducts'>
    /// Shop products to add.
    /// </param>
    private void AddNewFrom(IList<ShopProduct> shopProducts)
    {
        var newShopProducts = SelectNewShopProducts(shopProducts);
        var newShopProductViews = GetShopProductViews(newShopProducts);
        this.productViews.AddRange(newShopProductViews);
    }
    
    private List<ShopProductView> GetShopProductViews(IList<ShopProduct> shopProducts)
    {
        return this.pool.GetProductViews(shopProducts, viewsRoot);
    }
    
    /// <summary>
    /// Selects new shop products from the passed collection of updated products.
    /// </summary>
    /// <returns>
    /// The new shop products.
    /// </returns>
    /// <param name='shopProducts'>
    /// Shop products.
    /// </param>
    private List<ShopProduct> SelectNewShopProducts(ICollection<ShopProduct> shopProducts)
    {
        var newShopProducts = new List<ShopProduct>(shopProducts.Count);
        
        foreach (var shopProduct in shopProducts)
        {
            var view = this.productViews.Find(delegate(ShopProductView obj) {
                return object.ReferenceEquals(obj.Product, shopProduct);
            });
            if (view == null)
            {
                newShopProducts.Add(shopProduct);
            }
        }

        return newShopProducts;
    }

    private void UpdateProductViews()
    {
        foreach (var view in this.productViews)
        {
            view.UpdateView();
        }
    }
    
    /// <summary>
    /// Sorts the shop product views list.
    /// </summary>
    private void SortScrollList()
    {
        this.productViews.Sort((v1, v2) => ShopUtils.CompareProducts(v1.Product, v2.Product));
        for (int i = 0; i < this.productViews.Count; i++)
        {
            var view = this.productViews[i];
            // Prefixes an index padded to three digits, such as "007 id", so child names sort in
            // scroll order.
            view.name = string.Format("{0:000} {1}", i, view.Product.Id);
        }
    }

    #endregion

    #region Layout and Visualization methods

    /// <summary>
    /// Starts layout of the shop product views.
    /// </summary>
    private void StartReposition()
    {
        // FinishSetup runs as the layout's completion callback, after positions are final.
        this.layout.Reposition(FinishSetup);
    }

    private void ShowProductViews(bool animate)
    {
        if (animate)
        {
            // Starts the selective animation at the requested product, or at 0 when it is unset or
            // not found.
            int viewIndex = GetViewIndexToStartSetupAt();
            layoutContentsAnimation.ShowContentsAnimatedSelective(viewIndex);
        }
        else
        {
            layoutContentsAnimation.ShowContents(false);
        }
    }

    /// <summary>
    /// Gets the index of product view, which should be set up first.
    /// </summary>
    private int GetViewIndexToStartSetupAt()
    {
        if (setupParams.StartAtProduct == null)
        {
            return 0;
        }
        
        int index = 0;
        foreach (var view in productViews)
        {
            if (view.Product.Id == setupParams.StartAtProduct.Id)
            {
                return index;
            }
            index++;
        }

        return 0;
    }

    #endregion
}
