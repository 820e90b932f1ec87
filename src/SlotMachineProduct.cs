/*
 * Draws one shop card for a ProductDetails: a header plane with text, and a clickable main panel
 * carrying an image, description, price and an optional price icon. Gray or gold textures are
 * chosen by IsLocked. Clicking the main panel runs the product's Action and then Update, which
 * re-reads the details and swaps the textures, so a purchase that changes the lock state or the
 * texts shows at once.
 */
using System;
using UnityEngine;

public class SlotMachineProduct : SlotMachineAnimatingButton
{
    static string ProductBacgroundLockedTextureName = "Shop3/Product/gray-card";
    static string ProductBacgroundUnLockedTextureName = "Shop3/Product/gold-card";
    static string ProductHeaderLockedtextureName = "Shop3/Product/unlock";
    static string ProductHeaderUnLocukedTextureName = "Shop3/Product/upgrade";

    private ProductDetails productDetails;

    SlotMachineAnimatingButton mainPanel;
    SlotMachinePlane hedaerPanel;

    SlotMachineText headerText;
    SlotMachineText descriptionText;
    SlotMachineText priceText;

    /// <summary>
    /// The base button gets no texture and no handler. Only the inner main panel reacts to presses,
    /// through the Toucher and BoxCollider added to it.
    /// </summary>
    public SlotMachineProduct(GameObject parent,ProductDetails aProductDetails, Vector2 anchorlocationParent, Vector2 dimenstions, Vector3 boundBox) : base(parent, aProductDetails.Name, null, anchorlocationParent, new Vector2(0, 0), dimenstions, boundBox, null)
    {
        hedaerPanel = new SlotMachinePlane(holderGO, aProductDetails.Name + "Header", (aProductDetails.IsLocked ? ProductHeaderLockedtextureName : ProductHeaderUnLocukedTextureName), new Vector2(0, 1), new Vector2(0, 1), new Vector2(2, 0.2f), new Vector3(0.5f, 0.5f, 0));

        headerText = new SlotMachineText(hedaerPanel.holderGO, "hedaerString", new Vector2(0,0),new Vector2(0,0),new Vector2(0.12f,0.52f),-0.05f,SlotMachineText.TextFont.OpenSans_ExtraBold,10);


        // The click handler runs the product's action first and then refreshes this card.
        mainPanel = new SlotMachineAnimatingButton(holderGO, aProductDetails.Name + "MainPanel", (aProductDetails.IsLocked ? ProductBacgroundLockedTextureName : ProductBacgroundUnLockedTextureName), new Vector2(0f, -0.1125f), new Vector2(0, 0), new Vector2(2, 1.775f), new Vector3(0.5f, 0.5f, 0), delegate { aProductDetails.Action(); Update(); });
        Toucher toucher = mainPanel.holderGO.AddComponent<Toucher>();
        mainPanel.holderGO.AddComponent<BoxCollider>();
        toucher.holder = mainPanel;
        mainPanel.waitWIthActionForEndOfUnpressAnimation = true;
        productDetails = aProductDetails;

        SlotMachinePlane image = new SlotMachinePlane(mainPanel.holderGO, aProductDetails.Name + "Image", aProductDetails.Image, new Vector2(0,0.6f), new Vector2(0, 0), new Vector2(1.84f, 0.72f), new Vector3(0.5f, 0.5f, 0));

         descriptionText = new SlotMachineText(mainPanel.holderGO, "DescritpionString", new Vector2(-0f, -0.5f), new Vector2(-1, 0), new Vector2(0.12f, 0.08f), -0.05f, SlotMachineText.TextFont.OpenSans_ExtraBold, 10);
         priceText = new SlotMachineText(mainPanel.holderGO, "PriceString", new Vector2(0f, 0.14f), new Vector2(-1, 0), new Vector2(0.12f, 0.1f), -0.05f, SlotMachineText.TextFont.OpenSans_ExtraBold, 10);

         // The price icon is skipped when PriceImage is the literal "None".
         if(!productDetails.PriceImage.Equals("None")) new SlotMachinePlane(mainPanel.holderGO, aProductDetails.Name + "PriceImage", productDetails.PriceImage, new Vector2(0.4f,0.14f) , new Vector2(0, 0), new Vector2(0.45f, 0.2f), new Vector3(0.5f, 0.5f, -0.05f));
         setTextProps(headerText);
         setTextProps(descriptionText);
         setTextProps(priceText);

        descriptionText.Text = aProductDetails.Descritption;
        headerText.Text = aProductDetails.HeaderString;
        priceText.Text = aProductDetails.Price;

    }

    /// <summary>
    /// All three texts share the same dark gray top and bottom colour, with no shadow, centred.
    /// </summary>
    void setTextProps(SlotMachineText smt)
    {
        
        smt.ColorTop = new Color(0.15686275f,0.17254902f,0.20784314f);
        smt.ColorBottom = new Color(0.15686275f,0.17254902f,0.20784314f);
        smt.EnableShadow = false;
        smt.alignment = TextAlignment.Center;
        smt.Anchor = TextAnchor.MiddleCenter;
    }

    /// <summary>
    /// Reads productDetails again rather than using cached values, so whatever the action changed
    /// is shown, including the lock textures.
    /// </summary>
    public void Update()
    {
        descriptionText.Text = productDetails.Descritption;
        headerText.Text = productDetails.HeaderString;
        priceText.Text = productDetails.Price;

        mainPanel.ChangePlaneTexture(productDetails.IsLocked ? ProductBacgroundLockedTextureName : ProductBacgroundUnLockedTextureName);
        hedaerPanel.ChangePlaneTexture(productDetails.IsLocked ? ProductHeaderLockedtextureName : ProductHeaderUnLocukedTextureName);
    }

    /// <summary>
    /// This outer card never reports a touch. Presses are handled by the main panel instead.
    /// </summary>
    public override bool isTouched(TouchCombined.SlotMachinetouch touch)
    {
        return false;
    }

    
}
